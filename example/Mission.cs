// Host standing in for the engine's mission scenes and prefabs: LoadGame, Weather0..5 and everything the mission scripts load.
using System;
using UnityEngine;
using static Scene;

/// <summary>
/// Builds the mission half of the game in code: the LoadGame scene, six weather scenes and the
/// "Prefabs/..." objects that the mission scripts load. Each prefab path is registered with a
/// builder that returns a fresh root GameObject. Builders that point to other prefabs (guns,
/// enemies, the missile button) fetch them by path through Pre, so those paths must be registered
/// before such a builder runs. Small helpers supply named materials, textures and trigger
/// colliders. Dialog prefabs are registered through Dlg, which adds a UIPanel and the dialog's
/// script to the root and then lets a lambda wire that script's fields.
/// </summary>
public static class Mission
{
	/// <summary>
	/// The radar radius given to every EnemySpawn built from the "EnemySpawn" prefab.
	/// </summary>
	const float RadarRadius = 200f;

	public static void Register()
	{
		Engine.RegisterScene("LoadGame", () => Add<LoadGame>(Go("LoadGame")));
		// Copying i into w gives each scene lambda its own weather index; without the copy, every
		// lambda would capture the shared loop variable and see 6.
		for (int i = 0; i < 6; i++) { int w = i; Engine.RegisterScene("Weather" + w, () => Weather(w)); }
		P("Sea", Sea); P("PlayerGO", PlayerGO); P("GameManager", Manager); P("UIRoot", UIRootGo);
		P("EnemySpawn", () => { GameObject s = Go("EnemySpawn"); Add<EnemySpawn>(s).RadarRadius = RadarRadius; return s; });
		// This loop registers Gun0..Gun4, Gun100..Gun104 and EnemyPiece0..EnemyPiece4, with n
		// copied for the same closure reason as above.
		for (int i = 0; i < 5; i++)
		{
			int n = i;
			P("Gun" + n, () => Gun(n)); P("Gun" + (100 + n), () => Gun(100 + n));
			// Enemy pieces are rigidbodies that AutoDestroy removes after 3 seconds.
			P("EnemyPiece" + n, () => { GameObject p = Go("EnemyPiece" + n); Add<Rigidbody>(p); Add<AutoDestroy>(p).liveTime = 3f; return p; });
		}
		// Enemy ids start at 1 (Enemy1..Enemy6), unlike the zero-based guns and pieces.
		for (int i = 1; i <= 6; i++) { int g = i; P("Enemy" + g, () => EnemyGo(g)); }
		for (int i = 0; i < 3; i++) { int n = i; P("GunFire" + n, () => Fx("GunFire" + n, 0.1f)); }
		// Both player bullet kinds use speed 240 and a life of 2; the missile is slower at 120 and
		// lasts 6.
		P("LongBullet", () => Bullet<PlayerBullet>("LongBullet", 240f, 2f));
		P("ShortBullet", () => Bullet<PlayerBullet>("ShortBullet", 240f, 2f));
		P("PlayerMissile", () => Bullet<PlayerMissile>("PlayerMissile", 120f, 6f));
		P("EnemyBullet", () =>
		{
			// The "EnemyBullet" tag and a trigger sphere set it apart from the "PlayerBullet"
			// objects.
			GameObject b = Go("EnemyBullet"); b.tag = "EnemyBullet";
			Add<EnemyBullet>(b).m_speed = 90f; Add<AutoDestroy>(b).liveTime = 4f; Sphere(b);
			return b;
		});
		P("Shell", () => { GameObject s = Go("Shell"); Add<Rigidbody>(s); Add<AutoDestroy>(s).liveTime = 1f; return s; });
		P("Explosion", () =>
		{
			GameObject e = Fx("Explosion", 2f);
			SHMaterialAnimation a = Add<SHMaterialAnimation>(e);
			// The explosion cycles three named textures once, since loop is false, and the object
			// is destroyed after 2 seconds.
			a.textures = new Texture[] { Tex("explosion0"), Tex("explosion1"), Tex("explosion2") };
			a.loop = false;
			return e;
		});
		P("Smoke", () => { GameObject s = Go("Smoke"); Add<MeshRenderer>(s).material = Mat("Smoke"); Add<FadeOutMat>(s).fadeTime = 3f; return s; });
		P("RadarPoint", () => Sprite("RadarPoint", null, "frame_12_2").gameObject);
		P("EnemyBlood", () => { GameObject b = Go("EnemyBlood"); Sprite("EnemyBloodFg", b, "blood"); return b; });
		foreach (string n in new[] { "PlayerBlood", "PlayerDeadRed", "PlayerDeadBlack" })
			P(n, () => { UISprite s = Sprite(n, null, n); s.color = new Color(1, 1, 1, 0); Add<UIStretch>(s.gameObject); return s.gameObject; });
		Dialogs();
	}

