using UnityEngine;

public class PerlinNoise : MonoBehaviour {
	public float speed;
	public float range;
	
	Transform m_transform;
	Vector3	  myEuler;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void  Start () {
		m_transform = transform;

		myEuler = Vector3.zero;
	}
	
	/// <summary>
	/// Update this instance. set the rotation euler
	/// </summary>
	void  Update () {
		if (GameManager.Instance.gameStatus == GameStatus.running
			|| GameManager.Instance.isGuide && GameManager.Instance.guideStep<=1100)
		{
			// Noise is shifted by -0.5 so the sway swings both ways, about ±range/2 degrees, and
			// the z sample is offset by 1 so it moves apart from x.
			myEuler.x = range * (Mathf.PerlinNoise(Time.time*speed, 0.0f) - 0.5f);
			myEuler.y = 0.0f;
			myEuler.z = range * (Mathf.PerlinNoise(Time.time*speed+1.0f, 0.0f) - 0.5f);
			m_transform.rotation = Quaternion.Euler(myEuler);
		}
	}
}
