// Host standing in for the engine's scenes/player: the lobby scenes (LoadLobby, Stage) and the lobby dialog prefabs.
using UnityEngine;
using static Scene;

/// <summary>
/// Builds the lobby half of the game in code: the LoadLobby and Stage scenes and the dialog prefabs
/// the lobby scripts open, each registered with Engine under a scene name or a "Prefabs/UI/..."
/// path. Scene builders create their objects directly, while prefab builders return one root
/// GameObject. Small helpers (Dialog, ImageButton, Tip, GuidePopups, Breath) combine Scene's
/// Go/Add/Label/Button/Sprite calls, and each script's fields are pointed at the children created
/// beside it. The weapon and tools dialogs each have one builder whose bool flag swaps in tutorial
/// scripts and adds popups. Register must run before any of these names is requested.
/// </summary>
static class Lobby
{
	public static void Register()
	{
		Engine.RegisterScene("LoadLobby", BuildLoadLobby);
		Engine.RegisterScene("Stage", BuildStage);
		Engine.RegisterPrefab("Prefabs/UI/MessageBox", MessageBox);
		Engine.RegisterPrefab("Prefabs/UI/LoadingBox", LoadingBox);
		Engine.RegisterPrefab("Prefabs/UI/SelectLevelDlg", SelectLevelDlg);
		// The lambdas fix the flag, so the plain and "Guide" paths share one builder and differ
		// only in the scripts and popups it adds.
		Engine.RegisterPrefab("Prefabs/UI/WeaponDlg", () => WeaponDlg(false));
		Engine.RegisterPrefab("Prefabs/UI/WeaponDlgGuide", () => WeaponDlg(true));
		Engine.RegisterPrefab("Prefabs/UI/ToolsDlg", () => ToolsDlg(false));
		Engine.RegisterPrefab("Prefabs/UI/ToolsDlgGuide", () => ToolsDlg(true));
		Engine.RegisterPrefab("Prefabs/UI/ShopDlg", ShopDlg);
		// Both paths use the same builder, so either one yields a root named "ShopDlg".
		Engine.RegisterPrefab("Prefabs/UI/Shop", ShopDlg);
		Engine.RegisterPrefab("Prefabs/UI/ShopBar", ShopBar);
		Engine.RegisterPrefab("Prefabs/UI/SettingDlg", SettingDlg);
		Engine.RegisterPrefab("Prefabs/UI/MissleMessageDlg", MissleMessageDlg);
		Engine.RegisterPrefab("Prefabs/UI/MissileCell", MissileCell);
	}

	// ---- scenes ----

	static void BuildLoadLobby()
	{
		// The only visible content of this scene is a "Loading..." label under the object UIRoot
		// returns.
		Label("Loading", UIRoot(), "Loading...");
		GameObject go = Go("LoadLobby");
		// LoadLobby and SHMonoBehaviour sit on the same object, so they share its lifetime.
		Add<LoadLobby>(go);
		Add<SHMonoBehaviour>(go);
	}

	static void BuildStage()
	{
		// The panel is parented to the object UIRoot returns, so the stage buttons and data labels
		// end up under the NGUI root that is re-layered at the end.
		GameObject anchor = UIRoot(), panel = Go("Panel", anchor);
		Add<UIPanel>(panel);
		// This assumes the object UIRoot returns is two levels below the UI root; with fewer
		// ancestors, the parent chain hits null and this line throws.
		GameObject root = anchor.transform.parent.parent.gameObject;
		UIInit ui = Add<UIInit>(root);
		// UIInit is given the six atlases (Lobby, UILocal, Share, Shop, Social, Weapon), each
		// loaded through Art by name.
		ui.lobbyRef = Art<UIAtlas>("Lobby"); ui.UILocalRef = Art<UIAtlas>("UILocal"); ui.shareRef = Art<UIAtlas>("Share");
		ui.shopRef = Art<UIAtlas>("Shop"); ui.socialRef = Art<UIAtlas>("Social"); ui.weaponRef = Art<UIAtlas>("Weapon");
		// Creates four stage buttons with one-based names and zero-based indexes: i = 2 gives
		// "Stage3" with stageIndex 2, and each button gets a lock sprite as a child.
		for (int i = 0; i < 4; i++)
		{
			ButtonStage b = Button<ButtonStage>("Stage" + (i + 1), panel);
			b.stageIndex = i;
			b.lockSprite = Sprite("Lock", b.gameObject, "icon_lock");
		}
		// Each data label gets an SHLabelDataSource whose id selects what it shows: coins and
		// golds use SHConstant keys, missiles use the data source's own constant.
		DataLabel("Coins", panel, SHConstant.kCoins);
		DataLabel("Golds", panel, SHConstant.kGolds);
		DataLabel("Missiles", panel, SHLabelDataSource.kMissiles);
		Button<ButtonCoinsPlus>("ButtonCoinsPlus", panel);
		Button<ButtonGoldsPlus>("ButtonGoldsPlus", panel);
		Button<ButtonSetting>("ButtonSetting", panel);
		Button<ButtonFacebook>("ButtonFacebook", panel);
		Button<ButtonAskFriend>("ButtonAskFriend", panel);
		Button<ButtonGetFree>("ButtonGetFree", panel);

		GameObject init = Go("LobbyInit");
		Add<LobbyInit>(init);
		Add<SHCheckVersion>(init);
		Add<AndroidBackQuit>(init);
		Add<SHMonoBehaviour>(init);
		// A null parent puts the music object outside the UI tree, so the layer change below does
		// not reach it.
		SHPlayMusic music = Add<SHPlayMusic>("Music", null);
		music.audioSource = Add<AudioSource>(music.gameObject);
		music.audioSource.clip = Clip("LobbyMusic");
		// Looping is set here on the clip's source; SHPlayMusic receives only the reference.
		music.audioSource.loop = true;
		DeviceReceivers();
		// Runs last so every object already created under root, including the stage panel and its
		// buttons, is moved to the NGUI layer.
		NGUITools.SetLayer(root, LayerMask.NameToLayer("NGUI"));
	}