	/// <summary>
	/// Prefixes "Prefabs/", so P("Sea", ...) registers "Prefabs/Sea".
	/// </summary>
	static void P(string path, Func<GameObject> build) { Engine.RegisterPrefab("Prefabs/" + path, build); }

	/// <summary>
	/// Loads the object registered at "Prefabs/" + path and casts it to GameObject.
	/// </summary>
	static GameObject Pre(string path) { return (GameObject)Resources.Load("Prefabs/" + path); }

	/// <summary>
	/// A new material with Unity's "Unlit" shader, named so that the object carrying it can be told
	/// apart.
	/// </summary>
	static Material Mat(string name) { Material m = new Material(Shader.Find("Unlit")); m.name = name; return m; }

	/// <summary>
	/// A 1x1 texture that carries only its name.
	/// </summary>
	static Texture Tex(string name) { Texture2D t = new Texture2D(1, 1); t.name = name; return t; }

	/// <summary>
	/// Every sphere collider here is a trigger with radius 0.5.
	/// </summary>
	static void Sphere(GameObject go) { SphereCollider c = Add<SphereCollider>(go); c.isTrigger = true; c.radius = 0.5f; }

	static void Box(GameObject go, Vector3 size) { BoxCollider c = Add<BoxCollider>(go); c.isTrigger = true; c.size = size; }

	/// <summary>
	/// z defaults to 0 so 2D anchor positions can omit it.
	/// </summary>
	static Vector3 V(float x, float y, float z = 0f) { return new Vector3(x, y, z); }

	// ---- scenes ----

	/// <summary>A weather scene: GameInit builds the mission; sky, clouds, sun and a friendly plane around it.</summary>
	static void Weather(int w)
	{
		GameObject init = Go("GameInit");
		// The scene's index goes to GameInit as weatherGID.
		Add<GameInit>(init).weatherGID = w;
		Add<SHMonoBehaviour>(init);
		// Weather 5 dims the sun to 0.1 and, further down, adds lightning that drives the sky and
		// cloud materials.
		Add<Light>("Sun" + w, null).intensity = w == 5 ? 0.1f : 1f;
		MeshRenderer sky = Add<MeshRenderer>("Sky", null);
		sky.material = Mat("Sky" + w);
		MeshRenderer clouds = Add<MeshRenderer>("Clouds", null);
		clouds.material = Mat("Cloud" + w);
		// Clouds scroll along x only, at 0.02.
		Add<WaterMove>(clouds.gameObject).speed = new Vector2(0.02f, 0f);
		if (w == 5)
		{
			WeatherLightning l = Add<WeatherLightning>(sky.gameObject);
			l.skyboxMaterial = sky.material;
			l.cloudMaterial = clouds.material;
		}
		// The plane is a child of "Flight"; the position is set on that parent, so the plane's
		// local transform stays at its default.
		GameObject plane = Go("Plane", Go("Flight"));
		plane.transform.parent.position = V(40f, 30f, 120f);
		Add<PlaneFlying>(plane);
		Add<Propeller>("Propeller", plane);
		// A null parent makes the camera a root object, following the plane's transform.
		Add<CameraControl>("PlaneCamera", null).target = plane.transform;
	}

	static GameObject Sea()
	{
		GameObject s = Go("Sea");
		Add<MeshRenderer>(s).material = Mat("Sea");
		Add<WaterMove>(s);
		return s;
	}

