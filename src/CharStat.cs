using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A character's stats in battle: the base values, the buffs and debuffs on it with the turns
/// they have left, and the extra attack effects it gained.
/// </summary>
public class CharStat
{
	public int ATK, DEF, SPEED, ACC, EVD, SPIRIT, HPMAX, CRIRATE, LUCK, MAG;
	public int HP;

	class BuffUse
	{
		internal SkillEffect m_effect;
		internal int m_nTurn;
		internal bool m_bEndless;
	}
	List<BuffUse> m_listBuff = new List<BuffUse>();
	List<SkillEffect> m_listAttack = new List<SkillEffect>();

	/// <summary>
	/// HPMAX with the HPMAX of every buff on it added (percent or flat by the effect's UNIT).
	/// </summary>
	public int GetAllHPMAX()
	{
		float f = HPMAX;
		foreach (BuffUse b in m_listBuff)
			f += b.m_effect.UNIT == "%" ? HPMAX * b.m_effect.HPMAX / 100f : b.m_effect.HPMAX;
		return (int)f;
	}

	public bool IsSilent()
	{
		return m_listBuff.Exists(b => b.m_effect.IsSilent());
	}

	public bool IsProvoke()
	{
		return m_listBuff.Exists(b => b.m_effect.IsProvoke());
	}

	/// <summary>
	/// True when an effect with the same data is already on the character.
	/// </summary>
	public bool IsHasBuffDebuffAlready(SkillEffect fx)
	{
		List<byte> fxData = fx.Muskcehc();
		return m_listBuff.Exists(b => System.Linq.Enumerable.SequenceEqual(b.m_effect.Muskcehc(), fxData));
	}

	public void AddBuffDebuffStat(SkillEffect fx, int nLevel, bool bFromSkill, bool bStack, int nCount, bool bEndless, bool bShow)
	{
		m_listBuff.Add(new BuffUse { m_effect = fx, m_nTurn = (int)fx.TURNEFFECT, m_bEndless = bEndless });
	}

	public void AddSkillForAttack(SkillEffect fx, int nCount)
	{
		for (int i = 0; i < nCount; i++)
			m_listAttack.Add(fx);
	}
}
