/*
 * Turns a gun's turret left and right from horizontal drags and keeps the other gun's turret at
 * the same heading. A touch that begins in the lower-left quarter turns rotation on for both
 * instances under one fingerId, and some tutorial steps allow turning outside running state. There
 * is no angle limit: each move applies a relative yaw.
 */
using UnityEngine;

public class RotateTurret : MonoBehaviour {

	public bool isLong;
	
	private float hRotationSpeedMin = 0.1f;
	private float hRotationSpeedMax = 0.5f;

	private Transform m_transform;
	private Transform otherTransform;
	
	private float hRotation;
	
	[HideInInspector] public bool isRotate;
	
	//touch movement
	[HideInInspector] public int fingerID = -1;

	
	// Use this for initialization
	void Start () {
		m_transform = transform;
		otherTransform = GameManager.Instance.playerReal.Find(isLong ? "TurretShort":"TurretLong");
	}
		
	// Update is called once per frame
	void Update () {
		
		bool m_isTutorial = false;
		if(GameManager.Instance.isGuide)
		{
			if(GameManager.Instance.gameStatus != GameStatus.paused)
			{
				int m_step = GameManager.Instance.guideStep;
				
				if(m_step == 200 || m_step == 250 || m_step == 300 || m_step == 350
						|| m_step == 450 || m_step == 750 || m_step == 900)
				{
					m_isTutorial = true;
				}
			}
		}
		
		//튜토리얼에서는 변신중, 포탑수리중에도 포탑 돌리기 가능
		if(!GameManager.Instance.isChangingGun)
		{
			if(GameManager.Instance.gameStatus == GameStatus.running || m_isTutorial)
			{
				// Speed is 0.1 plus 0.4 times the stored sensitivity, which gives 0.3 with the
				// default.
				float hRotationSpeed = hRotationSpeedMin + 0.4f * PlayerPrefs.GetFloat("kSensitivity", 0.5f);	//0~100 => 0.1~0.5
				
				for(int i=0; i<Input.touchCount; i++)
				{
					if (Input.GetTouch(i).phase == TouchPhase.Began) {
						if (Input.GetTouch(i).position.x < (Screen.width / 2)) {
							if (Input.GetTouch(i).position.y < (Screen.height / 2)) {
								
								isRotate = true;
								fingerID = Input.GetTouch(i).fingerId;
								
								//같이 활성화 시켜준다 하나가 활성화 되면
								otherTransform.GetComponent<RotateTurret>().isRotate = true;
								otherTransform.GetComponent<RotateTurret>().fingerID = fingerID;
							}
						}
					}
	
					if (isRotate) {
						if (Input.GetTouch(i).phase == TouchPhase.Moved) {
							
							if (Input.GetTouch(i).fingerId == fingerID) {
								// hRotation holds only this move's yaw, not a running total: the
								// horizontal drag is scaled to design width and multiplied by
								// speed. For example, speed 0.3 with a 10-design-pixel drag to the
								// right turns 3 degrees about local y.
								hRotation = hRotationSpeed * Input.GetTouch(i).deltaPosition.x *
									SHConstant.designWidth/Screen.width;
								
								m_transform.Rotate(0, hRotation, 0);
							}
						}
					}
	
					if ((Input.GetTouch(i).phase == TouchPhase.Ended ||
					Input.GetTouch(i).phase == TouchPhase.Canceled) &&
					Input.GetTouch(i).fingerId == fingerID) {
						isRotate = false;
						
						otherTransform.GetComponent<RotateTurret>().isRotate = false;
					}
				}
				
				// The whole local rotation is copied to the other turret every frame in which
				// turning is allowed.
				otherTransform.localRotation = m_transform.localRotation;
			}
		}
	}
}
