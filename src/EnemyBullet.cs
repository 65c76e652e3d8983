using UnityEngine;

/// <summary>
/// 敌机的子弹
/// </summary>
public class EnemyBullet : MonoBehaviour
{
	public float m_speed;
	public float m_power;
	private Transform m_transform;
	// Use this for initialization
	void Start ()
	{
		m_transform = transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Moves straight along its own forward axis, which is set when it is spawned.
		m_transform.Translate(new Vector3(0, 0, 1) * m_speed * Time.deltaTime);
	}
}