	/// <summary>The ship: the fake one for the intro and the real one (inactive until the transition) with both turrets.</summary>
	static GameObject PlayerGO()
	{
		GameObject root = Go("PlayerGO");
		Go("PlayerFake", root);
		Camera fake = Add<Camera>("FakeCamera", root);
		// The intro camera is tagged MainCamera, as are the two turret cameras below.
		fake.tag = "MainCamera";
		fake.transform.localPosition = V(-30f, 12f, -60f);
		fake.transform.localRotation = Quaternion.Euler(10f, 20f, 0f);
		// The real ship is created inactive under the same root as the fake one.
		GameObject real = Go("PlayerReal", root, false);
		real.tag = "Player";
		Add<Player>(real);
		Add<PerlinNoise>(real);
		Box(real, V(8f, 6f, 20f));
		foreach (bool isLong in new[] { true, false })
		{
			string s = isLong ? "Long" : "Short";
			// The third argument is !isLong, so the long turret, built first, starts inactive and
			// the short turret starts active.
			GameObject turret = Go("Turret" + s, real, !isLong);
			Add<RotateTurret>(turret).isLong = isLong;
			GameObject barrels = Go("Barrels" + s, turret);
			Add<RotateBarrels>(barrels).isLong = isLong;
			Go(s + "Gun", barrels);
			Add<Camera>(s + "Camera", barrels).tag = "MainCamera";
			Add<Light>(s + "Light", barrels).intensity = 0.2f;
			Go(s + "GreenLight", barrels);
			// The missile spawn point sits 1 up and 2 forward in the barrels' space.
			Go(s + "Missile", barrels).transform.localPosition = V(0f, 1f, 2f);
		}
		return root;
	}

	/// <summary>Prefabs/Gun&lt;id&gt;: a short gun (0..4) has BarrelL and BarrelR, a long gun (100..104) one Barrel.</summary>
	static GameObject Gun(int id)
	{
		GameObject gun = Go("Gun" + id);
		// Ids of 100 or more get one centered barrel; lower ids get two barrels at x = -0.4 and
		// +0.4.
		if (id >= 100) Barrel("Barrel", gun, 0f);
		else { Barrel("BarrelL", gun, -0.4f); Barrel("BarrelR", gun, 0.4f); }
		return gun;
	}

	static void Barrel(string name, GameObject gun, float x)
	{
		GameObject b = Go(name, gun);
		b.transform.localPosition = V(x, 0f);
		PlayerShoot s = Add<PlayerShoot>(b);
		// Every barrel holds both bullet prefabs and the shell prefab, loaded through Pre.
		s.longBulletPrefab = Pre("LongBullet");
		s.shortBulletPrefab = Pre("ShortBullet");
		s.shellPrefab = Pre("Shell");
		// Bullets start 2 units ahead of the barrel, while shells start at its origin.
		Go("BulletPos", b).transform.localPosition = V(0f, 0f, 2f);
		Go("ShellPos", b);
	}

	/// <summary>
	/// T must derive from PlayerBullet, which is why the missile can share this builder and its
	/// m_speed field.
	/// </summary>
	static GameObject Bullet<T>(string name, float speed, float life) where T : PlayerBullet
	{
		GameObject b = Go(name);
		b.tag = "PlayerBullet";
		Add<T>(b).m_speed = speed;
		Add<AutoDestroy>(b).liveTime = life;
		Sphere(b);
		return b;
	}

	static GameObject Fx(string name, float life)
	{
		GameObject f = Go(name);
		Add<MeshRenderer>(f).material = Mat(name);
		Add<AutoDestroy>(f).liveTime = life;
		return f;
	}

	/// <summary>Prefabs/Enemy&lt;gid&gt;: tagged Enemy, trigger box, rigidbody, the parts destroyEnemy breaks off, a propeller.</summary>
	static GameObject EnemyGo(int gid)
	{
		GameObject e = Go("Enemy" + gid);
		e.tag = "Enemy";
		Enemy s = Add<Enemy>(e);
		s.bulletPrefab = Pre("EnemyBullet");
		s.explosionPrefab = Pre("Explosion");
		s.smokePrefab = Pre("Smoke");
		s.pointPrefab = Pre("RadarPoint");
		s.bloodPrefab = Pre("EnemyBlood");
		// Enemies get a 12x6x12 trigger box and a rigidbody without gravity.
		Box(e, V(12f, 6f, 12f));
		Add<Rigidbody>(e).useGravity = false;
		// Three empty children named after the parts.
		foreach (string n in new[] { "LeftWing", "RightWing", "Tail" }) Go(n, e);
		Add<MeshRenderer>("Body", e).material = Mat("Enemy" + gid);
		Add<Propeller>("Propeller", e);
		return e;
	}

	/// <summary>Sounds by their field names; each loop starts off and the scripts switch it on.</summary>
	static GameObject Manager()
	{
		GameObject g = Go("GameManager");
		GameManager m = Add<GameManager>(g);
		foreach (var f in typeof(GameManager).GetFields())
			if (f.FieldType == typeof(AudioClip)) f.SetValue(m, Clip(f.Name));
		foreach (string n in new[] { "RainSound", "SeaSound", "TimingSound", "TypeSound" })
		{
			AudioSource a = Add<AudioSource>(n, g);
			a.clip = Clip(n);
			a.loop = true;
			// The four looping sources start disabled.
			a.enabled = false;
		}
		return g;
	}

