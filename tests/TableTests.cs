using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The game tables loaded from the cached files, and the checksum over them.
/// </summary>
[Collection("Game")]
public class TableTests
{
	static string Checksum()
	{
		GamePlay.ResetData();
		GamePlay.data.ToString();
		return HeroDataBase.MuskcehcChar();
	}

	[Fact]
	public void TheChecksumFollowsTheTablesData()
	{
		Game.Start();
		string strFirst = Checksum();
		Assert.Equal(strFirst, Checksum());
		string strSkill = Path.Combine(Application.persistentDataPath, "Skill.json");
		File.WriteAllText(strSkill, File.ReadAllText(strSkill).Replace("\"power\": 120", "\"power\": 121"));
		Assert.NotEqual(strFirst, Checksum());
	}
}
