using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle AI on the shipped tables and "enemy_ai".
/// </summary>
[Collection("Game")]
public class GameAITests
{
	static GameCharacter Char(string strKey, float fHp)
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
		GamePlay.data.ToString();
		SkillCondition.LoadALLAIResources();
		GameCharacter slime = Char("mo5", 0.2f);
		GameCharacter[] heroes = { Char("he1", 0f), Char("he2", 1f) };
		GameAI ai = new GameAI(slime, new[] { slime, Char("mo6", 1f) }, heroes);
		ai.Decision(out int nTarget, out int nCommand);
		Assert.Equal(1, nCommand);
		Assert.Equal(1, nTarget);

		slime.chStat.HP = slime.chStat.HPMAX;
		ai.Decision(out nTarget, out nCommand);
		Assert.Equal(0, nCommand);
		Assert.Equal(1, nTarget);
	}
}
