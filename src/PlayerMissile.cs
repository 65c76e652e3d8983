using UnityEngine;

public class PlayerMissile : PlayerBullet {

	[HideInInspector] public GameObject target;

	private Transform targetTrans;

	private float startTime;
	private float journeyLength;

	/// <summary>
	/// The target is recorded once, so journeyLength and startTime stay fixed for the missile's
	/// whole flight.
	/// </summary>
	protected override void vStart()
	{
		base.vStart();

		if(target)
		{
			targetTrans = target.transform;
			startTime = Time.time;
			journeyLength = Vector3.Distance(m_transform.position,targetTrans.position);
		}
	}

	
	protected override void vUpdate()
	{
		if(target)
		{
			// Elapsed time times speed, divided by the starting distance, gives the fraction of
			// the trip done, clamped to 1 so the height lands on the target as Slerp does.
			float elapsed = (Time.time - startTime);
			float fracJourney = Mathf.Clamp01(elapsed * m_speed / journeyLength);

			Vector3 center = Vector3.Slerp(m_transform.position,targetTrans.position,fracJourney);
			float posY = m_transform.position.y + (targetTrans.position.y-m_transform.position.y)*fracJourney;

			m_transform.position = new Vector3(center.x, posY, center.z);
		}
		else
		{
			float boost = 3;
			m_transform.Translate(Vector3.forward * m_speed * boost * Time.deltaTime);
		}
	}
}
