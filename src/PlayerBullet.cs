using UnityEngine;

/// <summary>
/// Base bullet that flies straight forward. Subclasses change the motion by overriding vStart and
/// vUpdate.
/// </summary>
public class PlayerBullet : MonoBehaviour {

	// bullet speed
	public float m_speed;
	
	// bullet attack value
	public float m_power;

	protected Transform m_transform;

	// Use this for initialization
	void Start () {
		vStart();
	}
	
	protected virtual void vStart()
	{
		m_transform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		vUpdate();
	}
	
	protected virtual void vUpdate()
	{
		m_transform.Translate(Vector3.forward * m_speed * Time.deltaTime);
	}
}
