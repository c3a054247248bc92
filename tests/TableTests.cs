/*
 * Loads the game tables from the cached JSON files under Application.persistentDataPath and checks
 * the checksum over them, the HeroDataBase lookups, and the arcane card and item set rules. The
 * Game collection keeps these tests from running alongside others that share the static GamePlay
 * and HeroDataBase state. Each test calls Game.Start first.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The game tables loaded from the cached files, and the checksum over them.
/// </summary>
[Collection("Game")]
public class TableTests
{
	/// <summary>
	/// Resets GamePlay and touches GamePlay.data before reading the checksum. The test below relies
	/// on each call reflecting the files as they are at that moment.
	/// </summary>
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
		// Raises one skill power from 120 to 121 on disk; the checksum must change with it.
		File.WriteAllText(strSkill, File.ReadAllText(strSkill).Replace("\"power\": 120", "\"power\": 121"));
		Assert.NotEqual(strFirst, Checksum());
	}

	[Fact]
	public void LookupsAnswerFromTheCachedTables()
	{
		Game.Start();
		Assert.Equal("Lysa", HeroDataBase.CharData("he2").Name);
		// An id not in the table gives null instead of throwing.
		Assert.Null(HeroDataBase.CharData("he0"));
		// CharDataId maps a text key to an id, so both lookups must return the same entry.
		Assert.Equal(HeroDataBase.CharData("mo6"), HeroDataBase.CharData(HeroDataBase.CharDataId("mo_goblin")));
		Assert.Equal(new[] { 5, 6, 7 }, HeroDataBase.GetAllHeroesIdByRace("monster"));
		Assert.Equal(new[] { 2 }, HeroDataBase.GetAllHeroesIdByGender("female"));
		Assert.Null(HeroDataBase.Item("99"));

		// Map id 202 resolves to zone 1, map 0, stage 1. The unknown id 999 that follows leaves
		// those three values unchanged.
		HeroDataBase.CalZoneIDMapIDStageIDFromMapID(202);
		Assert.Equal(new[] { 1, 0, 1 }, new[] { GamePlay.data.CurrentZoneId, GamePlay.data.CurrentMapId, GamePlay.data.CurrentStageId });
		HeroDataBase.CalZoneIDMapIDStageIDFromMapID(999);
		Assert.Equal(new[] { 1, 0, 1 }, new[] { GamePlay.data.CurrentZoneId, GamePlay.data.CurrentMapId, GamePlay.data.CurrentStageId });
	}

	[Fact]
	public void ArcaneCardsNeedTheirConditionsAndGiveTheirEffects()
	{
		Game.Start();
		ArcaneCardData flame = HeroDataBase.get().Arcane("1");
		ArcaneCardData stone = HeroDataBase.get().Arcane("2");
		// A team built from one hero entry holding only its cid is enough for the condition
		// checks.
		TeamSlot water = new TeamSlot(LitJson.JsonMapper.ToObject("[{\"cid\":\"he2\"}]"));
		TeamSlot windHuman = new TeamSlot(LitJson.JsonMapper.ToObject("[{\"cid\":\"he4\"}]"));
		Assert.True(flame.IsTeamCanUse(GamePlay.GetTeam(9)));
		Assert.False(flame.IsTeamCanUse(windHuman));
		Assert.True(stone.IsTeamCanUse(windHuman));
		Assert.False(stone.IsTeamCanUse(water));

		GameCharacter fire = GameAITests.Char("he1", 1f);
		GameCharacter wind = GameAITests.Char("he4", 1f);
		flame.AddBuffToHero(fire);
		flame.AddBuffToHero(wind);
		// Only the fire hero gains ef1 once the start-of-battle effect is applied, and its guard
		// turns become 2.
		flame.UseStartBattleArcane(fire);
		Assert.True(fire.chStat.IsHasBuffDebuffAlready(HeroDataBase.SkillEffectUse("ef1")));
		Assert.False(wind.chStat.IsHasBuffDebuffAlready(HeroDataBase.SkillEffectUse("ef1")));
		Assert.Equal(2, fire.m_nGuardTurn);
	}

	[Fact]
	public void ItemSetsNeedEveryPieceAndGiveTheirEffects()
	{
		Game.Start();
		ItemSetData set = HeroDataBase.get().ItemSet("1");
		CharacterSlot slot = new CharacterSlot();
		slot.SetJSON(LitJson.JsonMapper.ToObject("{\"cid\":\"he1\",\"equip\":[\"2\",\"1\"]}"));
		// Item order in equip does not matter, but replacing piece 1 with 3 breaks the set.
		Assert.True(set.IsIteamSet(slot, false));
		slot.SetJSON(LitJson.JsonMapper.ToObject("{\"cid\":\"he1\",\"equip\":[\"2\",\"3\"]}"));
		Assert.False(set.IsIteamSet(slot, false));
		Assert.Equal(1.1f, (float)set.DMGRate, 3);

		GameCharacter knight = GameAITests.Char("he1", 1f);
		set.AddItemSetSkillToHero(knight);
		set.UseStartBattleItemSet(knight);
		Assert.True(knight.chStat.IsHasBuffDebuffAlready(HeroDataBase.SkillEffectUse("ef1")));
		Assert.False(knight.chStat.IsHasBuffDebuffAlready(HeroDataBase.SkillEffectUse("ef4")));
		Assert.Equal(1, knight.m_nGuardTurn);
	}
}