	static void DataLabel(string name, GameObject parent, string id)
	{
		// Builds the label, attaches a data source to the label's own object and sets the id in
		// one chain.
		Add<SHLabelDataSource>(Label(name, parent).gameObject).datasourceID = id;
	}

	// ---- dialog prefabs ----

	// A dialog root with its UIPanel, and a "Close" button (SHButtonClose Close) unless close is false.
	static GameObject Dialog(string name, bool close = true)
	{
		GameObject go = Go(name);
		Add<UIPanel>(go);
		// The close button is named "Close"; MissleMessageDlg later finds it by that name, so it
		// exists only when close is true.
		if (close) Button<SHButtonClose>("Close", go).button = SHButton.Close;
		return go;
	}

	// A clickable image button: BoxCollider, UISprite, UIImageButton (target = its sprite) and the script T.
	static T ImageButton<T>(string name, GameObject parent) where T : Component
	{
		GameObject go = Button(name, parent);
		// UIImageButton's target is the sprite on the same object, so the button's look and its
		// click area are one object.
		Add<UIImageButton>(go).target = Add<UISprite>(go);
		return Add<T>(go);
	}

	static GameObject MessageBox()
	{
		// Passing false skips Dialog's close button because the message box creates its own
		// "Close" button and keeps a reference to it.
		GameObject go = Dialog("MessageBox", false);
		SHMessageBox box = Add<SHMessageBox>(go);
		box.titleLabel = Label("Title", go);
		box.messageLabel = Label("Message", go);
		box.yesButton = Button<SHButtonClose>("Yes", go);
		// Each answer button holds its own "Label" child, so the Yes and No texts can be set
		// separately.
		box.yesLabel = Label("Label", box.yesButton.gameObject);
		box.noButton = Button<SHButtonClose>("No", go);
		box.noLabel = Label("Label", box.noButton.gameObject);
		box.closeButton = Button<SHButtonClose>("Close", go);
		return go;
	}

	static GameObject LoadingBox()
	{
		// Like MessageBox, this turns off the default close button; the cancel button here is the
		// only SHButtonClose.
		GameObject go = Dialog("LoadingBox", false);
		SHLoadingBox box = Add<SHLoadingBox>(go);
		box.titleLabel = Label("Title", go);
		box.messageLabel = Label("Message", go);
		box.cancelButton = Button<SHButtonClose>("Cancel", go);
		return go;
	}

	static GameObject SelectLevelDlg()
	{
		GameObject go = Dialog("SelectLevelDlg");
		// Ten level buttons, Level0 to Level9; index equals the name's suffix, and each has a lock
		// sprite and a level label as children.
		for (int i = 0; i < 10; i++)
		{
			ButtonLevel b = Button<ButtonLevel>("Level" + i, go);
			b.index = i;
			b.lockSprite = Sprite("Lock", b.gameObject, "icon_lock");
			b.levelLabel = Label("Label", b.gameObject);
		}
		return go;
	}

