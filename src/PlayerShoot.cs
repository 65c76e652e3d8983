/*
 * Fires one barrel of a player gun from touch input and manages its heat, cooldown, shake, light
 * and sound. Player fills the stat fields before Start, which caches the child points, the turret
 * light and the change-gun button's screen rectangle. In each Update, heat (curCool) decays for
 * every instance, but only the instance whose isThisLong matches Player.isCurLong reads touches
 * and writes the shared CoolFg bar. A touch that begins in the lower-right quarter, outside that
 * rectangle, turns shooting on until the same finger lifts.
 */
using UnityEngine;
using System.Collections;

public class PlayerShoot : MonoBehaviour {

	public GameObject longBulletPrefab;
	public GameObject shortBulletPrefab;
	
	public GameObject shellPrefab;

	public int gunID;
	public bool isThisLong;	//true면 긴총, false면 짧은 총
	public bool isThisLeft;
	
	public float shootCD;
	public float attack;
	public float coolSpeed;
	public float bulletHot;

	public float curCool;
	
	private const float lightDuration = 0.15f;
	
	private Transform m_transform;
	private Transform bulletPos;
	private Transform shellPos;
	
	private ChangeGun changeGunScript;

	private bool coolOK = true;
	
	private UISprite coolProgress;
	
	private float shootTimer = 0;
	
	//touch movement
	private int fingerID = -1;

	public bool isShoot;
	
	//쿨 사운드
	private bool coolSoundPlayed = false;
	
	//발사시 흔들림
	private float shakeTimer;
	private Vector3 oriLocalPos;
	
	//안드로이드 우측상단 바 피하기
	private Rect changeButtonRect;
	
	//라이트 처리
	private Light playerLight;
	private float oriIntensity;
	private float lightTimer;
	


	// Use this for initialization
	void Start () {
		
		m_transform = transform;
		
		oriLocalPos = m_transform.localPosition;
		
		bulletPos = m_transform.Find("BulletPos");
		shellPos = m_transform.Find("ShellPos");

		changeGunScript = GameObject.Find("ChangeButton").GetComponent<ChangeGun>();
		coolProgress = GameObject.Find("CoolFg").GetComponent<UISprite>();
		
		//라이트 처리
		string path = isThisLong ? "TurretLong/BarrelsLong/LongLight" : "TurretShort/BarrelsShort/ShortLight";
		playerLight = GameManager.Instance.playerReal.Find(path).GetComponent<Light>();
		oriIntensity = playerLight.intensity;
		
		//안드로이드 우측상단 바 피하기
		float m_ratio_width = Screen.width/SHConstant.designWidth;
		float m_ratio_height = Screen.height/SHConstant.designHeight;
		
		Transform m_root = GameObject.FindGameObjectWithTag("UIRoot").transform;
		Transform m_cb_tm = GameObject.Find("ChangeButton").transform;
		BoxCollider m_cb_box = m_cb_tm.GetComponent<BoxCollider>();
		float m_cb_w = m_cb_box.size.x*1.1f;
		float m_cb_h = m_cb_box.size.y*1.1f;
		
		// The button's position is its own local position plus its parent's, scaled by the UIRoot
		// scale, then mapped to pixels from the screen centre using half the screen height on both
		// axes.
		float m_cb_posX = (m_cb_tm.localPosition.x + m_cb_tm.parent.localPosition.x)*m_root.localScale.x;
		float m_cb_posY = (m_cb_tm.localPosition.y + m_cb_tm.parent.localPosition.y)*m_root.localScale.y;
		
		float m_cb_posXPixel = Screen.width/2f + m_cb_posX*Screen.height/2;
		float m_cb_posYPixel = Screen.height/2f + m_cb_posY*Screen.height/2;


		// The rectangle uses the button's collider size enlarged by 10% and scaled by the
		// screen-to-design ratio, so touches on the button do not fire.
		changeButtonRect = new Rect(m_cb_posXPixel-m_cb_w*m_ratio_width/2 ,
			m_cb_posYPixel-m_cb_h*m_ratio_height/2,
			m_cb_w*m_ratio_width, m_cb_h*m_ratio_height);
	}
	
