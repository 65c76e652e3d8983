/*
 * Plain data holders for enemies, waves, levels, guns, upgrades and shop items, with LitJson
 * loaders and a writer. The public parse methods find JSON text under Resources "DataFiles/" or,
 * for guns, in a saved copy under persistentDataPath. They pass the parsed tree to private
 * overloads that copy each field into a new object. Nested data is built bottom-up: parseLevel
 * calls parseWave for each wave, and parseWave calls parseEnemyAppear for each entry. The gun,
 * armor, missile and repair loaders call parseValuePrice for each upgrade step. The file writeGun
 * saves is the one parseGun prefers on the next load.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class OneEnemyAppearInfo : IComparable<OneEnemyAppearInfo>{
	public int enemyIndex;
	public float appearTime;
	public float appearAngle;
	public float appearRadius;
	public Vector3 appearPos;
	public float dirCut;
	public float dirLeave;
	public float dirReturn;
	
	/// <summary>
	/// Sorts by appearTime ascending, so a sorted list begins with the earliest appearTime; ties
	/// return 0, and List.Sort does not keep the input order of ties.
	/// </summary>
	public int CompareTo(OneEnemyAppearInfo other)
	{
		if (this.appearTime > other.appearTime)
		{
			return 1;
		}
		else if (this.appearTime < other.appearTime)
		{
			return -1;
		}
		
		return 0;
	}
}

public class EnemyAppearInfo {
	public int enemyIndex;
	public int enemyNumber;
}

public class WaveInfo{
 	public float durationTime;
	public int segments;
 	public Formation formation;
	public List<EnemyAppearInfo> enemyAppearInfos;
}

public class TargetInfo{
	public int targetGID;
	public int targetNumber;
}

public class RecommendedGun
{
	public int gunID;
	public int attackLevel;
	public int shootCDLevel;
	public int coolSpeedLevel;
	public RecommendedGun(){}
	public RecommendedGun(int gunID, int attackLevel, int shootCDLevel, int coolSpeedLevel)
	{
		this.gunID = gunID;
		this.attackLevel = attackLevel;
		this.shootCDLevel = shootCDLevel;
		this.coolSpeedLevel = coolSpeedLevel;	
	}
}

public class LevelInfo{	
	public LevelType levelType;
	public float perlinSpeed;
	public float perlinRange;
	public float bloodFactor;
	public int minEnemyNumber;
	public float missionTime;
	public int needKillTotal;
	public TargetInfo needKillTarget;
	public List<WaveInfo> waveInfos;
}

public class ValuePrice{
	public double value;
	public double price;
}
public class GunInfo
{
	public int gunID;
	public GunType gunType;

	public double moneyPrice;
	public double goldPrice;
	
	public double Price
	{
		get
		{
			// A positive moneyPrice wins; with moneyPrice 0 and goldPrice 500, Price is 500 and
			// PriceType is Gold, and a zero or negative moneyPrice always falls through to gold.
			return moneyPrice>0? moneyPrice : goldPrice;
		}
	}
	
	public PSPriceType PriceType
	{
		get
		{
			return moneyPrice>0? PSPriceType.Money : PSPriceType.Gold;
		}
	}
	
	public List<ValuePrice> attack;
	public int attackLevel;
	
	public List<ValuePrice> shootCD;
	public int shootCDLevel;
	
	public List<ValuePrice> coolSpeed;
	public int coolSpeedLevel;
	
	public double bulletHot;
}


public class ArmorInfo
{
	public List<ValuePrice> levels;
}

/// <summary>
/// LaunchMissile indexes slots and cooldown by the player's upgrade level and reads .value, so
/// level 2 reads the third entry.
/// </summary>
public class MissileInfo
{
	public List<ValuePrice> slots;
	public List<ValuePrice> cooldown;
}

public class RepairInfo
{
	public int price;
	public List<ValuePrice> slots;
}

public class ShopItem
{
	public float cost;
	public ulong value;
	public ulong valueFree;
	public string iapKey;
	public CurrencyType type;
}

public class PSJsonWriter
{
	public static void writeGun(GunInfo gun)
	{
		
		string jsonstring = LitJson.JsonMapper.ToJson(gun);
		// Writes to persistentDataPath/gun_<gunID>.txt and overwrites any earlier copy; gun 3 goes
		// to gun_3.txt, which parseGun("gun_3") then reads ahead of the bundled resource.
		System.IO.File.WriteAllText(Application.persistentDataPath+"/gun_"+gun.gunID+".txt",jsonstring);
	}
}

public class PSJsonParser
{
	public static void parseEnemy(string filename, out EnemyData result)
	{
		result = null;
		
		// Resources.Load takes a path without a file extension; if the asset is missing, result
		// stays null.
		TextAsset jsonAsset = Resources.Load("DataFiles/"+filename) as TextAsset;
		if (jsonAsset != null)
		{
			LitJson.JsonData jsonValue = LitJson.JsonMapper.ToObject(jsonAsset.text);
			parseEnemy(jsonValue, out result);
		}
	}
	
	public static void parseLevel(string filename, out LevelInfo result)
	{
		result = null;
		
		TextAsset jsonAsset = Resources.Load("DataFiles/"+filename) as TextAsset;
		if (jsonAsset != null)
		{
			LitJson.JsonData jsonValue = LitJson.JsonMapper.ToObject(jsonAsset.text);
			parseLevel(jsonValue, out result);
		}
	}	
	
	public static void parseGun(string filename, out GunInfo result)
	{
		result = null;
		
		// A saved copy in persistentDataPath comes first; the bundled DataFiles resource is used
		// only when that copy is absent, and if neither exists, result stays null.
		string fullPath = Application.persistentDataPath+"/"+filename+".txt";
		if (System.IO.File.Exists(fullPath))
		{
			string jsonString = System.IO.File.ReadAllText(fullPath);
			LitJson.JsonData jsonValue = LitJson.JsonMapper.ToObject(jsonString);
			parseGun(jsonValue, out result);
		}
		else
		{
			TextAsset jsonAsset = Resources.Load("DataFiles/"+filename) as TextAsset;
			if (jsonAsset != null)
			{
				LitJson.JsonData jsonValue = LitJson.JsonMapper.ToObject(jsonAsset.text);
				parseGun(jsonValue, out result);
			}
		}
	}	
	
	/// <summary>
	/// enemy data from json data
	/// </summary>
	private static void parseEnemy(LitJson.JsonData jd, out EnemyData result)
	{
		result = null;
		
		// Null or untyped JSON is logged and gives a null result without throwing, but a missing
		// key further down still throws from the LitJson indexer.
		if (jd == null || jd.GetJsonType()==LitJson.JsonType.None)
		{
			Debug.Log(">>> ERROR: Json data is null [parseEnemy]");
			return;
		}
		
		result = new EnemyData();
		result.enemyGID 		= (int) jd["enemyGID"];
		// Floating-point fields go through a double cast, which LitJson allows only when the JSON
		// number was written as a double, for example 5.0 rather than 5.
		result.life 	    	= (float) ((double)jd["life"]);
		result.speed     		= (float) ((double)jd["speed"]);
		result.attack     		= (float) ((double)jd["attack"]);
		result.accuracy   		= (float) ((double)jd["accuracy"]);
		result.shootRange		= (float) ((double)jd["shootRange"]);
		result.shootCD			= (float) ((double)jd["shootCD"]);
 		// Enum fields are stored as integers and cast directly, so an unknown number becomes an
 		// undefined enum value without any error.
 		result.rockType     	= (RockType) ((int)jd["rockType"]);
        result.rockRate			= (float) ((double)jd["rockRate"]);
        result.score			= (int) jd["score"];
		result.pathType   	    = (PathType) ((int)jd["pathType"]);
		result.minRadius		= (float) ((double)jd["minRadius"]);
		result.maxRadius     	= (float) ((double)jd["maxRadius"]);
		result.minLeaveAngle    = (float) ((double)jd["minLeaveAngle"]);
		result.maxLeaveAngle 	= (float) ((double)jd["maxLeaveAngle"]);
		result.minReturnAngle   = (float) ((double)jd["minReturnAngle"]);
		result.maxReturnAngle 	= (float) ((double)jd["maxReturnAngle"]);
	}
	
	/// <summary>
	/// enemy appear info from json data
	/// </summary>
	private static void parseEnemyAppear(LitJson.JsonData jd, out EnemyAppearInfo result)
	{
		result = null;
		if (jd == null || jd.GetJsonType()==LitJson.JsonType.None)
		{
			Debug.Log(">>> ERROR: Json data is null [parseEnemyAppear]");
			return;
		}
		
		result = new EnemyAppearInfo();
		result.enemyIndex		= (int) jd["enemyIndex"];
		result.enemyNumber		= (int) jd["enemyNumber"];
	}
	
	/// <summary>
	/// wave info from json data
	/// </summary>
	private static void parseWave(LitJson.JsonData jd, out WaveInfo result)
	{
		result = null;
		
		if (jd == null || jd.GetJsonType()==LitJson.JsonType.None)
		{
			Debug.Log(">>> ERROR: Json data is null [parseWave]");
			return;
		}
		
		result = new WaveInfo();
		result.durationTime  = (float) ((double)jd["durationTime"]);
		result.segments      = (int) jd["segments"];
		result.formation     = (Formation) ((int)jd["formation"]);
		
		result.enemyAppearInfos = new List<EnemyAppearInfo>();
		
		LitJson.JsonData jdeais = jd["enemyAppearInfos"];
		// Entries are parsed in array order, and one that parses to null is still added, so the
		// list length always equals the JSON array length.
		for (int i=0; i<jdeais.Count; i++)
		{
			EnemyAppearInfo oneEAI;
			parseEnemyAppear(jdeais[i], out oneEAI);
			result.enemyAppearInfos.Add(oneEAI);
		}
	}	
	
	/// <summary>
	/// level info from json data
	/// </summary>
	private static void parseLevel(LitJson.JsonData jd, out LevelInfo result)
	{
		result = null;
		
		if (jd == null || jd.GetJsonType()==LitJson.JsonType.None)
		{
			Debug.Log(">>> ERROR: Json data is null [parseLevel]");
			return;
		}
		
		result 					= new LevelInfo();
		result.levelType   		= (LevelType) ((int)jd["levelType"]);
		result.perlinSpeed		= (float) ((double)jd["perlinSpeed"]);
		result.perlinRange  	= (float) ((double)jd["perlinRange"]);
		result.bloodFactor  	= (float) ((double)jd["bloodFactor"]);
		result.minEnemyNumber	= (int)jd["minEnemyNumber"];
		result.missionTime  	= (float) ((double)jd["missionTime"]);
		result.needKillTotal	= (int) jd["needKillTotal"];
		result.needKillTarget  	= new TargetInfo();
		// needKillTarget is a nested JSON object with its own targetGID and targetNumber keys.
		result.needKillTarget.targetGID = (int) jd["needKillTarget"]["targetGID"];
		result.needKillTarget.targetNumber = (int) jd["needKillTarget"]["targetNumber"];
		
		result.waveInfos 		= new List<WaveInfo>();
		LitJson.JsonData jdwis  = jd["waveInfos"];
		for (int i=0; i<jdwis.Count; i++)
		{
			WaveInfo oneWI;
			parseWave(jdwis[i], out oneWI);
			result.waveInfos.Add(oneWI);
		}
	}

	private static void parseValuePrice(LitJson.JsonData jd, out ValuePrice result)
	{
		result = null;
		
		if (jd == null || jd.GetJsonType()==LitJson.JsonType.None)
		{
			Debug.Log(">>> ERROR: Json data is null [parseValuePrice]");
			return;
		}
		
		result 		= new ValuePrice();
		// Both fields are read as doubles, even where they stand for counts such as missile slots,
		// which LaunchMissile casts to int.
		result.value= (double) jd["value"];
		result.price= (double) jd["price"];
	}
	
	private static void parseGun(LitJson.JsonData jd, out GunInfo result)
	{
		result = null;
		
		if (jd == null || jd.GetJsonType()==LitJson.JsonType.None)
		{
			Debug.Log(">>> ERROR: Json data is null [parseGun]");
			return;
		}
		
		result 				= new GunInfo();
		// gunType and the three level fields are read as ints; the prices and bulletHot are read
		// as doubles.
		result.gunID 		= (int) jd["gunID"];
		result.gunType      = (GunType)(int)jd["gunType"];
		result.moneyPrice  = (double)jd["moneyPrice"];
		result.goldPrice   = (double)jd["goldPrice"];
		
		result.attack			= new List<ValuePrice>();
		LitJson.JsonData jdattk = jd["attack"];
		for (int i=0; i<jdattk.Count; i++)
		{
			ValuePrice attack;
			parseValuePrice(jdattk[i], out attack);
			result.attack.Add(attack);
		}
		result.attackLevel  = (int) jd["attackLevel"];
		
		result.shootCD			= new List<ValuePrice>();
		LitJson.JsonData jdshctd= jd["shootCD"];
		for (int i=0; i<jdshctd.Count; i++)
		{
			ValuePrice shootCD;
			parseValuePrice(jdshctd[i], out shootCD);
			result.shootCD.Add(shootCD);
		}
		result.shootCDLevel = (int) jd["shootCDLevel"];
		
		result.coolSpeed		= new List<ValuePrice>();
		LitJson.JsonData jdcoolspd= jd["coolSpeed"];
		for (int i=0; i<jdcoolspd.Count; i++)
		{
			ValuePrice coolSpeed;
			parseValuePrice(jdcoolspd[i], out coolSpeed);
			result.coolSpeed.Add(coolSpeed);
		}
		result.coolSpeedLevel = (int) jd["coolSpeedLevel"];

		result.bulletHot	= (double)jd["bulletHot"];

	}	
	
	public static string getFileString(string filename)
	{
		// Reads the file from Application.dataPath/DataFiles on disk, not through Resources. When
		// the file is missing it returns the error text in place of the contents, so a caller can
		// tell the two cases apart only by checking the string.
		string dataPath = Application.dataPath+"/DataFiles";
		System.IO.FileInfo f = new System.IO.FileInfo(dataPath+"//"+filename);
		if (!f.Exists)
		{ 
			return ">>> ERROR: File does not exist"; 
		}
		
		System.IO.StreamReader str = System.IO.File.OpenText(dataPath+"//"+filename);
		string fileStr = str.ReadToEnd();
		
		str.Close();
		str.Dispose();
		
		return fileStr;
	}
	
	public static LitJson.JsonData LoadJsonObject(string filename)
	{
		// Returns null when the resource is absent, and the Parse helpers below treat that as no
		// data.
		TextAsset jsonAsset = Resources.Load("DataFiles/" + filename) as TextAsset;
		if (jsonAsset != null)
		{
			return LitJson.JsonMapper.ToObject (jsonAsset.text);
		}
		return null;
	}
				
	public static void ParseArmor(string filename, out ArmorInfo info)
	{
		// The result and its lists are created before loading, so callers always get an object
		// back; a missing file gives empty lists and, for repair, a price of 0.
		info = new ArmorInfo();
		info.levels = new List<ValuePrice>();
		
		LitJson.JsonData json = LoadJsonObject(filename);
		if (json != null)
		{
			LitJson.JsonData jdlvl= json["levels"];
			for (int i=0; i<jdlvl.Count; i++)
			{
				ValuePrice level;
				parseValuePrice(jdlvl[i], out level);
				info.levels.Add(level);
			}
		}
	}
		
	public static void ParseMissle(string filename, out MissileInfo info)
	{
		info = new MissileInfo();
		info.slots = new List<ValuePrice>();
		info.cooldown = new List<ValuePrice>();
		
		LitJson.JsonData json = LoadJsonObject(filename);
		if (json != null)
		{
			LitJson.JsonData jdslt= json["slots"];
			for (int i=0; i<jdslt.Count; i++)
			{
				ValuePrice slot;
				parseValuePrice(jdslt[i], out slot);
				info.slots.Add(slot);
			}
			LitJson.JsonData jdcool= json["cooldown"];
			for (int i=0; i<jdcool.Count; i++)
			{
				ValuePrice cd;
				parseValuePrice(jdcool[i], out cd);
				info.cooldown.Add(cd);
			}
		}
	}
	
	public static void ParseRepair(string filename, out RepairInfo info)
	{
		info = new RepairInfo();
		info.slots = new List<ValuePrice>();
		
		LitJson.JsonData json = LoadJsonObject(filename);
		if (json != null)
		{
			// price is read as an int, so the JSON value must be a whole number.
			info.price = (int) json["price"];
			
			LitJson.JsonData jdslt= json["slots"];
			for (int i=0; i<jdslt.Count; i++)
			{
				ValuePrice slot;
				parseValuePrice(jdslt[i], out slot);
				info.slots.Add(slot);
			}			
		}
	}
	
	public static void ParseShop(string filename, out List<ShopItem> items)
	{
		items = new List<ShopItem>();

		LitJson.JsonData json = LoadJsonObject(filename);
		if (json != null)
		{
			LitJson.JsonData jdval= json["values"];
			for (int i=0; i<jdval.Count; i++)
			{
				LitJson.JsonData jditem = jdval[i];
				ShopItem item = new ShopItem();
				item.cost		= (float)(double)jditem["cost"];
				// value and free are doubles in the JSON and are truncated to ulong, so 99.9
				// becomes 99; cost is narrowed to float.
				item.value	    = (ulong)(double)jditem["value"];
				item.valueFree	= (ulong)(double)jditem["free"];
				item.iapKey     = (string)jditem["iapKey"];
				item.type		= (CurrencyType)(int)jditem["type"];
				items.Add(item);
			}
		}
	}
}