	// An inactive tip popup (PopUpViewInit + PopUpDismiss) with its arrow and text.
	static PopUpViewInit Tip(GameObject parent)
	{
		// The false argument creates the tip inactive, as the comment above says, so it stays
		// hidden until a question button uses it.
		PopUpViewInit tip = Add<PopUpViewInit>("Tip", parent, false);
		Add<PopUpDismiss>(tip.gameObject);
		tip.arrow = Sprite("Arrow", tip.gameObject, "frame_09_1").transform;
		tip.contentLabel = Label("Label", tip.gameObject);
		// Holds three entries, the same count as the weapon dialog's Question0..Question2 buttons
		// that share this tip.
		tip.indexsX = new float[] { -200f, 0f, 200f };
		return tip;
	}

	// Tutorial popups: inactive objects with the step's hint as text.
	static GameObject[] GuidePopups(GameObject parent, params string[] steps)
	{
		GameObject[] popUps = new GameObject[steps.Length];
		// Popup i is labelled with steps[i], so the order of the steps array is the order of the
		// returned array that guide scripts index.
		for (int i = 0; i < steps.Length; i++) popUps[i] = Label("Guide" + steps[i], parent, steps[i]).gameObject;
		// The labels are deactivated only after all of them are built.
		foreach (GameObject p in popUps) p.SetActive(false);
		return popUps;
	}

	/// <summary>
	/// The breathing animation goes on the component's own GameObject, and the new component is
	/// returned so callers can keep it.
	/// </summary>
	static SHAnimationBreath Breath(Component c) { return Add<SHAnimationBreath>(c.gameObject); }

	static GameObject WeaponDlg(bool guide)
	{
		GameObject go = Dialog(guide ? "WeaponDlgGuide" : "WeaponDlg");
		PopUpViewInit tip = Tip(go);
		// All three question buttons point to the single tip built above, each passing its own
		// index.
		for (int i = 0; i < 3; i++)
		{
			WeaponButtonQuestion q = Button<WeaponButtonQuestion>("Question" + i, go);
			q.index = i;
			q.initScript = tip;
		}
		// Short is built before Long; each strip has a "Pages" container that holds five gun
		// slots.
		foreach (bool isLong in new[] { false, true })
		{
			SHArrowControl strip = Add<SHArrowControl>(isLong ? "Long" : "Short", go);
			strip.pageWidth = 400f;
			strip.pageContainer = Go("Pages", strip.gameObject).transform;
			// Short slots get ids 0..4 and long slots 100..104; for example, long with n = 3 gives
			// id 103.
			for (int n = 0; n < 5; n++) GunSlot(strip, (isLong ? 100 : 0) + n, guide);
		}
		if (guide)
		{
			GuideWeaponeSequences seq = Add<GuideWeaponeSequences>(go);
			seq.popUps = GuidePopups(go, "Recommented", "BuyShortGun", "BuyLongGun", "UpgradeCD", "GoNext");
			// Only the first popup, "Recommented", gets the dismiss script.
			Add<GuideWeaponeRecommentedDismiss>(seq.popUps[0]);
			// The guide "Next" button also breathes.
			Breath(Button<GuideWeaponNext>("Next", go));
		}
		else Button<WeaponButtonNext>("Next", go);
		return go;
	}

