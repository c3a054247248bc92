using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A character on the battle field: its slot, stats in battle, skills by command id, what it has
/// seen in this battle, and its element advantage over others.
/// </summary>
public class GameCharacter : MonoBehaviour
{
	public CharacterSlot m_CharacterSlotUse;
	public CharStat chStat = new CharStat();
	public GameSkill[] gSkill = new GameSkill[0];
	public BattleKnowledge m_BattleKnowledge = new BattleKnowledge();
	public int m_nGuardTurn;
	public int m_nColorState;
	public Color m_clState = Color.white;

	/// <summary>
	/// Element wheel: each one beats the next (fire, wind, earth, water, back to fire).
	/// </summary>
	static readonly string[] s_arElement = { "fire", "wind", "earth", "water" };

	/// <summary>
	/// Puts the hero of cs on this character, with its stats and skills.
	/// </summary>
	public void SetCharacter(CharacterSlot cs)
	{
		m_CharacterSlotUse = cs;
		chStat = cs.ChStat;
		string[] arSkill = cs.CharData.Skills;
		gSkill = new GameSkill[arSkill.Length];
		for (int i = 0; i < arSkill.Length; i++)
			gSkill[i] = HeroDataBase.CharSkill(arSkill[i]);
	}

	public int CurrentLevel
	{
		get { return m_CharacterSlotUse == null ? 1 : m_CharacterSlotUse.Level; }
	}

	public GameCharacterData GetStaticCharData()
	{
		return m_CharacterSlotUse.CharData;
	}

	public bool IsAlive()
	{
		return chStat.HP > 0;
	}

	/// <summary>
	/// 1 when this character's element beats the target's, -1 when it loses, 100 between light
	/// and dark, else 0.
	/// </summary>
	public int GetElementAdventage(GameCharacter gcTarget)
	{
		string strMe = GetStaticCharData().Element;
		string strTarget = gcTarget.GetStaticCharData().Element;
		if ((strMe == "light" && strTarget == "dark") || (strMe == "dark" && strTarget == "light"))
			return 100;
		int nMe = System.Array.IndexOf(s_arElement, strMe);
		int nTarget = System.Array.IndexOf(s_arElement, strTarget);
		if (nMe < 0 || nTarget < 0)
			return 0;
		if ((nMe + 1) % s_arElement.Length == nTarget)
			return 1;
		if ((nTarget + 1) % s_arElement.Length == nMe)
			return -1;
		return 0;
	}

	/// <summary>
	/// True when gcAttacker's element has the advantage over this character.
	/// </summary>
	public bool IsWeak(GameCharacter gcAttacker)
	{
		return gcAttacker.GetElementAdventage(this) > 0;
	}

	List<int> SkillIds(string strType)
	{
		List<int> list = new List<int>();
		for (int i = 0; i < gSkill.Length; i++)
			if (gSkill[i] != null && gSkill[i].TYPE == strType)
				list.Add(i);
		return list;
	}

	/// <summary>
	/// The attack skill of the highest power, or -1 when it has none.
	/// </summary>
	public int GetBestATKCmdId()
	{
		int nBest = -1;
		foreach (int i in SkillIds("attack"))
			if (nBest < 0 || gSkill[i].POWER > gSkill[nBest].POWER)
				nBest = i;
		return nBest;
	}

	public int GetRandomATKCmdId()
	{
		List<int> list = SkillIds("attack");
		return list.Count == 0 ? -1 : list[Random.Range(0, list.Count)];
	}

	public int GetBuffSkillId()
	{
		List<int> list = SkillIds("buff");
		return list.Count == 0 ? -1 : list[0];
	}

	public int GetHealSkillId()
	{
		List<int> list = SkillIds("heal");
		return list.Count == 0 ? -1 : list[0];
	}

	public void ChangeColorState(int nState, Color cl)
	{
		m_nColorState = nState;
		m_clState = cl;
	}

	public void Guard(int nTurn)
	{
		m_nGuardTurn = nTurn;
	}
}
