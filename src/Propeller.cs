using UnityEngine;

public class Propeller : MonoBehaviour {

	private Transform m_transform;

	/// <summary>
	/// Degrees per second around local z, so 3600 is ten turns a second.
	/// </summary>
	private float speed = 3600;

	// Use this for initialization
	void Start () {
		m_transform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		m_transform.Rotate(new Vector3(0, 0, speed)*Time.deltaTime);
	}
}
