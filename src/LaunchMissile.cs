/*
 * Runs the missile-launch button. Start reads the stock, cooldown and salvo size from SHDataShare.
 * Update fills the cooldown icon and re-enables the button. OnClick spends a missile, picks
 * targets and spawns the salvo. mTimer is their shared state: OnClick sets it, Update counts it
 * down, and OnClick does nothing while it is above zero.
 */
using UnityEngine;
using System.Collections;

public class LaunchMissile : MonoBehaviour {
	
	public GameObject missilePrefab;					
	private Transform barrelsTransform;
	private UIImageButton launchButton;
	
	private float missileCD;
	private int missileSlots;
	private float mTimer = 0f;
	
	UISprite missileIcon;
	UILabel missileNumber;
	
	/// <summary>
	/// Start this instance. get components and set values
	/// </summary>
	void  Start () {
		launchButton = this.gameObject.GetComponent<UIImageButton>();	
		missileIcon = GameObject.Find("MissileIcon").GetComponent<UISprite>();
		missileNumber = GameObject.Find("MissileNumber").GetComponent<UILabel>();
		missileNumber.text = SHDataShare.Instance.rcvLogin.game.Missiles.ToString();

		if (GameManager.Instance.isGuide)
		{
			missileNumber.text = "1";
		}
		
		// Upgrade levels are used directly as indexes into the cooldown and slots tables, and each
		// entry's value is read.
		int level = (int)SHDataShare.Instance.rcvLogin.game.LevelMissileCD;
		missileCD = (float)SHDataShare.Instance.missile.cooldown[level].value;
	
		level = (int)SHDataShare.Instance.rcvLogin.game.LevelMissileSlots;
		missileSlots = (int)SHDataShare.Instance.missile.slots[level].value;
	}
	
	/// <summary>
	/// Update this instance. change the progress bar
	/// </summary>
	void  Update () {
		if (mTimer > 0f)
		{
			if (GameManager.Instance.gameStatus == GameStatus.running || GameManager.Instance.isGuide)
			{
				mTimer -= Time.deltaTime;
				// The fill grows from 0 to 1 over the cooldown; with missileCD 10 and mTimer 4 it
				// is (10 - 4) / 10 = 0.6.
				missileIcon.fillAmount = (missileCD - mTimer) / missileCD;
			}
		}
		else
		{
			launchButton.isEnabled = true;
			missileIcon.fillAmount = 1f;
		}
	}
	
	/// <summary>
	/// Called when [click]. enable missile launch
	/// </summary>
	void OnClick()	
	{
		if (mTimer > 0f)
		{
			return;
		}
		
		bool success = false;
		// A normal launch spends one stored missile and saves the game at once; in guide mode the
		// stock is never spent.
		if ( GameManager.Instance.gameStatus == GameStatus.running && SHDataShare.Instance.rcvLogin.game.Missiles >= 1 && !GameManager.Instance.isGuide )
		{
			success = true;
			SHDataShare.Instance.rcvLogin.game.Missiles --;
			SHDataShare.Instance.SaveGame();
			missileNumber.text = SHDataShare.Instance.rcvLogin.game.Missiles.ToString();
		}
		else if (GameManager.Instance.guideStep == 500 && GameManager.Instance.gameStatus != GameStatus.paused)
		{
			// A guide launch shows zero missiles left and sets the salvo to one missile for the
			// rest of this component's life.
			success = true;
			missileNumber.text = "0";
			missileSlots = 1;
			GameManager.Instance.guideLaunched = true;
		}
		
		if (success)
		{
			mTimer = missileCD;
			launchButton.isEnabled = false;
			
			GameObject[] enemies;
			enemies = GameObject.FindGameObjectsWithTag("Enemy");
			ArrayList targets = new ArrayList();
			ArrayList visibleTargets = new ArrayList();
			ArrayList otherTargets = new ArrayList();
			
			foreach(GameObject go in enemies)
			{
				// An enemy counts as on screen when its own renderer or its child "Body" renderer
				// is visible; every other enemy goes to the fallback list.
				if (go.renderer!=null && go.renderer.isVisible)
					visibleTargets.Add(go);
				else
				if (go.transform.Find("Body")!=null
						&& go.transform.Find("Body").renderer.isVisible)
					visibleTargets.Add(go);					
				else
					otherTargets.Add(go);
			}
			DistanceComparer comparer = new DistanceComparer();
			Transform launchPoint = GameObject.Find(GameManager.Instance.playerCS.isCurLong?"LongMissile":"ShortMissile").transform;
			comparer.playerPos = launchPoint.position;
			// Both lists are sorted with DistanceComparer from the launch point, and the visible
			// list is then queued ahead of the other.
			visibleTargets.Sort(comparer);
			otherTargets.Sort(comparer);
			for (var i = 0; i < visibleTargets.Count; i++)
			{
				targets.Add(visibleTargets[i]);
			}
			for (var i = 0; i < otherTargets.Count; i++)
			{
				targets.Add(otherTargets[i]);				
			}

			for (int i=0; i<missileSlots; i++)
			{
				var newMissile = Instantiate(missilePrefab, launchPoint.position, launchPoint.rotation) as GameObject;
				// Missiles past the number of targets get no target; with three slots and one
				// enemy, missile 0 locks on and missiles 1 and 2 do not.
				if (i<targets.Count)	// Locked target
				{
					GameObject target = (GameObject) targets[i];
					newMissile.GetComponent<PlayerMissile>().target = target;
					// Damage scales with the level's bloodFactor; a factor of 1.5 gives 30.
					newMissile.GetComponent<PlayerMissile>().m_power = 20.0f*GameManager.Instance.levelInfo.bloodFactor;
				}
			}
			NGUITools.PlaySound(GameManager.Instance.missileSound);
		}
	}
}