	// Update is called once per frame
	void Update () {
		// In the tutorial, steps 350 and 900 allow firing outside the running state, as long as
		// the game is not paused.
		bool m_isTutorial = false;
		if(GameManager.Instance.isGuide)
		{
			if(GameManager.Instance.gameStatus != GameStatus.paused)
			{
				int m_step = GameManager.Instance.guideStep;

				if(m_step == 350 || m_step == 900)
				{	
					m_isTutorial = true;
				}
			}
		}
		
		
		//튜토리얼에서는 변신중, 포탑수리중에도 슈팅가능
		if(GameManager.Instance.gameStatus == GameStatus.running || m_isTutorial)
		{
			//쿨 업데이트
			if(curCool <= 70) 
			{
				// Heat has two thresholds: firing unlocks only once heat is 70 or lower, and it
				// locks when the next shot would pass coolMax. For example, if coolMax were 100
				// and bulletHot 10, heat 95 locks firing, and it stays locked until heat has
				// fallen to 70.
				coolOK = true;
				coolSoundPlayed = false;
			}
	
			//최대치를 넘어서면 쿨 과열
			if(curCool+bulletHot > PSConstant.coolMax)
			{
				coolOK = false;
			}
			
			if(shootTimer > 0)
			{
				shootTimer -= Time.deltaTime;
			}
			
			// Heat falls by coolSpeed per second and can dip slightly below 0 on the last step.
			if(curCool > 0)
			{
				curCool -= Time.deltaTime*coolSpeed;
			}
			
			if(shakeTimer > 0)
			{
				shakeTimer -= Time.deltaTime;
			}
			else
			{
				// Once the shake time is over, the barrel is set back to its starting local
				// position every frame, removing any offset the shake left.
				m_transform.localPosition = oriLocalPos;
			}
			
			if(lightTimer > 0)
			{
				lightTimer -= Time.deltaTime;
			}
			else
			{
				playerLight.intensity = oriIntensity;
			}
		
		
			// Timers and heat above update for both guns; only the active gun reads touches and
			// updates the bar.
			if(!GameManager.Instance.isChangingGun
					&& isThisLong == GameManager.Instance.playerCS.isCurLong)
			{
				for(int i=0; i<Input.touchCount; i++)
				{
					// The fingerId of the touch that started shooting is kept, so only that
					// finger's release stops it.
					if (Input.GetTouch(i).phase == TouchPhase.Began) {
						if (Input.GetTouch(i).position.x > (Screen.width / 2)) {
							if (Input.GetTouch(i).position.y < (Screen.height / 2)) {
								if(!changeButtonRect.Contains(Input.GetTouch(i).position))
								{
									isShoot = true;
									fingerID = Input.GetTouch(i).fingerId;
								}
							}
						}
					}
				
					// A shot fires when the remaining cooldown is under a third of this frame's
					// time, rather than waiting one more frame. The check runs once per touch, but
					// the first shot resets shootTimer to shootCD; with no touches the loop does
					// not run, so nothing fires.
					if(isShoot && shootTimer < Time.deltaTime/3f)
					{
						if(coolOK)
						{
							shootBullet();
						}
						else
						{
							// The overheat sound plays once per lockout, because coolSoundPlayed
							// is cleared only when heat drops to 70.
							if(!coolSoundPlayed)
							{
								coolSoundPlayed = true;
								NGUITools.PlaySound(GameManager.Instance.needCoolSound);
							}
						}
					}
					
					if(Input.GetTouch(i).phase == TouchPhase.Ended ||
							Input.GetTouch(i).phase == TouchPhase.Canceled)
					{
						if(Input.GetTouch(i).fingerId == fingerID)
						{
							isShoot = false;
						}
					}
				}
				
				coolProgress.fillAmount = curCool/PSConstant.coolMax;
			}
		}
		else
		{
			//ITween 정지
			iTween.Stop(gameObject);
			// Outside running state, and outside the allowed tutorial steps, any shake still
			// running on this barrel or the main camera is stopped.
			iTween.Stop(Camera.main.gameObject);
		}
	}
	
