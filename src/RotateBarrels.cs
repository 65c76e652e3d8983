/*
 * Tilts a gun's barrel group up and down from vertical drags and keeps the other gun's barrel
 * group at the same pitch. A touch that begins in the lower-left quarter turns rotation on for
 * both instances with the same fingerId. Moves of that finger change vRotation, which
 * clampRotation wraps and limits. After the touches are handled, the rotation and vRotation are
 * copied to the other group.
 */
using UnityEngine;

public class RotateBarrels : MonoBehaviour {

	private float vRotationAngleMin = -60.0f;
	private float vRotationAngleMax = 8.5f;
	private float vRotationSpeedMin = 0.1f;
	private float vRotationSpeedMax = 0.5f;
	
	public bool isLong;
	
	private Transform m_transform;
	private Transform otherTransform;
	
	
	[HideInInspector] public bool isRotate;
	
	[HideInInspector] public float vRotation;
	
	//touch movement
	[HideInInspector] public int fingerID = -1;
	
	
	// Use this for initialization
	void Start () 
	{
		m_transform = transform;

		// The partner is the other gun's barrel group, found under the player by a fixed path.
		otherTransform = GameManager.Instance.playerReal.Find(isLong ? "TurretShort/BarrelsShort":"TurretLong/BarrelsLong");
		
		vRotation = m_transform.localEulerAngles.x;
		vRotation = clampRotation();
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
				// Speed is 0.1 plus 0.4 times the stored sensitivity, so the default of 0.5 gives
				// 0.3 degrees per design pixel.
				float vRotationSpeed = vRotationSpeedMin + 0.4f * 
						PlayerPrefs.GetFloat("kSensitivity", 0.5f);	//0~100 => 0.1~0.5
				
				for(int i=0; i<Input.touchCount; i++)
				{
					if (Input.GetTouch(i).phase == TouchPhase.Began) {
						if (Input.GetTouch(i).position.x < (Screen.width / 2)) {
							if (Input.GetTouch(i).position.y < (Screen.height / 2)) {
								
								isRotate = true;
								fingerID = Input.GetTouch(i).fingerId;
								
								otherTransform.GetComponent<RotateBarrels>().isRotate = true;
								otherTransform.GetComponent<RotateBarrels>().fingerID = fingerID;
							}
						}
					}
	
					if (isRotate) {
						if (Input.GetTouch(i).phase == TouchPhase.Moved) {
							if (Input.GetTouch(i).fingerId == fingerID) {
								// The drag is converted to design-height pixels, so the same
								// fraction of the screen gives the same angle at any resolution,
								// and dragging up lowers vRotation. For example, speed 0.3 with a
								// 20-design-pixel upward drag subtracts 6 degrees.
								vRotation -= vRotationSpeed * Input.GetTouch(i).deltaPosition.y *
									SHConstant.designHeight / Screen.height;
								vRotation = clampRotation();
	
								m_transform.localRotation = Quaternion.Euler(vRotation, 0, 0);
							}
						}
					}
	
					if ((Input.GetTouch(i).phase == TouchPhase.Ended ||
					Input.GetTouch(i).phase == TouchPhase.Canceled) &&
					Input.GetTouch(i).fingerId == fingerID) {
						isRotate = false;
						
						otherTransform.GetComponent<RotateBarrels>().isRotate = false;
					}
				}
				
				//otherTransform이 실제 renderer컴포넌트 값을 컨트롤한다
				otherTransform.localRotation = m_transform.localRotation;
				otherTransform.GetComponent<RotateBarrels>().vRotation = vRotation;
			}
		}
	}
	
	private float clampRotation()
	{
		// Angles are wrapped into (-180, 180] before clamping, so a start angle of 350 reads as
		// -10 and stays inside the -60 to 8.5 range.
		while(vRotation > 180.0f)
		{
			vRotation -= 360.0f;
		}
		while(vRotation <= -180.0f)
		{
			vRotation += 360.0f;
		}
		
		return Mathf.Clamp(vRotation, vRotationAngleMin, vRotationAngleMax);
	}
}
