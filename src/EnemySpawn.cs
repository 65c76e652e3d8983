/*
 * Schedules enemy waves for the current level. setCurWaveInfo turns a wave's enemy counts into a
 * shuffled list of spawn entries, each with an absolute appear time, a position around the origin
 * and turn directions, laid out in one of five formations. Update then walks that list one entry
 * at a time, waiting the gap between consecutive appear times, respecting an on-screen enemy cap,
 * and instantiating each enemy from its parsed data. When a wave's list is used up, the next wave
 * is built once few enough tagged enemies remain.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class EnemySpawn : MonoBehaviour {

	/// <summary>
	/// Base distance from the origin at which enemies appear; every formation scales its radii from
	/// it.
	/// </summary>
	public float RadarRadius;
	
	private WaveInfo				waveInfo;
	private int						waveNO;
	private float					appearTimer;
	/// <summary>
	/// Spawn schedule for the current wave, rebuilt by setCurWaveInfo and consumed in order through
	/// waveEnemyNO.
	/// </summary>
	private List<OneEnemyAppearInfo>waveAppearInfo = new List<OneEnemyAppearInfo>();
	private int						waveEnemyNO;
	private bool					waveFinish;
	private bool					canSpawn;
	/// <summary>
	/// minY and maxY bound the spawn height band and are set in Start before the first wave is
	/// built.
	/// </summary>
	private float					minY;
	private float					maxY;


	void Start()
	{
		// The guide narrows the band to 30–60; normal play uses 15–90.
		minY = GameManager.Instance.isGuide?30.0f:15.0f;
		maxY = GameManager.Instance.isGuide?60.0f:90.0f;
		setCurWaveInfo(0);
	}

	void Update()
	{
		if( (GameManager.Instance.gameStatus == GameStatus.running) || (GameManager.Instance.guideStep == 450) || (GameManager.Instance.guideStep == 700))
		{
			// Live enemies are counted by tag each frame, and this count drives both the spawn cap
			// and the wave advance.
			GameObject [] enemys = GameObject.FindGameObjectsWithTag("Enemy");
			int enemyNumber = enemys.Length;

			if(!waveFinish)
			{
				if(appearTimer>0.0f)
				{
					appearTimer -= Time.deltaTime;
				}
				else
				{
					// Random formations spawn whenever the screen is below its cap; other
					// formations need room for the wave's whole entry count at once. canSpawn is
					// not cleared after a spawn, so once it turns true it stays true until the
					// next wave resets it.
					if(waveInfo.formation == Formation.random)
					{
						canSpawn = enemyNumber<PSConstant.screenMaxEnemies;
					}
					else if(enemyNumber + waveAppearInfo.Count<=PSConstant.screenMaxEnemies)
					{
						canSpawn = true;
					}

					if(canSpawn)
					{
						int enemyIndex= waveAppearInfo[waveEnemyNO].enemyIndex;
						
						EnemyData ed;
						PSJsonParser.parseEnemy("enemy_"+enemyIndex, out ed);
						
						GameObject enemy = Instantiate(Resources.Load("Prefabs/Enemy"+ed.enemyGID), Vector3.zero, Quaternion.identity) as GameObject;
						enemy.transform.localPosition = waveAppearInfo[waveEnemyNO].appearPos;
						if(ed.pathType == PathType.I)
						{
							enemy.transform.localPosition = new Vector3(enemy.transform.localPosition.x, PSConstant.enemyShipY, enemy.transform.localPosition.z);
						}
						
						enemy.transform.localScale = Vector3.one;
						enemy.transform.localRotation = Quaternion.identity;
						enemy.GetComponent<Enemy>().ed = ed;
						enemy.GetComponent<Enemy>().enemyID=enemyIndex;
						enemy.GetComponent<Enemy>().initAngle = waveAppearInfo[waveEnemyNO].appearAngle;
						enemy.GetComponent<Enemy>().spawnRadius = waveAppearInfo[waveEnemyNO].appearRadius;
						enemy.GetComponent<Enemy>().dirCut = waveAppearInfo[waveEnemyNO].dirCut;
						enemy.GetComponent<Enemy>().dirLeave = waveAppearInfo[waveEnemyNO].dirLeave;
						enemy.GetComponent<Enemy>().dirReturn = waveAppearInfo[waveEnemyNO].dirReturn;
						
						if(waveEnemyNO>=(waveAppearInfo.Count-1))
						{
							waveFinish = true;
						}
						else
						{
							// Appear times are absolute within the wave, so the wait for the next
							// enemy is the difference of consecutive times; times 2.0 and 3.5 give
							// a 1.5 second wait.
							appearTimer = waveAppearInfo[waveEnemyNO+1].appearTime-waveAppearInfo[waveEnemyNO].appearTime;
							waveEnemyNO++;
						}
					}
				}
			}
			else
			{
				// Advances only when on-screen enemies have dropped to the level's minimum and a
				// later wave exists; after the last wave the spawner stays idle.
				if( (enemyNumber<=GameManager.Instance.levelInfo.minEnemyNumber) && (waveNO <= GameManager.Instance.levelInfo.waveInfos.Count-2))
				{
					setCurWaveInfo(waveNO+1);
				}
			}
		}
	}
	
	float randomY()
	{
		return Random.Range(minY, maxY);
	}
	
	void setCurWaveInfo(int waveNumber)
	{
		waveNO = waveNumber;
		waveAppearInfo.Clear();
		waveEnemyNO = 0;
		waveFinish = false;
		canSpawn = false;

		EnemyAppearInfo eappinfo;
		
		waveInfo= GameManager.Instance.levelInfo.waveInfos[waveNO];
		
		// Inserting each copy at a random index yields a shuffled list, so counts {A×2, B×1} can
		// come out as B, A, A.
		List<int> totalEnemy = new List<int>();
		for(int i=0; i<waveInfo.enemyAppearInfos.Count; i++)
		{
			eappinfo = waveInfo.enemyAppearInfos[i];
			for(int j=0; j<eappinfo.enemyNumber; j++)
			{
				totalEnemy.Insert(Random.Range(0, totalEnemy.Count+1), eappinfo.enemyIndex);
			}
		}
		
		int waveSegment = waveInfo.segments;
		
		// These values are drawn once per wave so all entries of a formation share them; the
		// random formation overrides the turn directions per enemy.
		float		baseAngle			= Random.value*2.0f*Mathf.PI;
		float		dirCut				= (Random.value>0.5f)	? 1.0f	: -1.0f;
		float		dirLeave			= (Random.value>0.5f)	? 1.0f	: -1.0f;
		float		dirReturn			= (Random.value>0.5f)	? 1.0f	: -1.0f;
		// lowStartY lies in the bottom tenth of the height band and highStartY in the top tenth, so a
		// column climbing from lowStartY or descending from highStartY stays mostly inside the band.
		float		lowStartY			= Random.Range(minY, minY+(maxY-minY)*0.1f);
		float		highStartY			= Random.Range(minY+(maxY-minY)*0.9f, maxY);
		float		Range_dy			= Random.Range(15.0f, 18.0f);
		bool		climbs				= Random.value>0.5f;
		float		randY				= randomY();
		float		Range_r				= RadarRadius*Random.Range(0.9f, 1.0f);
		float		Range_da			= Random.Range(18.0f, 24.0f)*Mathf.Deg2Rad;
		float		dirPos				= (Random.value>0.5f)	? 1.0f	: -1.0f;
		// Radius step for the line formation, spreading 20% of RadarRadius over the wave; 5
		// enemies give radii R, 0.95R, 0.9R, 0.85R, 0.8R.
		float		dya					= (totalEnemy.Count>1)?(RadarRadius*0.2f/(totalEnemy.Count-1)):0.0f;
		float		Range_ga			= Random.Range(40.0f, 75.0f)*Mathf.Deg2Rad;
		float		_l					= RadarRadius*0.75f;
		int 		top					= Mathf.FloorToInt(totalEnemy.Count/2.0f);
		for(int i=0; i<totalEnemy.Count; i++)
		{
			OneEnemyAppearInfo		oneEnemyInfo= new OneEnemyAppearInfo();
			oneEnemyInfo.enemyIndex		=totalEnemy[i];
			
			oneEnemyInfo.dirCut			=dirCut;
			oneEnemyInfo.dirLeave		=dirLeave;
			oneEnemyInfo.dirReturn		=dirReturn;
			
			if(waveInfo.formation == Formation.random)
			{
				if(waveInfo.segments<=0)
				{
					// Guards the division below, and the countdown restarts from the guarded count.
					waveInfo.segments=1;
					waveSegment=waveInfo.segments;
				}
				// waveSegment counts down from segments to 1 and wraps, so successive entries fall
				// into successive time slices from the end; with segments 3 and duration 30, the
				// first three land in [20,30], [10,20] and [0,10], and the fourth in [20,30]
				// again.
				oneEnemyInfo.appearTime		=waveInfo.durationTime*(Random.Range((float)waveSegment-1, (float)waveSegment))/waveInfo.segments;
				oneEnemyInfo.appearAngle	=Random.value*2.0f*Mathf.PI;
				if(GameManager.Instance.isGuide && waveNO==0)
				{
					oneEnemyInfo.appearAngle	= Random.Range(1.41371673f, 1.72787613f);
				}
				oneEnemyInfo.appearRadius	=RadarRadius;
				oneEnemyInfo.appearPos		=new Vector3(oneEnemyInfo.appearRadius*Mathf.Cos(oneEnemyInfo.appearAngle), randomY(), oneEnemyInfo.appearRadius*Mathf.Sin(oneEnemyInfo.appearAngle));
				oneEnemyInfo.dirCut			=Random.value>0.5?1:-1;
				oneEnemyInfo.dirLeave		=Random.value>0.5?1:-1;
				oneEnemyInfo.dirReturn		=Random.value>0.5?1:-1;
				
				waveSegment--;
				if(waveSegment==0)
				{
					waveSegment=waveInfo.segments;
				}
			}
			else if(waveInfo.formation == Formation.arc)
			{
				// Arc: entries are evenly timed and step 18–24° apart in direction dirPos at a
				// shared radius and height.
				oneEnemyInfo.appearTime		=waveInfo.durationTime*(i+1)/totalEnemy.Count;
				oneEnemyInfo.appearAngle	=baseAngle + Range_da*i*dirPos;
				oneEnemyInfo.appearRadius	=Range_r;
				oneEnemyInfo.appearPos		=new Vector3(oneEnemyInfo.appearRadius*Mathf.Cos(oneEnemyInfo.appearAngle), randY, oneEnemyInfo.appearRadius*Mathf.Sin(oneEnemyInfo.appearAngle));
			}
			else if(waveInfo.formation == Formation.line)
			{
				oneEnemyInfo.appearTime		=waveInfo.durationTime*(i+1)/totalEnemy.Count;
				oneEnemyInfo.appearAngle	=baseAngle;
				oneEnemyInfo.appearRadius	=RadarRadius-dya*i;
				// Heights step 15–18 units up from near the band's bottom or down from near its
				// top, clamped to the band.
				float dy					=climbs?(lowStartY+Range_dy*i):(highStartY-Range_dy*i);
				dy							= Mathf.Clamp(dy, minY, maxY);
				oneEnemyInfo.appearPos		=new Vector3(oneEnemyInfo.appearRadius*Mathf.Cos(oneEnemyInfo.appearAngle), dy, oneEnemyInfo.appearRadius*Mathf.Sin(oneEnemyInfo.appearAngle));
			}
			else if(waveInfo.formation == Formation.diagonal)
			{
				oneEnemyInfo.appearTime		=waveInfo.durationTime*(i+1)/totalEnemy.Count;
				
				// Diagonal: entries lie on one straight segment running inward from the circle. r
				// runs from y = R·√3/2 down to x = R/2, so the first enemy sits at angle offset 0
				// and radius R, and the last at offset 15° and radius R·√2/2.
				float x						=RadarRadius*0.5f;
				float y						=Mathf.Sqrt(RadarRadius*RadarRadius-x*x);
				
				float delta					=((45.0f)*Mathf.Deg2Rad);
				float a						=Mathf.Acos(x/RadarRadius);
				float bb					=(y-x*Mathf.Tan(delta));
				float da					=(totalEnemy.Count>1)?(bb/(totalEnemy.Count-1)):0.0f;
				float r						=(y-da*i);
				float eta					=Mathf.Atan(r/x);
				
				oneEnemyInfo.appearAngle	=a-eta+baseAngle;
				oneEnemyInfo.appearRadius	=Mathf.Sqrt(r*r+x*x);
				
				float dy					=climbs?(lowStartY+Range_dy*i):(highStartY-Range_dy*i);
				dy							= Mathf.Clamp(dy, minY, maxY);
				oneEnemyInfo.appearPos		=new Vector3(oneEnemyInfo.appearRadius*Mathf.Cos(oneEnemyInfo.appearAngle), dy, oneEnemyInfo.appearRadius*Mathf.Sin(oneEnemyInfo.appearAngle));
			}
			else if(waveInfo.formation == Formation.v)
			{
				// V: ranks ii alternate sides, giving 1, -1, 2, -2 for four enemies and 0, 1, -1,
				// 2, -2 for five, so each rank appears as a pair at time duration·|ii|/top, tip
				// first.
				int da_i					= (totalEnemy.Count%2==0)?(i+1):i;
				int ii						= (da_i+1)/2*(int)Mathf.Pow(-1.0f, da_i+1);
				
				oneEnemyInfo.appearTime		=waveInfo.durationTime*Mathf.Abs(ii)/top;

				float d						= (top==0)?0.0f:(((RadarRadius-_l)/top)*Mathf.Abs(ii));
				
				// Solves s² + 2·_l·cos(ga)·s + _l² − R² = 0 for the arm length s at which an arm
				// leaving the tip at _l with angle ga reaches radius R; d then becomes that
				// length's share along the axis for rank |ii|, so the outermost rank lands on the
				// circle.
				float a						= 1.0f;
				float b						= 2.0f*_l*Mathf.Cos(Range_ga);
				float c						= _l*_l-RadarRadius*RadarRadius;
				float delta					= b*b-4.0f*a*c;
				if(delta>=0.0f)
				{
					float newd				= (-b + Mathf.Sqrt(delta))/(2.0f*a);
					if(newd>0.0f)
					{
						d					= (top==0)?0.0f:(newd*Mathf.Cos(Range_ga)/top*Mathf.Abs(ii));
					}
				}
				
				// edge is the rank's sideways offset, signed by side; the angle and radius below
				// convert the point (_l + d, edge) to polar form around baseAngle.
				float edge					=d*Mathf.Tan(Range_ga)*Mathf.Sign(ii);
				float eta					=Mathf.Atan(edge/(_l+d));
				
				oneEnemyInfo.appearAngle	=baseAngle+eta;
				oneEnemyInfo.appearRadius	=Mathf.Sqrt((_l+d)*(_l+d)+edge*edge);
				
				// Height depends on |ii|, so both arms of a rank share it.
				float dy					=climbs?(lowStartY+Range_dy*Mathf.Abs(ii)):(highStartY-Range_dy*Mathf.Abs(ii));
				dy							= Mathf.Clamp(dy, minY, maxY);
				oneEnemyInfo.appearPos		=new Vector3(oneEnemyInfo.appearRadius*Mathf.Cos(oneEnemyInfo.appearAngle), dy, oneEnemyInfo.appearRadius*Mathf.Sin(oneEnemyInfo.appearAngle));
			}
			
			waveAppearInfo.Add(oneEnemyInfo);
		}
		
		if(waveInfo.formation == Formation.random)
		{
			// After sorting, the last entry is pinned to the full wave duration.
			waveAppearInfo.Sort();
			
			waveAppearInfo[waveAppearInfo.Count-1].appearTime = waveInfo.durationTime;
		}
		
		// The first enemy waits its own absolute appear time from the wave start.
		appearTimer = waveAppearInfo[0].appearTime;
	}
}
