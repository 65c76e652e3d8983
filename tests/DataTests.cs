/*
 * Parses every text file under the resources' DataFiles folder with the game's parsers, then
 * writes a changed gun and reads it back. Engine is reset and given a new data folder before any
 * call.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Job 18: the game's data calls, in process (they touch no scene).</summary>
	[Collection("engine")]
	public class DataTests
	{
		[Fact]
		public void EveryDataFileParsesAndAWrittenGunWins()
		{
			Engine.Reset();
			Engine.DataFolder = HostRun.NewDataFolder();
			string[] files = Directory.GetFiles(Path.Combine(Engine.ResourcesFolder, "DataFiles"), "*.txt");
			Assert.NotEmpty(files);
			foreach (string file in files)
			{
				string name = Path.GetFileNameWithoutExtension(file);
				// getFileString must give a file's text unchanged when asked for its name with the
				// extension.
				Assert.Equal(File.ReadAllText(file), PSJsonParser.getFileString(name + ".txt"));
				Assert.NotNull(PSJsonParser.LoadJsonObject(name));
				Assert.True(Parse(name) > 0, name);
			}

			PSJsonParser.parseGun("gun_101", out GunInfo gun);
			gun.attackLevel = 2;
			PSJsonWriter.writeGun(gun);
			PSJsonParser.parseGun("gun_101", out GunInfo back);
			Assert.Equal(2, back.attackLevel);
			Assert.Equal(gun.attack[3].price, back.attack[3].price);
			// parseGun sees the written level while LoadJsonObject still gives 0 for the same
			// name, so the write leaves what LoadJsonObject reads unchanged.
			Assert.Equal(0, (int)PSJsonParser.LoadJsonObject("gun_101")["attackLevel"]);
		}

		/// <summary>What each kind of file gave: counts that are 0 when a list came out empty.</summary>
		static int Parse(string name)
		{
			// The text before the first underscore picks the parser, so "gun_101" goes to
			// parseGun. Any other prefix gives 0 and fails the caller's assertion.
			switch (name.Split('_')[0])
			{
				case "level": PSJsonParser.parseLevel(name, out LevelInfo l); return l.waveInfos.TrueForAll(w => w.enemyAppearInfos.Count > 0) ? l.waveInfos.Count : 0;
				case "enemy": PSJsonParser.parseEnemy(name, out EnemyData e); return e.life > 0 ? 1 : 0;
				case "gun": PSJsonParser.parseGun(name, out GunInfo g); return g.attack.Count * g.shootCD.Count * g.coolSpeed.Count;
				case "armor": PSJsonParser.ParseArmor(name, out ArmorInfo a); return a.levels.Count;
				case "missile": PSJsonParser.ParseMissle(name, out MissileInfo m); return m.slots.Count * m.cooldown.Count;
				// A repair file whose price is 0 also counts as failed.
				case "repair": PSJsonParser.ParseRepair(name, out RepairInfo r); return r.slots.Count * r.price;
				case "shop": PSJsonParser.ParseShop(name, out List<ShopItem> s); return s.Count;
			}
			return 0;
		}
	}
}
