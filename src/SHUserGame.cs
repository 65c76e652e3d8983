using UnityEngine;

//MARK: records in the server's login reply (see SHJsonParser).

/// <summary>
/// One player's game record. The server fields are the ones SHJsonParser.parseGame reads; the
/// tool levels and stocks below them are kept on the device only (SHDataShare.SaveGame).
/// </summary>
public class SHUserGame {
	public ulong UID = SHConstant.invalidatedUID;
	public uint UsedTool;
	public uint AvatarID;
	public string Nick = string.Empty;
	public uint Level;
	public ulong Exp;
	public ulong Gems;
	public ulong Coins;
	public ulong MaxCoins;
	public uint Wins;
	public uint Plays;
	public ulong FBUID;

	// Upgrade levels index the armor, missile and repair tables.
	public uint LevelArmor;
	public uint LevelMissileCD;
	public uint LevelMissileSlots;
	public uint LevelRepairSlots;
	public uint Repairs;
	public uint Missiles;
}

public class SHAppVersion {
	public bool bForceUpdate;
	public bool bNeedUpdate;
	public SHTypeDevice type = SHTypeDevice.deviceAndroid;
	public string version;
	public string downloadURL;
}

public class SHChartboostConfig {
	public uint Switches;
	public uint OpenApps;
	public uint FrozenSwitches;
	public uint FrozenOpenApps;
}

/// <summary>
/// The reply sections below are not read by this version: their parsers leave them null.
/// </summary>
public class SHAD {
}

public class SHStageInfo {
}

public class SHTapjoyConfig {
}

public class SHUserInfo {
}