	// ---- UI ----

	static void Guide(string name, GameObject parent)
	{
		// Each guide popup starts inactive, with an arrow sprite and a content label.
		GameObject g = Go(name, parent, false);
		PopUpViewInit p = Add<PopUpViewInit>(g);
		p.arrow = Sprite("Arrow", g, "frame_09_1").transform;
		p.contentLabel = Label("Content", g);
	}

	static GameObject Anchor(string name, GameObject parent, float x, float y)
	{
		GameObject a = Go(name, parent);
		a.transform.localPosition = V(x, y);
		return a;
	}

	/// <summary>The mission UI: intro panel, HUD panel (enabled at the transition), guide pop-ups, dialog anchor.</summary>
	static GameObject UIRootGo()
	{
		GameObject root = Go("UIRoot");
		root.tag = "UIRoot";
		// The scale 2/640 (0.003125) maps 640 UI units onto 2 world units.
		root.transform.localScale = Vector3.one * (2f / 640f);
		Add<UIRoot>(root);
		Add<RootAdjustment>(root);
		GUIInit gui = Add<GUIInit>(root);
		gui.GUIRef = Art<UIAtlas>("GUI");
		gui.GUILocalRef = Art<UIAtlas>("GUILocal");
		gui.shareRef = Art<UIAtlas>("Share");
		gui.GUIFontRef = Art<UIFont>("GUIFont");
		gui.missileFontRef = Art<UIFont>("MissileFont");
		GameObject cam = Go("Camera", root);
		cam.tag = "NGUICamera";
		Add<Camera>(cam);
		Go("Anchor", cam);
		UISprite tr = Sprite("TransitionSp", cam, "black");
		// The transition sprite starts transparent black.
		tr.color = new Color(1, 1, 1, 0);
		Add<Transition>(tr.gameObject);

		GameObject mission = Go("MissionPanel", cam);
		// The intro panel and its typewriter labels start disabled.
		Add<UIPanel>(mission).enabled = false;
		Label("Introduction", mission);
		foreach (string n in new[] { "MissionTitle", "MissionContent" }) Add<SHTypewriterEffect>(Label(n, mission).gameObject).enabled = false;
		Button<SkipAnimation>("SkipButton", mission);
		Label("SkipLabel", mission);
		Guide("GuideMission", Go("MAnchorL", mission));

		GameObject panel = Go("Panel", cam);
		Add<UIPanel>(panel).enabled = false;
		// The HUD corner anchors sit at x = ±480 and y = ±320 from the panel center.
		GameObject tl = Anchor("AnchorTL", panel, -480f, 320f);
		GameObject radar = Sprite("RadarBg", tl, "frame_12_1").gameObject;
		Sprite("RadarFgLeft", radar, "frame_12_0");
		Sprite("RadarFgRight", radar, "frame_12_0");
		Sprite("LifeFg", tl, "frame_13_1");
		Label("LevelLabel", tl);
		Label("RepairNumber", Button<PlayerRepair>("RepairButton", tl).gameObject);
		Guide("GuideRadar", tl);
		Guide("GuideRepair", tl);

		GameObject trAnchor = Anchor("AnchorTR", panel, 480f, 320f);
		Label("KilledLabel", trAnchor);
		Sprite("TimeIcon", trAnchor, "frame_15");
		Label("TimeLabel", trAnchor);
		LaunchMissile launch = Button<LaunchMissile>("MissileButton", trAnchor);
		launch.missilePrefab = Pre("PlayerMissile");
		// The missile button's UIImageButton targets its icon child, not a sprite on the button
		// itself.
		Add<UIImageButton>(launch.gameObject).target = Sprite("MissileIcon", launch.gameObject, "frame_16");
		Label("MissileNumber", launch.gameObject);
		Button<PauseGame>("PauseButton", trAnchor);
		Guide("GuideMissile", trAnchor);

		GameObject b = Anchor("AnchorB", panel, 0f, -320f);
		ChangeGun change = Button<ChangeGun>("ChangeButton", b);
		change.transform.localPosition = V(0f, 60f);
		// Moves the change-gun button up 60 and resizes its collider to 160x100.
		change.GetComponent<BoxCollider>().size = V(160f, 100f, 1f);
		Sprite("CoolGun", b, "frame_14_g1");
		// The cooldown fill starts empty.
		Sprite("CoolFg", b, "frame_14_1").fillAmount = 0f;
		Guide("GuideChange", b);
		Guide("GuideCoolDown", b);

		GameObject bl = Anchor("AnchorBL", panel, -480f, -320f);
		// The bottom-left background, finger and guides start inactive; the bottom-right block
		// does the same.
		Sprite("BLBG", bl, "frame_10").gameObject.SetActive(false);
		FingerLeft finger = Add<FingerLeft>(Sprite("LeftFinger", bl, "frame_11").gameObject);
		finger.leftPos = V(100f, 100f);
		finger.rightPos = V(300f, 100f);
		finger.gameObject.SetActive(false);
		Guide("GuideRight", bl);

		GameObject br = Anchor("AnchorBR", panel, 480f, -320f);
		Sprite("BRBG", br, "frame_10").gameObject.SetActive(false);
		Add<FingerRight>(Sprite("RightFinger", br, "frame_11").gameObject).gameObject.SetActive(false);
		Add<SHAnimationBreath>(Sprite("RightPoint", br, "frame_09_2").gameObject).gameObject.SetActive(false);
		Guide("GuideLeft", br);
		// Runs last so every object built under root is on the NGUI layer.
		NGUITools.SetLayer(root, LayerMask.NameToLayer("NGUI"));
		return root;
	}

