/*
 * Each frame draws a debug ray along this object's forward axis: red up to the first physics hit,
 * or yellow for 1000 units when nothing is hit.
 */
using UnityEngine;

public class PlayerRaycast : MonoBehaviour {

	private Transform m_transform;

	// Use this for initialization
	void Start () {
		m_transform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		RaycastHit hit;
		if (Physics.Raycast(m_transform.position, m_transform.TransformDirection(Vector3.forward), out hit)) {
			Debug.DrawRay(m_transform.position, m_transform.TransformDirection(Vector3.forward) * hit.distance, Color.red);
		}
		else
		{
			Debug.DrawRay(m_transform.position, m_transform.TransformDirection(Vector3.forward) * 1000, Color.yellow);
		}
	}
}
