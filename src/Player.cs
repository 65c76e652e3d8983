/*
 * Sets up the player's health and both guns when it loads, then tracks damage during play. Awake
 * reads full health from the saved armor level and picks the two gun IDs from PlayerPrefs, or the
 * defaults in level 0. It then loads each gun's JSON data, spawns the gun prefabs under fixed
 * child paths and writes the per-level stats into their PlayerShoot components. Start adds a
 * low-health overlay whose alpha Update sets from life, and OnTriggerEnter subtracts enemy bullet
 * power from life. PlayerShoot reads isCurLong, and PlayerRepair changes life and reads maxLife
 * through these public fields.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// Holds the ship's health and which gun set is active, and builds both guns from saved choices and
/// upgrade levels.
/// </summary>
public class Player : MonoBehaviour {

	[HideInInspector] public float life;

	[HideInInspector] public float maxLife;
	
	[HideInInspector] public bool isCurLong;
	
	//프리팹으로 추가한 본인의 원형전차는 이걸 디폴트 값으로 하면 된다..
	private int shortGunID;
	private int longGunID;

	private GunInfo shortGunInfo;
	private GunInfo longGunInfo;
	
	private GameObject remainBlood;
	private UISprite remainBloodSp;

	// Use this for initialization
	void Awake () {
		// The saved armor upgrade level indexes the armor table, whose value becomes full health;
		// play starts at full health.
		int levelArmor = (int)SHDataShare.Instance.rcvLogin.game.LevelArmor;
		maxLife = (float)SHDataShare.Instance.armor.levels[levelArmor].value;
		life = maxLife;

		isCurLong = false;

		// With nothing stored, the short gun falls back to ID 0 and the long gun to ID 100;
		// PlayerShoot picks firing sounds from these same ID ranges (0-4 short, 100-104 long).
		shortGunID = PlayerPrefs.GetInt("prefs_shortGunID", 0);
		longGunID = PlayerPrefs.GetInt("prefs_longGunID", 100);
		
		//튜토리얼에서는 디폴트로 나와야 한다
		if(GameManager.curLevelID == 0)
		{
			shortGunID = 0;
			longGunID = 100;
		}

		//숏건 건인포를 초기화한다.
		PSJsonParser.parseGun("gun_"+shortGunID, out shortGunInfo);

		//롱건 건인포를 초기화한다..
		PSJsonParser.parseGun("gun_"+longGunID, out longGunInfo);
		
		//Long gun
		GameObject longGun = Instantiate(Resources.Load("Prefabs/Gun"+longGunID), Vector3.zero, Quaternion.identity) as GameObject;
		// The prefab is put under a fixed mount path and its local transform is reset, so it takes
		// the mount's position, rotation and scale; if the path is not found, Find returns null
		// and the gun ends up at the scene root.
		longGun.transform.parent = transform.Find("TurretLong/BarrelsLong/LongGun");
		longGun.transform.localScale = Vector3.one;
		longGun.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		longGun.transform.localRotation = Quaternion.identity;

		// The long gun has one barrel child named Barrel, and each stat comes from the table entry
		// at that stat's stored upgrade level. These fields are set right after Instantiate and
		// before that component's Start runs, so its Start already sees isThisLong.
		PlayerShoot longGunShoot = longGun.transform.Find("Barrel").GetComponent<PlayerShoot>();
		
		longGunShoot.gunID = longGunID;
		
		longGunShoot.isThisLong = true;
		longGunShoot.shootCD = (float)longGunInfo.shootCD[longGunInfo.shootCDLevel].value;
		longGunShoot.attack = (float)longGunInfo.attack[longGunInfo.attackLevel].value;
		longGunShoot.coolSpeed = (float)longGunInfo.coolSpeed[longGunInfo.coolSpeedLevel].value;
		longGunShoot.bulletHot = (float)longGunInfo.bulletHot;
		
		//튜토리얼에서는 디폴트로 나와야 한다
		if(GameManager.curLevelID == 0)
		{
			// In level 0 the upgraded values are replaced with the first entry of each table, so
			// every player fires the same gun there.
			longGunShoot.shootCD = (float)longGunInfo.shootCD[0].value;
			longGunShoot.attack = (float)longGunInfo.attack[0].value;
			longGunShoot.coolSpeed = (float)longGunInfo.coolSpeed[0].value;
			longGunShoot.bulletHot = (float)longGunInfo.bulletHot;
		}
		
		//Short gun
		GameObject shortGun = Instantiate(Resources.Load("Prefabs/Gun"+shortGunID), Vector3.zero, Quaternion.identity) as GameObject;
		shortGun.transform.parent = transform.Find("TurretShort/BarrelsShort/ShortGun");
		shortGun.transform.localScale = Vector3.one;
		shortGun.transform.localPosition = Vector3.zero;
		shortGun.transform.localRotation = Quaternion.identity;
		
		// The first two children of the short gun prefab are its two barrels, and each gets its
		// own PlayerShoot set up the same way.
		for(int i=0; i<2; i++)
		{
			PlayerShoot shortGunShoot = shortGun.transform.GetChild(i).GetComponent<PlayerShoot>();
			shortGunShoot.gunID = shortGunID;
			shortGunShoot.isThisLong = false;
			// Side comes from the barrel's local x, with negative meaning left; PlayerShoot uses
			// this to throw shells outward and to let only the left barrel play the firing sound.
			shortGunShoot.isThisLeft = (shortGun.transform.GetChild(i).localPosition.x < 0);
			shortGunShoot.shootCD = (float)shortGunInfo.shootCD[shortGunInfo.shootCDLevel].value;
			// Attack is halved per barrel so that one shot from each barrel together equals the
			// table value; for example, attack 20 gives each barrel 10.
			shortGunShoot.attack = (float)shortGunInfo.attack[shortGunInfo.attackLevel].value * 0.5f;
			shortGunShoot.coolSpeed = (float)shortGunInfo.coolSpeed[shortGunInfo.coolSpeedLevel].value;
			shortGunShoot.bulletHot = (float)shortGunInfo.bulletHot;	//내가 끼고 있는 총의 내 열량치를 넣어준다.

			//튜토리얼에서는 디폴트로 나와야 한다
			if(GameManager.curLevelID == 0)
			{
				shortGunShoot.shootCD = (float)shortGunInfo.shootCD[0].value;
				shortGunShoot.attack = (float)shortGunInfo.attack[0].value * 0.5f;
				shortGunShoot.coolSpeed = (float)shortGunInfo.coolSpeed[0].value;
				shortGunShoot.bulletHot = (float)shortGunInfo.bulletHot;
			}
		}
	}

	void Start()
	{
		//하늘에 빛나는 아군 표시
		transform.Find("TurretLong/BarrelsLong/LongGreenLight").gameObject.SetActive(PSConstant.allLevelsGID[GameManager.curLevelID] == 3);
		transform.Find("TurretShort/BarrelsShort/ShortGreenLight").gameObject.SetActive(PSConstant.allLevelsGID[GameManager.curLevelID] == 3);

		//잔여 체력 역화 초기화
		remainBlood = Instantiate(Resources.Load("Prefabs/PlayerBlood"), Vector3.zero, Quaternion.identity) as GameObject;
		// One persistent overlay is created under the NGUI Panel and given the NGUI camera for
		// stretching; after this, Update changes only its alpha.
		remainBlood.name = "RemainBlood";
		remainBlood.GetComponent<UIStretch>().uiCamera = GameObject.FindGameObjectWithTag("NGUICamera").GetComponent<Camera>();
		remainBlood.transform.parent = GameObject.Find("Panel").transform;
		remainBlood.transform.localScale = Vector3.one;
		remainBloodSp = remainBlood.GetComponent<UISprite>();
	}

	void Update()
	{
		//잔여 체력 역화 업데이트
		float m_startBlood = maxLife * 0.3f;
		float m_endBlood = 0;
		
		float m_alphaStart = 0.5f;
		float m_alphaEnd = 1.0f;
		
		// Below 30% of max life the alpha rises linearly from 0.5 to 1 as life falls to 0, and
		// above that the overlay is hidden. For example, with maxLife 100, life 30 gives 0.5, life
		// 15 gives 1 - 15*0.5/30 = 0.75 and life 0 gives 1.
		if(life <= m_startBlood)
		{
			float m_curAlpha = m_alphaEnd - (life - m_endBlood)*
				(m_alphaEnd - m_alphaStart)/(m_startBlood - m_endBlood);
			remainBloodSp.color = new Color(1.0f, 1.0f, 1.0f, m_curAlpha);
		}
		else
		{
			remainBloodSp.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		}

	}

	void OnTriggerEnter(Collider other)
	{
		// Only objects tagged EnemyBullet are handled, and the destroyed flag keeps a bullet that
		// is still overlapping from hitting a second time before it is removed.
		if (other.tag.CompareTo("EnemyBullet") == 0) {
			AutoDestroy destroyScript = other.GetComponent<AutoDestroy>();
			if (!destroyScript.destroyed)
			{
				EnemyBullet bulletScript = other.GetComponent<EnemyBullet>();
				// A bullet with zero or negative power does no damage and shows no flash, but it
				// is still destroyed below; life is floored at 0.
				if(bulletScript.m_power > 0)
				{
					life -= bulletScript.m_power;
					if(life < 0)
					{
						life = 0;
					}
					
					//피격 화면 체력을 얻는다
					GameObject tempGo = Instantiate(Resources.Load("Prefabs/PlayerBlood"), Vector3.zero, Quaternion.identity) as GameObject;
					// Each hit spawns its own flash overlay that FadeOut fades over 0.5 seconds,
					// separate from the persistent low-health overlay.
					tempGo.GetComponent<UIStretch>().uiCamera = GameObject.FindGameObjectWithTag("NGUICamera").GetComponent<Camera>();
					tempGo.transform.parent = GameObject.Find("Panel").transform;
					tempGo.transform.localScale = Vector3.one;
					tempGo.AddComponent<FadeOut>();
					tempGo.GetComponent<FadeOut>().fadeTime = 0.5f;

					NGUITools.PlaySound(GameManager.Instance.hitByEnemy);
				}
				destroyScript.destroyNow();
			}
		}
	}
}
