/*
 * Drives GameAI.Decision on characters built from the shipped tables at chosen HP fractions, after
 * the AI conditions are loaded. Char is also used by SceneHelperTests. CountCommand repeats a
 * decision so that a test can assert a command is sometimes or never picked.
 */
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle AI on the shipped tables and "enemy_ai".
/// </summary>
[Collection("Game")]
public class GameAITests
{
	/// <summary>
	/// Builds a character from its cid alone and sets HP to that fraction of HPMAX, truncated to an
	/// int; an fHp of 0 gives a dead character.
	/// </summary>
	internal static GameCharacter Char(string strKey, float fHp)
	{
		CharacterSlot cs = new CharacterSlot();
		cs.SetJSON(JsonMapper.ToObject("{\"cid\":\"" + strKey + "\"}"));
		GameCharacter gc = new GameObject(strKey).AddComponent<GameCharacter>();
		gc.SetCharacter(cs);
		gc.chStat.HP = (int)(gc.chStat.HPMAX * fHp);
		return gc;
	}

	[Fact]
	public void AMetSkillConditionWinsAndTargetsALivingEnemy()
	{
		Game.Start();
		SkillCondition.LoadALLAIResources();
		GameCharacter slime = Char("mo5", 0.2f);
		GameCharacter[] heroes = { Char("he1", 0f), Char("he2", 1f) };
		GameAI ai = new GameAI(slime, new[] { slime, Char("mo6", 1f) }, heroes);
		// At 20% HP the slime picks command 1, and it targets index 1, the only living hero,
		// because he1 has 0 HP.
		ai.Decision(out int nTarget, out int nCommand);
		Assert.Equal(1, nCommand);
		Assert.Equal(1, nTarget);

		// Back at full HP the condition no longer holds, and plain command 0 is chosen against the
		// same target.
		slime.chStat.HP = slime.chStat.HPMAX;
		ai.Decision(out nTarget, out nCommand);
		Assert.Equal(0, nCommand);
		Assert.Equal(1, nTarget);
	}

	static int CountCommand(GameCharacter self, GameCharacter[] allies, GameCharacter[] enemies, int nCommand)
	{
		int nCount = 0;
		// Running 200 fresh AIs per count lets an occasional pick show up, while a count of 0
		// still means the command was never chosen.
		for (int i = 0; i < 200; i++)
		{
			new GameAI(self, allies, enemies).Decision(out int nTarget, out int nPicked);
			if (nPicked == nCommand)
				nCount++;
		}
		return nCount;
	}

	[Fact]
	public void HealAndBuffAreChosenOnlyWhenNeeded()
	{
		Game.Start();
		SkillCondition.LoadALLAI(null);
		GameCharacter[] enemies = { Char("mo5", 1f), Char("mo6", 1f) };
		GameCharacter healer = Char("he2", 1f);
		GameCharacter wounded = Char("he1", 0.05f);
		Assert.True(CountCommand(healer, new[] { healer, wounded }, enemies, 0) > 0);
		wounded.chStat.HP = wounded.chStat.HPMAX;
		Assert.Equal(0, CountCommand(healer, new[] { healer, wounded }, enemies, 0));

		GameCharacter buffer = Char("he3", 1f);
		GameCharacter[] allies = { buffer, Char("he4", 1f) };
		Assert.True(CountCommand(buffer, allies, enemies, 0) > 0);
		foreach (GameCharacter ally in allies)
			ally.chStat.AddBuffDebuffStat(buffer.gSkill[0].SKILLEFFECT[0], 1, true, false, 1, false, false);
		Assert.Equal(0, CountCommand(buffer, allies, enemies, 0));
	}

	[Fact]
	public void AProvokingEnemyDrawsTheAttackAndIsTinted()
	{
		Game.Start();
		SkillCondition.LoadALLAI(null);
		GameCharacter knight = Char("he1", 1f);
		GameCharacter[] enemies = { Char("mo5", 1f), Char("mo6", 1f), Char("mo7", 1f) };
		enemies[2].chStat.AddBuffDebuffStat(HeroDataBase.SkillEffectUse("ef5"), 1, true, false, 1, false, false);
		for (int i = 0; i < 20; i++)
		{
			new GameAI(knight, new[] { knight }, enemies).Decision(out int nTarget, out int nCommand);
			// Each of the 20 decisions must target the enemy carrying ef5.
			Assert.Equal(2, nTarget);
		}
		Assert.Equal(Color.red, enemies[2].m_clState);
	}
}