	static void GunSlot(SHArrowControl strip, int id, bool guide)
	{
		WeaponInit w = Add<WeaponInit>("Gun" + id, strip.pageContainer.gameObject);
		GameObject g = w.gameObject;
		// Taking id % 100 restarts long guns at x = 0, so id 103 and id 3 both sit at x = 600 in
		// their own strip.
		w.transform.localPosition = new Vector3(200f * (id % 100), 0f, 0f);
		w.weaponID = id;
		w.arrowController = strip;
		w.spriteAD = Sprite("AD", g, "icon_ad");
		w.levelIcon = Sprite("Level", g);
		w.weaponIcon = Sprite("Icon", g, "weapon_" + id);
		w.equippedIcon = Sprite("Equipped", g, "icon_equipped");
		w.currencyIcon = Sprite("Currency", g);
		w.equipBlinkSprite = Sprite("Blink", g, "frame_blink");
		w.weaponCostLabel = Label("Cost", g);
		w.weaponNameLabel = Label("Name", g);
		if (guide)
		{
			GuideWeaponBuy buy = ImageButton<GuideWeaponBuy>("Equip", g);
			buy.initScript = w;
			buy.breath = Breath(buy);
			// An id of 100 or more marks a long gun, so the buy step is chosen from the same
			// threshold used in WeaponDlg.
			buy.step = id >= 100 ? WeaponeSequences.BuyLongGun : WeaponeSequences.BuyShortGun;
			// Either branch stores the UIImageButton that ImageButton created, so WeaponInit
			// always gets the same component type.
			w.equipButton = buy.GetComponent<UIImageButton>();
		}
		else w.equipButton = ImageButton<WeaponButtonEquip>("Equip", g).GetComponent<UIImageButton>();
		string[] rows = { "Force", "Speed", "Cooling" };
		for (int r = 0; r < 3; r++)
		{
			WeaponPropertyInit p = Add<WeaponPropertyInit>(rows[r], g);
			// Row r gets the PropertyType whose numeric value is r (0 for "Force", 1 for "Speed",
			// 2 for "Cooling").
			p.type = (PropertyType)r;
			p.weaponScript = w;
			p.propertyCostLabel = Label("Cost", p.gameObject);
			p.propertyNameLabel = Label("Name", p.gameObject, rows[r]);
			p.levelProgressbar = Add<UISlider>("Bar", p.gameObject);
			p.highlightProgress = Add<UISlider>("Highlight", p.gameObject);
			p.currencyIcon = Sprite("Currency", p.gameObject);
			Component up;
			// In the guide, only the third row ("Cooling") gets the tutorial upgrade button, which
			// breathes; every other row gets the plain upgrade script.
			if (guide && r == 2)
			{
				GuideWeaponUpgrade gu = ImageButton<GuideWeaponUpgrade>("Upgrade", p.gameObject);
				gu.propertyScript = p;
				gu.breath = Breath(gu);
				up = gu;
			}
			else up = ImageButton<WeaponButtonUpgrade>("Upgrade", p.gameObject);
			// up can hold either script type because only its UIImageButton is read here.
			p.upgradeButton = up.GetComponent<UIImageButton>();
		}
	}

	static GameObject ToolsDlg(bool guide)
	{
		GameObject go = Dialog(guide ? "ToolsDlgGuide" : "ToolsDlg");
		// One tip serves every question button in this dialog.
		PopUpViewInit tip = Tip(go);

		ToolArmor armor = Add<ToolArmor>("Armor", go);
		armor.costLabel = Label("Cost", armor.gameObject);
		armor.progressBar = Add<UISlider>("Bar", armor.gameObject);
		// The armor upgrade button is stored as its UIImageButton, like the gun slots' buttons.
		armor.upgradeButton = ImageButton<ToolsArmorUpgrade>("Upgrade", armor.gameObject).GetComponent<UIImageButton>();
		Question(armor, "Question", 0, ToolType.armor, tip);

		ToolMissile missile = Add<ToolMissile>("Missile", go);
		GameObject m = missile.gameObject;
		missile.costCdLabel = Label("CdCost", m);
		missile.cdProgress = Add<UISlider>("CdBar", m);
		missile.upgradeCdButton = ImageButton<ToolsMIssleCDUpgrade>("UpgradeCd", m).GetComponent<UIImageButton>();
		missile.costSlotsLabel = Label("SlotsCost", m);
		missile.slotsProgress = Add<UISlider>("SlotsBar", m);
		missile.upgradeSlotsButton = ImageButton<ToolsMIssleSlotsUpgrade>("UpgradeSlots", m).GetComponent<UIImageButton>();
		// The missile row has two question buttons; index 0 and 1 tell its cooldown and slot
		// questions apart under the same ToolType.
		Question(missile, "QuestionCd", 0, ToolType.missle, tip);
		Question(missile, "QuestionSlots", 1, ToolType.missle, tip);

		ToolRepair repair = Add<ToolRepair>("Repair", go);
		GameObject r = repair.gameObject;
		repair.quantityLabel = Label("Quantity", r);
		repair.quantityCostLabel = Label("QuantityCost", r);
		repair.costLabel = Label("Cost", r);
		repair.progressBar = Add<UISlider>("Bar", r);
		repair.upgradeButton = ImageButton<ToolsRepairUpgrade>("Upgrade", r).GetComponent<UIImageButton>();
		Question(repair, "QuestionBuy", 0, ToolType.repaire, tip);
		// Repair follows the same pattern: index 0 for buying, index 1 for slots.
		Question(repair, "QuestionSlots", 1, ToolType.repaire, tip);

		if (guide)
		{
			// In the guide, the Buy and Start buttons breathe, and the popups follow the order
			// "BuyReapire", then "StartGame".
			Breath(Button<GuideToolsRepaireBuy>("Buy", r));
			Breath(Button<GuideToolsStart>("Start", go));
			Add<GuideToolsSequences>(go).popUps = GuidePopups(go, "BuyReapire", "StartGame");
		}
		else
		{
			// Outside the guide, the same names get the plain buy and start scripts.
			Button<ToolsRepairBuy>("Buy", r);
			Button<ToolsButtonStart>("Start", go);
		}
		return go;
	}