	// ---- dialogs (SHUtility.Pop...): a UIPanel and the Init script on the root, buttons as children ----

	static void Dlg<T>(string name, Action<T, GameObject> bind) where T : Component
	{
		// Each dialog registers under "Prefabs/UI/" + name; a fresh root with a UIPanel is built
		// per call, and bind receives the new T together with that root.
		Engine.RegisterPrefab("Prefabs/UI/" + name, () =>
		{
			GameObject d = Go(name);
			Add<UIPanel>(d);
			bind(Add<T>(d), d);
			return d;
		});
	}

	static SHButtonClose Close(string name, GameObject parent, SHButton button)
	{
		SHButtonClose c = Button<SHButtonClose>(name, parent);
		c.button = button;
		return c;
	}

	static SHAnimationDigital Digital(string name, GameObject parent, SHDigitalType type = SHDigitalType.currency)
	{
		SHAnimationDigital a = Add<SHAnimationDigital>(Label(name, parent).gameObject);
		// label is read back from the object that Label created, so the animation drives that
		// label.
		a.label = a.GetComponent<UILabel>();
		a.type = type;
		return a;
	}

	static void Dialogs()
	{
		Dlg<MissileConfirmInit>("MissileConfirmDlg", (i, d) => { i.countLabel = Label("Count", d); i.closeButton = Close("Close", d, SHButton.Close); });
		Dlg<ReviveInit>("ReviveDlg", (i, d) =>
		{
			i.countLabel = Label("Count", d);
			GameObject ok = Button("OK", d);
			Add<ReviveButtonOK>(ok);
			// The OK button carries both ReviveButtonOK and an SHButtonClose set to Yes.
			i.okButton = Add<SHButtonClose>(ok);
			i.okButton.button = SHButton.Yes;
			i.cancelButton = Close("Cancel", d, SHButton.No);
		});
		Dlg<BalanceInit>("BalanceDlg", (i, d) =>
		{
			i.titleSprite = Sprite("Title", d);
			i.killLabel = Digital("Kills", d);
			i.timeLabel = Digital("Time", d, SHDigitalType.time);
			i.scoreLabel = Digital("Score", d);
			i.moneyLabel = Digital("Money", d);
			i.retryButton = Close("Retry", d, SHButton.Yes);
			i.quitButton = Close("Quit", d, SHButton.No);
		});
		Dlg<RetryNextInit>("RetryNextDlg", (i, d) => { i.nextButton = Close("Next", d, SHButton.Yes); i.retryButton = Close("Retry", d, SHButton.No); });
		Dlg<PauseInit>("PauseDlg", (i, d) =>
		{
			i.continueButton = Button<PauseButtonContinue>("Continue", d);
			i.restartButton = Button<PauseButtonRestart>("Restart", d);
			i.quitButton = Button<PauseButtonQuit>("Quit", d);
			// The pause sensitivity slider and its control share one object.
			GameObject slider = Go("Sensitivity", d);
			Add<UISlider>(slider);
			i.sliderControl = Add<SHSliderControl>(slider);
		});
	}
}