	//터치용 발포
	private void shootBullet()
	{
		if(GameManager.Instance.guideStep == 900)
		{
			GameManager.Instance.guideLongShot = true;
		}
		
		// A new shake starts only after the previous 0.2-second one ends. The barrel shakes harder
		// on short guns (0.03 scale) than on long ones (0.01), and the main camera gets a small
		// fixed shake.
		if(shakeTimer <= 0)
		{
			shakeTimer = 0.2f;

			//카메라의 영향을 받지 않는 이유는 main.camera기 때문이다.
			Hashtable shakeChildHash = new Hashtable();
			shakeChildHash.Add("amount", new Vector3(0.1f, 0.1f, 1f)*((isThisLong)?0.01f:0.03f));
			shakeChildHash.Add("islocal", true);
			shakeChildHash.Add("time", 0.2f);
			iTween.ShakePosition(gameObject, shakeChildHash);

			Hashtable shakeCameraHash = new Hashtable();
			shakeCameraHash.Add("amount", new Vector3(0.01f, 0.01f, 0.01f));
			shakeCameraHash.Add("islocal", true);
			shakeCameraHash.Add("time", 0.2f);
			iTween.ShakePosition(Camera.main.gameObject, shakeCameraHash);
		}

		shootTimer = shootCD;
		curCool += bulletHot;
		
		// The bullet takes the rotation of the barrel's parent, not the barrel's own, and its
		// power is set to this barrel's attack.
		GameObject bulletObject = Instantiate(isThisLong? longBulletPrefab:shortBulletPrefab,
			bulletPos.position, m_transform.parent.rotation) as GameObject;
		
		bulletObject.GetComponent<PlayerBullet>().m_power = attack;
		
		if(!isThisLong)
		{
			GameObject shell = Instantiate(shellPrefab, shellPos.position, m_transform.rotation) as GameObject;
			
			shell.transform.localScale = Vector3.one*0.3f;
			
			// Shells get random impulses, with the sideways push toward the barrel's own side
			// (negative x for left barrels).
			float xForce = Random.Range(2f,3f)*((isThisLeft) ? -1:1);
			float yForce = Random.Range(2f,3f);
			float zForce = Random.Range(2f,3f);
			
			float xTorque = Random.Range(1.5f,2.5f)*5;
			float yTorque = Random.Range(1.5f, 2.5f);
			float zTorque = Random.Range(1.5f ,2.5f);
			
			shell.rigidbody.AddRelativeForce(xForce, yForce, zForce, ForceMode.Impulse);
			shell.rigidbody.AddRelativeTorque(xTorque, yTorque, zTorque, ForceMode.Impulse);
		}
		
		// The integer form of Random.Range excludes the max, so GunFire0, GunFire1 or GunFire2 is
		// loaded. The flash is parented briefly to set its angles and scale relative to the
		// barrel, then unparented so it stays where it spawned.
		GameObject gunFire = Instantiate(Resources.Load("Prefabs/GunFire"+Random.Range(0,3)), bulletPos.position,
			Quaternion.identity) as GameObject;
		gunFire.transform.parent = m_transform;
		gunFire.transform.localEulerAngles = new Vector3(Random.Range(-1.0f,1.0f)*45, 90, 0);

		gunFire.transform.localScale = Vector3.one*(isThisLong ? 1:0.7f);
		gunFire.transform.parent = null;
		
		//숏건 라이트
		if(!isThisLong)
		{
			// On short guns the turret light jumps to intensity 1, and Update restores the
			// original intensity after lightDuration.
			playerLight.intensity = 1;
			lightTimer = lightDuration;
		}
		
		//사운드
		if(isThisLong)	//롱건 사운드
		{
			// Long gun sounds are chosen for IDs 100 to 104; any other ID plays nothing.
			if(gunID == 100)
			{
				NGUITools.PlaySound(GameManager.Instance.gunSound_100);
			}
			else if(gunID == 101)
			{
				NGUITools.PlaySound(GameManager.Instance.gunSound_101);
			}
			else if(gunID == 102)
			{
				NGUITools.PlaySound(GameManager.Instance.gunSound_102);
			}
			else if(gunID == 103)
			{
				NGUITools.PlaySound(GameManager.Instance.gunSound_103);
			}
			else if(gunID == 104)
			{
				NGUITools.PlaySound(GameManager.Instance.gunSound_104);
			}
		}
		else	//곁가지 사운드
		{
			//왼쪽 포탑의 곁가지에만 발사 사운드가 나도록 한다.
			if(isThisLeft)
			{
				// Only the left short barrel plays a sound, so a two-barrel gun sounds once per
				// pair; IDs 0-2 and 3-4 share sounds, and other IDs are silent.
				if(gunID == 0 || gunID == 1 || gunID == 2)	
				{
					NGUITools.PlaySound(GameManager.Instance.gunSound_0_1_2);
				}
				else if(gunID == 3 || gunID == 4)
				{
					NGUITools.PlaySound(GameManager.Instance.gunSound_3_4);
				}
			}
		}
	}
}
