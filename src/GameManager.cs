/*
 * Runs one mission scene. Awake loads the level data for the static curLevelID, and Start fills
 * the briefing and HUD and opens the missile dialog. Update drives the rest through gameStatus:
 * popping, entering (camera move), transition, running, then winning or losing, won or lost, and
 * finish. Each frame it also redraws the radar, life bar, kill counter and countdown, and on level
 * 0 it steps the tutorial through guideStep. Dialog callbacks move the state on and finally load
 * the lobby. DistanceComparer orders GameObjects by distance from a given point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it is set before any Start in the scene runs.
	/// </summary>
	public static GameManager Instance;
	/// <summary>
	/// Must be set before this scene loads, because Awake reads it. It is a flat index: id /
	/// levelsPerStage is the stage and id % levelsPerStage is the level. Id 0 turns on the
	/// tutorial.
	/// </summary>
	public static int curLevelID;
	
	[HideInInspector]
	public Transform playerReal;
	[HideInInspector]
	public Player playerCS;
	/// <summary>
	/// Only read while entering: when true, the transition starts without waiting for 80% of the
	/// camera move.
	/// </summary>
	public bool isSkip;
	
	//用于引导关卡
	public bool isGuide;
	/// <summary>
	/// Tutorial stage, 0 until endTransition sets 100, then raised in steps up to 1200. The sea
	/// sound also plays whenever it is 100 or more, because the tutorial holds gameStatus at
	/// guiding.
	/// </summary>
	public int guideStep;
	/// <summary>
	/// These four flags are only read here; they let the tutorial leave steps 400, 500, 800 and
	/// 900.
	/// </summary>
	public bool guideRepaired;
	public bool guideLaunched;
	public bool guideChanged;
	public bool guideLongShot;
	/// <summary>
	/// While true, the radar needle keeps its last angle.
	/// </summary>
	public bool isChangingGun;
	
	public LevelInfo levelInfo;
	
	/// <summary>
	/// totalKilled drives the tutorial checks and the result dialog; curKilled is what the win
	/// check compares with needKilled.
	/// </summary>
	public int totalKilled;
	public int curKilled;
	public int needKilled;
	public int score;
	/// <summary>
	/// Win and lose checks act only when this is running, so every other status holds the round.
	/// </summary>
	public GameStatus gameStatus;
	
	public AudioClip thunderLightning;
	public AudioClip enemyShoot;
	public AudioClip enemyPass;
	public AudioClip enemyExplode1;
	public AudioClip enemyExplode2;
	public AudioClip missionWon;
	public AudioClip missionLost;
	public AudioClip hitByEnemy;
	public AudioClip missileSound;
	public AudioClip repairSound;
	public AudioClip changeGunSound;
	public AudioClip needCoolSound;
	public AudioClip gunSound_0_1_2;
	public AudioClip gunSound_3_4;
	public AudioClip gunSound_100;
	public AudioClip gunSound_101;
	public AudioClip gunSound_102;
	public AudioClip gunSound_103;
	public AudioClip gunSound_104;
	
	/// <summary>
	/// Seconds for the entry camera move. The shared dt counter is compared with this, winningTime
	/// and losingTime in turn.
	/// </summary>
	private float enterTime = 8;
	private float winningTime = 2.5f;
	private float losingTime = 2.5f;
	private bool isSoundOn;
	private AudioSource seaAudio;
	private UISprite lifeFg;
	private UILabel killedLabel;
	private UILabel timeLabel;
	
	private float timer;
	private bool isTiming;
	
	private Transform turretLong;
	private Transform turretShort;
	private float radarRadius;
	private Transform radarBg;
	private Transform radarFgLeft;
	private Transform radarFgRight;
	
	private Transform fakeCamera;
	private Vector3 cameraStartP;
	private Quaternion cameraStartR;
	private Vector3 cameraEndP;
	private Quaternion cameraEndR;
	
	/// <summary>
	/// One counter reused by the camera move, the win delay and the lose fade; endTransition and
	/// each finished fade reset it to 0.
	/// </summary>
	private float dt;
	private UISprite playerBlackSp;
	/// <summary>
	/// Only one revive offer per mission; the second failure goes straight to losing.
	/// </summary>
	private bool revived;
	
	//测试多指点击
	private int fingerID = -1;
	
	void Awake()
	{
		Instance = this;
		
		// For example, curLevelID 5 parses "level_5".
		PSJsonParser.parseLevel("level_" + curLevelID, out levelInfo);
		
		playerReal = GameObject.Find("PlayerGO").transform.Find("PlayerReal");
		playerCS = playerReal.GetComponent<Player>();
		playerReal.GetComponent<PerlinNoise>().speed = levelInfo.perlinSpeed;
		//对外露武器的丰满：震动幅度的调整。策略：限制最大抖动范围，保持相机平稳，会让人感觉船震动很慢但幅度很大
		playerReal.GetComponent<PerlinNoise>().range = Mathf.Clamp(levelInfo.perlinRange, 0f, PSConstant.maxPerlinRange);
		
		// Only level 0 runs the tutorial.
		isGuide = (curLevelID == 0);
	}
	
	void Start()
	{	
		//关卡说明
		UILabel introduction = GameObject.Find("Introduction").GetComponent<UILabel>();
		introduction.text = string.Empty;
		//关卡
		UILabel title = GameObject.Find("MissionTitle").GetComponent<UILabel>();
		// Both are shown 1-based: if levelsPerStage were 10, id 13 would show "Mission 2-4".
		int stageId = curLevelID / PSConstant.levelsPerStage + 1;
		int levelId = curLevelID % PSConstant.levelsPerStage + 1;
		title.text = Localization.instance.Get("Mission") + " " + stageId + "-" + levelId;
		//任务
		UILabel content = GameObject.Find("MissionContent").GetComponent<UILabel>();
		// The Total types use needKillTotal and the Target types use needKillTarget.targetNumber;
		// the Time variants also turn on the countdown.
		if(levelInfo.levelType == LevelType.Total)
		{
			needKilled = levelInfo.needKillTotal;
			isTiming = false;
			content.text = string.Format(Localization.instance.Get("Commander: You need to kill [A50202]{0}[-] enemies."), needKilled);
		}
		else if(levelInfo.levelType == LevelType.TimeTotal)
		{
			needKilled = levelInfo.needKillTotal;
			isTiming = true;
			content.text = string.Format(Localization.instance.Get("Commander: You need to kill [A50202]{0}[-] enemies in [A50202]{1}[-] seconds."), 
			                             needKilled, (int)levelInfo.missionTime);
		}
		else if(levelInfo.levelType == LevelType.Target)
		{
			needKilled = levelInfo.needKillTarget.targetNumber;
			isTiming = false;
			content.text = string.Format(Localization.instance.Get("Commander: You need to kill [A50202]{0}[-] triangular enemies."), needKilled);
		}
		else if(levelInfo.levelType == LevelType.TimeTarget)
		{
			needKilled = levelInfo.needKillTarget.targetNumber;
			isTiming = true;
			content.text = string.Format(Localization.instance.Get("Commander: You need to kill [A50202]{0}[-] triangular enemies in [A50202]{1}[-] seconds."), 
			                             needKilled, (int)levelInfo.missionTime);
		}
		//继续点击屏幕
		GameObject.Find("SkipLabel").GetComponent<UILabel>().text = Localization.instance.Get("Touch the screen to continue.");
		// The tutorial swaps in its own texts and hides the skip controls, so Update waits for a
		// tap instead.
		if(isGuide)
		{
			title.text = Localization.instance.Get("Newbie task");
			content.text = Localization.instance.Get("Newbie_task_title");
			introduction.text = Localization.instance.Get("Newbie_task_content");
			
			GameObject.Find("SkipButton").SetActive(false);
			GameObject.Find("SkipLabel").SetActive(false);
		}
		
		// 场景的关数应和服务端保持一致
 		GameObject.Find("LevelLabel").GetComponent<UILabel>().text = SHDataShare.Instance.stageIndex+1 + "-" + (SHDataShare.Instance.levelIndex+1);
		
		lifeFg = GameObject.Find("LifeFg").GetComponent<UISprite>();
		killedLabel = GameObject.Find("KilledLabel").GetComponent<UILabel>();
		timeLabel = GameObject.Find("TimeLabel").GetComponent<UILabel>();
		
		// Untimed levels hide the clock and its icon.
		if(!isTiming)
		{
			timeLabel.enabled = false;
			GameObject.Find("TimeIcon").GetComponent<UISprite>().enabled = false;
		}
		
		turretLong = playerReal.Find("TurretLong");
		turretShort = playerReal.Find("TurretShort");
		// World distance that maps to the radar edge, used to scale enemy positions below.
		radarRadius = GameObject.Find("EnemySpawn").GetComponent<EnemySpawn>().RadarRadius;
		
		radarBg = GameObject.Find("RadarBg").transform;
		radarFgLeft = GameObject.Find("RadarFgLeft").transform;
		radarFgRight = GameObject.Find("RadarFgRight").transform;
		
		fakeCamera = GameObject.Find("FakeCamera").transform;
		cameraStartP = fakeCamera.localPosition;
		cameraStartR = fakeCamera.localRotation;
		// Fixed camera pose that the entry move eases toward from the scene's starting pose.
		cameraEndP = new Vector3(-6.4f, 1.5f, -20);
		cameraEndR = Quaternion.Euler(0f, 37f, 0f);
		
		// Stays popping until missileConfirm receives Close.
		gameStatus = GameStatus.popping;
		SHUtility.PopMissileConfirmDlg(missileConfirm);
		
		// Sound counts as on unless the kSoundOn pref is stored as 0; the default is 1.
		isSoundOn = PlayerPrefs.GetInt("kSoundOn",1) == 0 ? false : true;
		transform.Find("RainSound").GetComponent<AudioSource>().enabled =
			isSoundOn && PSConstant.allLevelsGID[curLevelID] == 4;
		seaAudio = transform.Find("SeaSound").GetComponent<AudioSource>();
	}
	
	void Update()
	{	
		// Sea sound plays during running, and through the tutorial once guideStep reaches 100.
		seaAudio.enabled = isSoundOn && ((gameStatus == GameStatus.running) || (guideStep >= 100));
		
		//雷达指针随当前转台朝向旋转，换枪时不转动
		if(!isChangingGun)
		{
			float needleAngle;
			if(playerCS.isCurLong)
			{
				// The needle takes the negated local yaw of whichever turret is active.
				needleAngle = -turretLong.localEulerAngles.y;
			}
			else
			{
				needleAngle = -turretShort.localEulerAngles.y;
			}
			radarFgRight.localEulerAngles = radarFgLeft.localEulerAngles = new Vector3(0, 0, needleAngle);
		}
		
		//在雷达上绘制敌人标记点
		GameObject[] e = GameObject.FindGameObjectsWithTag("Enemy");
		foreach(GameObject enemy in e)
		{
			// World x/z are scaled so that an enemy at radarRadius sits 89 units from the radar
			// centre; with radarRadius 100, x = 50 gives 44.5.
			float xOnPlane = enemy.transform.position.x * 89 / radarRadius;
			float zOnPlane = enemy.transform.position.z * 89 / radarRadius;
			Enemy eCS = enemy.GetComponent<Enemy>();
			if(eCS.enemyPoint != null)
			{
				// Re-parented and placed every frame, so each marker follows its enemy.
				eCS.enemyPoint.transform.parent = radarBg;
				eCS.enemyPoint.transform.localScale = Vector3.one;
				eCS.enemyPoint.transform.localPosition = new Vector3(xOnPlane, zOnPlane, 0);
				
				// In the tutorial this colouring is skipped, so the sprite names the tutorial
				// steps set are not overwritten.
				if(!isGuide)
				{
					if(levelInfo.levelType == LevelType.Target || levelInfo.levelType == LevelType.TimeTarget)
					{
						// Target enemies get frame_12_5 or frame_12_4 and all others get
						// frame_12_2 or frame_12_3, depending on whether radarStatus is yellow.
						if(eCS.ed.enemyGID == levelInfo.needKillTarget.targetGID)
						{
							eCS.enemyPoint.GetComponent<UISprite>().spriteName = (eCS.radarStatus == RadarStatus.yellow)?
								"frame_12_5":"frame_12_4";
							continue;
						}
					}
					eCS.enemyPoint.GetComponent<UISprite>().spriteName = (eCS.radarStatus == RadarStatus.yellow)?
						"frame_12_2":"frame_12_3";
				}
			}
		}
		
		//更新船的血量
		lifeFg.fillAmount = playerCS.life / playerCS.maxLife;
		//更新击杀数量
		killedLabel.text = curKilled + "/" + needKilled;
		//增加游戏进程时间
		if(gameStatus == GameStatus.running)
		{
			// Only running advances the clock, so the revive dialog, the tutorial and pauses do
			// not use up mission time.
			timer += Time.deltaTime;
		}
		if(isTiming)
		{
			// Truncated to whole seconds: with missionTime 60 and timer 50.4 it is 9, so the
			// ticking sound plays; it turns red at 30 or less. Below 0 it shows as 00:00, and 125
			// shows as 02:05.
			int countdown = (int)(levelInfo.missionTime - timer);
			transform.Find("TimingSound").GetComponent<AudioSource>().enabled =
				(isSoundOn && gameStatus == GameStatus.running && countdown < 10 && countdown > 0);
			timeLabel.color = countdown <= 30 ? Color.red : Color.white;
			if(countdown < 0)
			{
				countdown = 0;
			}
			int minute = countdown / 60;
			int second = countdown % 60;
			timeLabel.text = string.Format("{0:D2}:{1:D2}", minute, second);
		}
		
		//处理游戏过程中特殊状态的动作
		if(gameStatus == GameStatus.entering || gameStatus == GameStatus.transition)
		{		
			// The same block runs during transition, so the camera keeps moving under the fade.
			// The ease is progress^1.5, so at half time the camera has covered about 35% of the
			// way.
			if(dt < enterTime)
			{
				dt += Time.deltaTime;
				fakeCamera.localPosition = Vector3.Lerp(cameraStartP, cameraEndP, Mathf.Pow(dt / enterTime, 1.5f));
				fakeCamera.localRotation = Quaternion.Lerp(cameraStartR, cameraEndR, Mathf.Pow(dt / enterTime, 1.5f));
			}
			
			if(gameStatus == GameStatus.entering)
			{
				// Hands over at 80% of enterTime (6.4 s with 8), or at once when isSkip is set.
				if(dt > enterTime * 0.8f || isSkip)
				{
					if(isGuide)
					{
						GameObject.Find("MissionPanel").transform.Find("MAnchorL/GuideMission").gameObject.SetActive(true);
						GameObject.Find("MissionPanel").transform.Find("MAnchorL/GuideMission").GetComponent<PopUpViewInit>().contentLabel.text
							= Localization.instance.Get("This is our mission.");
						// The tutorial holds the briefing popup until any touch or click.
						if(Input.touchCount > 0 || Input.GetMouseButtonDown(0))
						{
							GameObject.Find("MissionPanel").transform.Find("MAnchorL/GuideMission").gameObject.SetActive(false);
							
							gameStatus = GameStatus.transition;
							transform.Find("TypeSound").GetComponent<AudioSource>().enabled = false;
							// Status changes to transition first, so this run call is made only
							// once; Transition gets halfTransition and endTransition as callbacks.
							GameObject.Find("TransitionSp").GetComponent<Transition>().run(halfTransition, endTransition, 2f);
						}
					}
					else
					{
						gameStatus = GameStatus.transition;
						transform.Find("TypeSound").GetComponent<AudioSource>().enabled = false;
						GameObject.Find("TransitionSp").GetComponent<Transition>().run(halfTransition, endTransition, 2f);
					}
				}
			}
		}	
		
		//新手引导流程
		if(isGuide && GameManager.Instance.gameStatus != GameStatus.paused)
		{
			// Gun of the active turret, whose forward vector is used for the aim checks.
			Transform playerGun = playerReal.Find(playerCS.isCurLong ? 
			                                      "TurretLong/BarrelsLong/LongGun" : "TurretShort/BarrelsShort/ShortGun");
			
			if(guideStep == 100)
			{
				// e[0] is just the first tagged enemy found; aim and radar steps wait until at
				// least one exists.
				if(e.Length > 0)
				{
					// Switching to guiding stops the clock and keeps the win and lose checks from
					// acting during the lesson.
					gameStatus = GameStatus.guiding;
					
					e[0].GetComponent<Enemy>().enemyPoint.GetComponent<UISprite>().spriteName = "frame_12_3";
					GameObject.Find("AnchorTL").transform.Find("GuideRadar").gameObject.SetActive(true);
					GameObject.Find("AnchorTL").transform.Find("GuideRadar").GetComponent<PopUpViewInit>().contentLabel.text
						= Localization.instance.Get("Your warship equips with radar to monitor the enemy. The red dot in the radar indicates the attacking enemy.");
					
					if(isTouchNext())
					{
						guideStep = 200;
						
						GameObject.Find("AnchorTL").transform.Find("GuideRadar").gameObject.SetActive(false);
					}
				}
			}
			else if(guideStep == 200)
			{
				setGuideLeft(true);
				
				// Any touch or click advances here, with no screen-area check, unlike isTouchNext.
				if(Input.touchCount > 0 || Input.GetMouseButtonDown(0))
				{	
					guideStep = 250;
				}
			}
			else if(guideStep == 250)
			{
				if(e.Length > 0)
				{
					// Direction measured from the world origin; aim counts within 3 degrees here
					// and at step 750, and within 10 degrees at step 450.
					Vector3 dirToEnemy = e[0].transform.position.normalized;

					if(Vector3.Angle(playerGun.forward, dirToEnemy) < 3f)
					{	
						guideStep = 300;
						
						setGuideLeft(false);
					}
				}
			}
			else if(guideStep == 300)
			{
				GameObject.Find("AnchorBL").transform.Find("GuideRight").gameObject.SetActive(true);
				GameObject.Find("AnchorBL").transform.Find("GuideRight").GetComponent<PopUpViewInit>().contentLabel.text
					= Localization.instance.Get("Use touchpad in the lower-right corner to fire at the enemy.");
				
				GameObject.Find("AnchorBR").transform.Find("BRBG").gameObject.SetActive(true);
				GameObject.Find("AnchorBR").transform.Find("RightFinger").gameObject.SetActive(true);
				GameObject.Find("AnchorBR").transform.Find("RightPoint").gameObject.SetActive(true);
				
				if(Input.touchCount > 0 || Input.GetMouseButtonDown(0))
				{	
					guideStep = 350;
				}
			}
			else if(guideStep == 350)
			{
				// The first kill of the tutorial ends the firing lesson.
				if(totalKilled >= 1)
				{
					guideStep = 400;
					GameObject.Find("AnchorBL").transform.Find("GuideRight").gameObject.SetActive(false);
					
					GameObject.Find("AnchorBR").transform.Find("BRBG").gameObject.SetActive(false);
					GameObject.Find("AnchorBR").transform.Find("RightFinger").gameObject.SetActive(false);
					GameObject.Find("AnchorBR").transform.Find("RightPoint").gameObject.SetActive(false);
				}
			}
			else if(guideStep == 400)
			{
				// Life is forced to 75% every frame until guideRepaired is set, then restored to
				// full.
				playerCS.life = playerCS.maxLife * 0.75f;
				
				GameObject.Find("AnchorTL").transform.Find("GuideRepair").gameObject.SetActive(true);
				GameObject.Find("AnchorTL").transform.Find("GuideRepair").GetComponent<PopUpViewInit>().contentLabel.text
					= Localization.instance.Get("Tap the toolkit to repair your warship when it damaged.");
				
				if(guideRepaired)
				{					
					guideStep = 450;
					
					GameObject.Find("AnchorTL").transform.Find("GuideRepair").gameObject.SetActive(false);
					
					playerCS.life = playerCS.maxLife;
					
					setGuideLeft(true);
				}
			}
			else if(guideStep == 450)
			{
				if(e.Length > 0)
				{
					Vector3 dirToEnemy = e[0].transform.position.normalized;
					
					if(Vector3.Angle(playerGun.forward, dirToEnemy) < 10f)
					{	
						guideStep = 500;
						
						setGuideLeft(false);
					}
				}
			}
			else if(guideStep == 500)
			{
				GameObject.Find("AnchorTR").transform.Find("GuideMissile").gameObject.SetActive(true);
				GameObject.Find("AnchorTR").transform.Find("GuideMissile").GetComponent<PopUpViewInit>().contentLabel.text
					= Localization.instance.Get("Let’s try our missile. Wreck it!");
				
				if(guideLaunched)
				{
					guideStep = 600;
				}
			}
			else if(guideStep == 600)
			{
				GameObject.Find("AnchorTR").transform.Find("GuideMissile").GetComponent<PopUpViewInit>().contentLabel.text
					= Localization.instance.Get("Needs time to reload missile after lunch it!");
				
				// Needs a second kill and an accepted tap.
				if(totalKilled >= 2  && isTouchNext())
				{
					guideStep = 700;
					GameObject.Find("AnchorTR").transform.Find("GuideMissile").gameObject.SetActive(false);
				}
			}
			else if(guideStep == 700)
			{
				if(e.Length > 0)
				{
					e[0].GetComponent<Enemy>().enemyPoint.GetComponent<UISprite>().spriteName = "frame_12_4";
					GameObject.Find("AnchorTL").transform.Find("GuideRadar").gameObject.SetActive(true);
					GameObject.Find("AnchorTL").transform.Find("GuideRadar").GetComponent<PopUpViewInit>().contentLabel.text
						= Localization.instance.Get("The main target for this mission shows in a triangle shape in the radar.");
					
					if(isTouchNext())
					{
						guideStep = 750;
						GameObject.Find("AnchorTL").transform.Find("GuideRadar").gameObject.SetActive(false);
						
						setGuideLeft(true);
					}
				}
			}
			else if(guideStep == 750)
			{
				if(e.Length > 0)
				{
					Vector3 dirToEnemy = e[0].transform.position.normalized;
					
					if(Vector3.Angle(playerGun.forward, dirToEnemy) < 3f)
					{	
						guideStep = 800;
						
						setGuideLeft(false);
					}
				}
			}
			else if(guideStep == 800)
			{
				GameObject.Find("AnchorB").transform.Find("GuideChange").gameObject.SetActive(true);
				GameObject.Find("AnchorB").transform.Find("GuideChange").GetComponent<PopUpViewInit>().contentLabel.text
					= Localization.instance.Get("When attacking long-distance target, tap toggle button to shift into cannon.");
				
				if(guideChanged)
				{
					guideStep = 900;
					GameObject.Find("AnchorB").transform.Find("GuideChange").gameObject.SetActive(false);
				}
			}
			else if(guideStep == 900)
			{
				if(guideLongShot)
				{
					GameObject.Find("AnchorB").transform.Find("GuideCoolDown").gameObject.SetActive(true);
					GameObject.Find("AnchorB").transform.Find("GuideCoolDown").GetComponent<PopUpViewInit>().contentLabel.text
						= Localization.instance.Get("Heats generated when you are shooting. Overheat will stop operation. If you stopped shooting, the heats would cool down quickly.");
					
					guideStep = 1000;
				}
			}
			else if(guideStep == 1000)
			{
				// Records a touch that begins anywhere except the top-right corner (x and y both
				// above 80% of the screen) and advances when that same finger lifts; the mouse is
				// not checked here.
				for(int i = 0; i < Input.touchCount; ++i)
				{
					if(Input.GetTouch(i).phase == TouchPhase.Began)
			        {
			            if(Input.GetTouch(i).position.x <= Screen.width * 0.8f ||
							 Input.GetTouch(i).position.y <= Screen.height * 0.8f)
						{
							fingerID = Input.GetTouch(i).fingerId;
						}
			        }
					
					if(Input.GetTouch(i).phase == TouchPhase.Ended)
			        {
						if(Input.GetTouch(i).fingerId == fingerID)
						{
							guideStep = 1100;
							
							GameObject.Find("AnchorB").transform.Find("GuideCoolDown").gameObject.SetActive(false);
						}
			        }
				}
			}
			else if(guideStep == 1100)
			{
				// Lasts one frame: it clears held input and resumes running; 1200 has no branch,
				// so the tutorial stays idle after that.
				guideStep = 1200;
				
				touchCancel();
				
				gameStatus = GameStatus.running;
			}
		}
		
		//胜负状态判断
		if(curKilled >= needKilled && playerCS.life > 0 && (isTiming && timer <= levelInfo.missionTime || !isTiming))
		{
			if(gameStatus == GameStatus.running)
			{
				gameStatus = GameStatus.winning;
				foreach(GameObject enemy in e)
				{
					Enemy enemyCS = enemy.GetComponent<Enemy>();
					// Remaining enemies are removed when the win is declared.
					enemyCS.destroyEnemy(false);
				}
			}
		}
		else if(playerCS.life <= 0 || (isTiming && timer > levelInfo.missionTime))
		{
			if(gameStatus == GameStatus.running)
			{
				if(!revived)
				{
					revived = true;
					
					gameStatus = GameStatus.revive;
						
					SHUtility.PopReviveDlg(askRevive);
				}
				else
				{
					gameStatus = GameStatus.losing;
				}
			}
		}
		
		//胜利淡出
		if(gameStatus == GameStatus.winning)
		{
			// Waits winningTime seconds (2.5) before won; dt starts at 0 here because
			// endTransition reset it.
			if(dt < winningTime)
			{
				dt += Time.deltaTime;
			}
			else
			{
				gameStatus = GameStatus.won;
				dt = 0;
			}
		}
		
		//失败淡出黑
		if(gameStatus == GameStatus.losing)
		{
			// The red and black overlays are created only once; afterwards playerBlackSp is
			// non-null.
			if(playerBlackSp == null)
			{
				GameObject playerRedSrc = Instantiate(Resources.Load("Prefabs/PlayerDeadRed"), Vector3.zero, Quaternion.identity) as GameObject;
				playerRedSrc.GetComponent<UIStretch>().uiCamera = GameObject.FindGameObjectWithTag("NGUICamera").GetComponent<Camera>();
				playerRedSrc.transform.parent = GameObject.Find("Panel").transform;
				playerRedSrc.transform.localScale = Vector3.one;
				
				GameObject playerBlackSrc = Instantiate(Resources.Load("Prefabs/PlayerDeadBlack"), Vector3.zero, Quaternion.identity) as GameObject;
				playerBlackSrc.GetComponent<UIStretch>().uiCamera = GameObject.FindGameObjectWithTag("NGUICamera").GetComponent<Camera>();
				playerBlackSrc.transform.parent = GameObject.Find("Panel").transform;
				playerBlackSrc.transform.localScale = Vector3.one;
				playerBlackSp = playerBlackSrc.GetComponent<UISprite>();
			}
			
			if(dt < losingTime)
			{
				dt += Time.deltaTime;
				// Alpha climbs linearly to 0.5 over losingTime, e.g. 0.25 after 1.25 s.
				playerBlackSp.color = new Color(1, 1, 1, dt * 0.5f / losingTime);
			}
			else
			{
				gameStatus = GameStatus.lost;
				dt = 0;
			}
		}
		
		//赢了弹出界面
		if(gameStatus == GameStatus.won)
		{
			//解锁目标关卡
			int unlockIndex = curLevelID + 1;
			// Unlocks the next level when one exists below index 40.
			if(unlockIndex < 40)
			{
				int stageIdTmp = unlockIndex / PSConstant.levelsPerStage;
				int levelIdTmp = unlockIndex % PSConstant.levelsPerStage;
				SHUtility.unlockLevel(stageIdTmp,levelIdTmp);
			}
			
			// A first clear pays 30 × id and a repeat pays 10 × id: id 7 gives 210, then 70; level
			// 0 pays nothing.
			int earnCoin = curLevelID * 30;
			int stageId = curLevelID / PSConstant.levelsPerStage;
			int levelId = curLevelID % PSConstant.levelsPerStage;
			//如果当前关卡首次通关，则提供通关奖，否则表示反复刷关，则提供低强度的刷关奖
			if(!SHUtility.isLevelPassed(stageId,levelId))
			{
				SHUtility.setLevelPassed(stageId,levelId);
			}
			else 
			{
				earnCoin = curLevelID * 10;
			}
			
			// Coins are added and saved before the dialog opens; finish then keeps this block from
			// running again.
			SHDataShare.Instance.rcvLogin.game.Coins += (ulong)earnCoin;
			SHDataShare.Instance.SaveGame();
			
			SHUtility.PopBalanceDlg(true, totalKilled, (int)timer, score, earnCoin, balance);
			
			gameStatus = GameStatus.finish;
			NGUITools.PlaySound(missionWon);
		}
		
		//输了弹出界面
		if(gameStatus == GameStatus.lost)
		{
			//按得分计算奖励，向上取整到10
			int earnCoin = Mathf.CeilToInt(score/80f);
			int scale = (earnCoin % 10);
			if(scale != 0)
			{
				earnCoin += 10 - scale;
			}
			SHDataShare.Instance.rcvLogin.game.Coins += (ulong)earnCoin;
			SHDataShare.Instance.SaveGame();
			
			// Same dialog as a win, with the lose flag and this payout.
			SHUtility.PopBalanceDlg(false, totalKilled, (int)timer, score, earnCoin, balance);
			
			gameStatus = GameStatus.finish;
			NGUITools.PlaySound(missionLost);
		}
	}
	
	/// <summary>
	/// Called partway through the transition: swaps the fake ship for the playable one, turns on
	/// the HUD panel and hides the briefing.
	/// </summary>
	void halfTransition()
	{
		playerReal.gameObject.SetActive(true);
		GameObject.Find("PlayerFake").SetActive(false);
		GameObject.Find("Panel").GetComponent<UIPanel>().enabled = true;
		GameObject.Find("MissionPanel").SetActive(false);
	}
	
	/// <summary>
	/// Called when the transition ends: starts play, frees dt for the result delays, and opens the
	/// tutorial at step 100 on level 0.
	/// </summary>
	void endTransition()
	{
		gameStatus = GameStatus.running;
		dt = 0;
		if(isGuide)
		{
			guideStep = 100;
		}
	}
	
	/// <summary>
	/// True for a single touch, in any phase, or a fresh left click anywhere except the top-right
	/// 20% by 20% corner. A held touch stays true each frame, so steps after it may advance on the
	/// same press.
	/// </summary>
	private bool isTouchNext()
	{
		if(Input.touchCount == 1)
		{
			if(Input.GetTouch(0).position.x <= Screen.width * 0.8f ||
			   Input.GetTouch(0).position.y <= Screen.height * 0.8f)
			{
				return true;
			}
		}
		
		if(Input.GetMouseButtonDown(0))
		{
			if(Input.mousePosition.x <= Screen.width * 0.8f ||
			   Input.mousePosition.y <= Screen.height * 0.8f)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Shows or hides the lower-left touchpad hint, its background and the finger marker; hiding
	/// also resets FingerLeft.
	/// </summary>
	private void setGuideLeft(bool enabled)
	{
		GameObject.Find("AnchorBR").transform.Find("GuideLeft").gameObject.SetActive(enabled);
		GameObject.Find("AnchorBR").transform.Find("GuideLeft").GetComponent<PopUpViewInit>().contentLabel.text
			= Localization.instance.Get("Use touchpad in the lower-left corner to aim sight device at enemy.");
		GameObject.Find("AnchorBL").transform.Find("BLBG").gameObject.SetActive(enabled);
		GameObject leftFinger = GameObject.Find("AnchorBL").transform.Find("LeftFinger").gameObject;
		leftFinger.SetActive(enabled);
		if(!enabled)
		{
			leftFinger.GetComponent<FingerLeft>().reset();
		}
	}
	
	/// <summary>
	/// Only Close starts the entry sequence, typing effect and type sound; any other button leaves
	/// the status at popping.
	/// </summary>
	private void missileConfirm(SHButton button)
	{
		if(button == SHButton.Close)
		{
			gameStatus = GameStatus.entering;
			
			GameObject.Find("MissionPanel").GetComponent<UIPanel>().enabled = true;
			GameObject.Find("MissionTitle").GetComponent<SHTypewriterEffect>().enabled = true;
			GameObject.Find("MissionContent").GetComponent<SHTypewriterEffect>().enabled = true;
			transform.Find("TypeSound").GetComponent<AudioSource>().enabled = isSoundOn;
		}
	}
	
	/// <summary>
	/// On Yes with enough gems: gems are taken and saved, then life is filled and timer reset to 0,
	/// so a timed level gets its full missionTime again. Otherwise the round goes to losing.
	/// </summary>
	private void askRevive(SHButton button)
	{
		if(button == SHButton.Yes && SHDataShare.Instance.rcvLogin.game.Gems >= PSConstant.reviveNeedGems)
		{
			//预先扣除
			SHDataShare.Instance.rcvLogin.game.Gems -= PSConstant.reviveNeedGems;
			SHDataShare.Instance.SaveGame();
			
			playerCS.life = playerCS.maxLife;
			timer = 0;
			gameStatus = GameStatus.running;
			
			// Clears the firing and rotation flags held before the dialog opened.
			touchCancel();
		}
		else
		{
			gameStatus = GameStatus.losing;
		}
	}
	
	/// <summary>
	/// Clears isShoot on each barrel found by name, skipping any not in the scene, and isRotate on
	/// both turrets and barrel sets.
	/// </summary>
	private void touchCancel()
	{
		if(GameObject.Find("Barrel") != null)
		{
			GameObject.Find("Barrel").GetComponent<PlayerShoot>().isShoot = false;
		}
		
		if(GameObject.Find("BarrelL") != null)
		{
			GameObject.Find("BarrelL").GetComponent<PlayerShoot>().isShoot = false;
		}
		
		if(GameObject.Find("BarrelR") != null)
		{
			GameObject.Find("BarrelR").GetComponent<PlayerShoot>().isShoot = false;
		}
		
		playerReal.Find("TurretLong").GetComponent<RotateTurret>().isRotate = false;
		playerReal.Find("TurretShort").GetComponent<RotateTurret>().isRotate = false;
		
		playerReal.Find("TurretLong/BarrelsLong").GetComponent<RotateBarrels>().isRotate = false;
		playerReal.Find("TurretShort/BarrelsShort").GetComponent<RotateBarrels>().isRotate = false;
	}
	
	/// <summary>
	/// Yes opens the retry or next dialog, told whether the following level is unlocked; other
	/// buttons load the lobby unless a load is already running.
	/// </summary>
	private void balance(SHButton button)
	{
		if(button == SHButton.Yes)
		{
			//查询关卡别的解锁情况，判断重试、下一关的弹窗区分
			bool isLevelUnlocked = false;
			int unlockIndex = curLevelID + 1;
			if(unlockIndex < 40)
			{
				int stageIdTmp = unlockIndex / PSConstant.levelsPerStage;
				int levelIdTmp = unlockIndex % PSConstant.levelsPerStage;
				
				isLevelUnlocked = SHUtility.isLevelUnlocked(stageIdTmp,levelIdTmp);
			}
			SHUtility.PopRetryNextDlg(isLevelUnlocked,retryOrNext);
		}
		else 
		{
			if(!Application.isLoadingLevel)
			{
				Application.LoadLevelAsync("LoadLobby");
			}
		}
	}
	
	/// <summary>
	/// Yes moves the SHDataShare indices to the next level when one exists; otherwise they stay the
	/// same, which means a retry. Both paths ask the lobby to open the weapon view, then load it.
	/// </summary>
	public void retryOrNext(SHButton button)
	{
		//判断胜利后是否下一关：如果无下一关则统一处理为重新挑战
		if(button == SHButton.Yes)
		{
			int unlockIndex = curLevelID + 1;
			//如果胜利并下一关，则更新下一关的值
			if(unlockIndex < 40)
			{
				SHDataShare.Instance.stageIndex = unlockIndex / PSConstant.levelsPerStage;
				SHDataShare.Instance.levelIndex = unlockIndex % PSConstant.levelsPerStage;
			}
		}
		//不显示武器信息而直接切换到武器详情
		SHDataShare.Instance.shouldPopWeapon = true;
		if(!Application.isLoadingLevel)
		{
			Application.LoadLevelAsync("LoadLobby");
		}
	}
}

/// <summary>
/// Non-generic comparer that sorts GameObjects by ascending distance from playerPos; playerPos must
/// be set before sorting, and non-GameObject items fail the cast.
/// </summary>
public class DistanceComparer : IComparer
{
	public Vector3 playerPos;
	
	public int Compare(System.Object x, System.Object y)
	{
		GameObject a = (GameObject)x;
		GameObject b = (GameObject)y;
		float distA = Vector3.Distance(a.transform.position, playerPos);
		float distB = Vector3.Distance(b.transform.position, playerPos);
		return distA.CompareTo(distB);
	}
}