	static void Question(Component row, string name, int index, ToolType type, PopUpViewInit tip)
	{
		ToolsButtonQuestion q = Button<ToolsButtonQuestion>(name, row.gameObject);
		q.index = index;
		q.type = type;
		q.initScript = tip;
	}

	static GameObject ShopDlg()
	{
		GameObject go = Dialog("ShopDlg");
		ShopScrollView view = Add<ShopScrollView>(go);
		UISprite background = Sprite("Background", go, "frame_shop");
		// The stretch script sits on the background sprite and uses a height-based StrechType with
		// a fixed size of (0, 120).
		view.strechFixed = Add<SHStrechFixedSize>(background.gameObject);
		view.strechFixed.type = StrechType.height;
		view.strechFixed.fixedSize = new Vector2(0f, 120f);
		view.scrollView = Add<UIPanel>("ScrollView", go);
		// Shop items go into a grid under the scroll panel, 90 units per row; ShopItemsInit on the
		// grid fills it.
		UIGrid grid = Add<UIGrid>("Items", view.scrollView.gameObject);
		grid.cellHeight = 90f;
		Add<ShopItemsInit>(grid.gameObject);
		view.itemsTrans = grid.transform;
		view.scrollBar = Add<UIScrollBar>("ScrollBar", go);
		view.scrollBar.background = Sprite("Background", view.scrollBar.gameObject);
		return go;
	}

	static GameObject ShopBar()
	{
		GameObject go = Go("ShopBar");
		ShopBarInit bar = Add<ShopBarInit>(go);
		bar.costLabel = Label("Cost", go);
		bar.valueLabel = Label("Value", go);
		bar.icon = Sprite("Icon", go);
		ShopBarBuy buy = ImageButton<ShopBarBuy>("Buy", go);
		buy.initScript = bar;
		bar.buyButton = buy.GetComponent<UIImageButton>();
		return go;
	}

	static GameObject SettingDlg()
	{
		GameObject go = Dialog("SettingDlg");
		SettingButtonMusic music = Button<SettingButtonMusic>("Music", go);
		// The music knob gets both end positions, +40 for on and -40 for off.
		music.transButton = Go("Knob", music.gameObject).transform;
		music.onPosX = 40f;
		music.offPosX = -40f;
		SettingButtonSound sound = Button<SettingButtonSound>("Sound", go);
		sound.transButton = Go("Knob", sound.gameObject).transform;
		// The sound knob is set only at +40 with offPosX -40; its onPosX is not assigned here.
		sound.transButton.localPosition = new Vector3(40f, 0f, 0f);
		sound.offPosX = -40f;
		// The sensitivity slider's control script shares the slider's object.
		Add<SHSliderControl>(Add<UISlider>("Sensitivity", go).gameObject);
		return go;
	}

	static GameObject MissleMessageDlg()
	{
		GameObject go = Dialog("MissleMessageDlg");
		FBMessage msg = Add<FBMessage>(go);
		// This relies on Dialog having created the "Close" child; it only exists because this call
		// keeps close at its default of true.
		msg.closeButton = go.transform.Find("Close").GetComponent<SHButtonClose>();
		msg.titileSprite = Sprite("Title", go);
		msg.items = Add<UIGrid>("Items", go).transform;
		FBMessageButtonAll all = Button<FBMessageButtonAll>("All", go);
		// The All and Send buttons both get the same items grid as FBMessage.
		all.Items = msg.items;
		FBMessageButtonSend send = ImageButton<FBMessageButtonSend>("Send", go);
		send.Items = msg.items;
		send.message = msg;
		send.buttonSend = send.GetComponent<UIImageButton>();
		send.buttonAll = all;
		// Send also closes the dialog, with the Yes result.
		msg.sendButton = Add<SHButtonClose>(send.gameObject);
		msg.sendButton.button = SHButton.Yes;
		return go;
	}

	static GameObject MissileCell()
	{
		// A null parent makes the cell a root object; the script that loads it is expected to
		// reparent it.
		GameObject go = Button("MissileCell", null);
		FBMessageCell cell = Add<FBMessageCell>(go);
		cell.check = Sprite("Check", go, "icon_check").gameObject;
		cell.label = Label("Label", go);
		cell.avatar = Add<UITexture>("Avatar", go);
		return go;
	}
}
