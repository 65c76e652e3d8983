/*
 * Game-wide tuning constants, string keys and static lookup tables for the rest of the code; none
 * of them change at run time. Several sizes are tied to each other. Each gun series has five IDs,
 * each property count equals the length of its tips array, and the level tables match the stage
 * constants.
 */
using UnityEngine;

public class PSConstant {
		// Gun Series GID
		public const int shortGunStartID = 0;
		/// <summary>
		/// Short guns use IDs 0 to 4 and long guns use 100 to 104, that is, start ID plus 0 up to
		/// number minus 1; allRecommendedGuns uses only these IDs.
		/// </summary>
		public const int longGunStartID = 100;
		public const int shortGunNumber = 5;
		public const int longGunNumber = 5;
		/// <summary>
		/// These four counts equal the lengths of gunPropertyTips, misslePropertyTips,
		/// repairePropertyTips and armorPropertyTips, which are 3, 2, 2 and 1, so change a count
		/// and its array together.
		/// </summary>
		public const int gunPropertyCount = 3;
		public const int misslePropertyCount = 2;
		public const int repairePropertyCount = 2;
		public const int armorPropertyCount = 1;

	
		public const int screenMaxEnemies = 20;
	
		/// <summary>
		/// stageCount times levelsPerStage is 4 * 10 = 40, the number of entries in both
		/// allLevelsGID and allRecommendedGuns; keep these in step if either constant changes.
		/// </summary>
		public const int stageCount = 4;
		public const int levelsPerStage = 10;
		public const float coolMax = 100;
		public const float repairAddRatio = 0.5f;
		public const ulong reviveNeedGems = 8;
	
		public const float enemyShipY = -9.0f;
		public const float maxPerlinRange = 15;
	
		public const string prefs_shortGunID = "prefs_shortGunID";
		public const string prefs_longGunID  = "prefs_longGunID";
		public const string kGuideTools = "kGuideTools";
		public const string kGuideWeapon = "kGuideWeapon";
	
		/// <summary>
		/// Values run from 0 to 5.
		/// </summary>
		public static readonly int[] allLevelsGID = {
			0, 1, 2, 3, 4, 1, 0, 2, 3, 0, 2, 4, 0, 5, 3, 1, 0, 4, 5, 2, 4, 3, 1, 0, 2, 3, 5, 0, 4, 1, 3, 2, 4, 5, 0, 1, 4, 3, 2, 5
		};
		// Recommended Gun list.
		public static readonly RecommendedGun[] 
		   allRecommendedGuns = {
			new RecommendedGun(0, 0,0,0),
			new RecommendedGun(100, 0,0,0),
			new RecommendedGun(0, 1,1,1),
			new RecommendedGun(100, 1,1,1),
			new RecommendedGun(0, 2,2,2),
			new RecommendedGun(100, 2,2,2),
			new RecommendedGun(0, 3,3,3),
			new RecommendedGun(100, 3,3,3),
			new RecommendedGun(101, 0,0,0),
			new RecommendedGun(1, 0,0,0),
			new RecommendedGun(1, 1,1,1),
			new RecommendedGun(101, 1,1,1),
			new RecommendedGun(1, 2,2,2),
			new RecommendedGun(101, 2,2,2),
			new RecommendedGun(1, 3,3,3),
			new RecommendedGun(101, 3,3,3),
			new RecommendedGun(2, 0,0,0),
			new RecommendedGun(102, 0,0,0),	
			new RecommendedGun(2, 1,1,1),
			new RecommendedGun(102, 1,1,1),	
			new RecommendedGun(2, 2,2,2),
			new RecommendedGun(102, 2,2,2),	
			new RecommendedGun(2, 3,3,3),
			new RecommendedGun(102, 3,3,3),	
			new RecommendedGun(3, 0,0,0),
			new RecommendedGun(103, 0,0,0),	
			new RecommendedGun(103, 1,1,1),
			new RecommendedGun(3, 1,1,1),			
			new RecommendedGun(3, 2,2,2),
			new RecommendedGun(103, 2,2,2),	
			new RecommendedGun(3, 3,3,3),
			new RecommendedGun(103, 3,3,3),
			new RecommendedGun(104, 0,0,0),
			new RecommendedGun(4, 0,0,0),	
			new RecommendedGun(4, 1,1,1),
			new RecommendedGun(104, 1,1,1),	
			new RecommendedGun(4, 2,2,2),
			new RecommendedGun(104, 2,2,2),	
			new RecommendedGun(104, 3,3,3),
			new RecommendedGun(4, 3,3,3)
		};
		
		// gun name
		public static readonly string[] longGunName  = {
			"Light machine [0044DB]cannon[-]", 
			"Medium machine [0044DB]cannon[-]", 
			"General purpose machine [0044DB]cannon[-]", 
			"Heavy machine [0044DB]cannon[-]", 
			"Ultimate machine [0044DB]cannon[-]",		 
		};
		
		/// <summary>
		/// Both name arrays have five entries, matching shortGunNumber and longGunNumber. The
		/// bracketed tags are NGUI inline colour markup, where [-] ends the colour.
		/// </summary>
		public static readonly string[] shortGunName = {
		  "Light machine [0044DB]gun[-]", 
			"Medium machine [0044DB]gun[-]", 
			"General purpose machine [0044DB]gun[-]", 
			"Heavy machine [0044DB]gun[-]", 
			"Ultimate machine [0044DB]gun[-]",
		};
		
		// gun property tips
		public static readonly string[] gunPropertyTips 	      = {
			"The higher the level, the more power of your fired bullets.",
			"The higher the level, the more bullets you shoot.",
			"The higher the level, the shorter of the cooler time.",
		};
		
		// missle property tips  
		public static readonly string[] misslePropertyTips	      = {
			"Upgrade the wait time after lunch a missile. The wait time will be shorten 5s after each upgrade",
			"Upgrade the number of missile in a single shot. The number of missile will add one after each upgrade.",
		};
		
		// repaire property tips  
		public static readonly string[] repairePropertyTips	      = {
			"the number of repair tools",
			"The number of weapon you can carry will add 1 after each upgrade.",
		};
		
		// armor property tips
		public static readonly string[] armorPropertyTips 	      = {
			"The higher level you get, the less harm when defend against enemy's bullets.",
		};
}
