/*
 * Base transport component that destroys itself in the FixedUpdate after its facade flags it
 * Unused.
 */
using UnityEngine;

public class SHTransform : MonoBehaviour {
	private bool m_bUnused = false;
	public bool Unused { get { return m_bUnused; } set { m_bUnused = value; } }
	
	private void FixedUpdate()
	{
		if (m_bUnused) {
			Destroy(this);
		}
	}
}
