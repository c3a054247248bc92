using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// A hero in a team slot: which hero ("cid", "0" for none), its level, element, rank and the
/// inventory ids it has equipped.
/// </summary>
public class CharacterSlot
{
	JsonData m_js;
	CharStat m_stat;

	public void SetJSON(JsonData js)
	{
		m_js = js;
		m_stat = null;
	}

	string Str(string strKey)
	{
		return GameUtil.JsonDataContainsKey(m_js, strKey) ? m_js[strKey].ToString() : string.Empty;
	}

	public string CharID { get { return GameUtil.JsonDataContainsKey(m_js, "cid") ? Str("cid") : "0"; } }
	public GameCharacterData CharData { get { return HeroDataBase.CharData(CharID); } }
	public int Level { get { return GameUtil.JsonDataContainsKey(m_js, "lv") ? int.Parse(Str("lv")) : 1; } }
	public string Element { get { return CharData == null ? string.Empty : CharData.Element; } }
	public string Rank { get { return CharData == null ? string.Empty : CharData.Rank; } }

	public string[] GetEquipSlots()
	{
		if (!GameUtil.JsonDataContainsKey(m_js, "equip"))
			return new string[0];
		string[] ar = new string[m_js["equip"].Count];
		for (int i = 0; i < ar.Length; i++)
			ar[i] = m_js["equip"][i].ToString();
		return ar;
	}

	public string GetEquipSlot(int i)
	{
		return GetEquipSlots()[i];
	}

	/// <summary>
	/// The hero's table stats grown by a tenth for each level past the first.
	/// </summary>
	public CharStat ChStat
	{
		get
		{
			if (m_stat == null)
			{
				m_stat = new CharStat();
				GameCharacterData cd = CharData;
				if (cd != null)
				{
					float fLv = 1f + (Level - 1) * 0.1f;
					m_stat.ATK = (int)(cd.ATK * fLv);
					m_stat.DEF = (int)(cd.DEF * fLv);
					m_stat.SPEED = (int)(cd.SPEED * fLv);
					m_stat.MAG = (int)(cd.MAG * fLv);
					m_stat.HPMAX = (int)(cd.HP * fLv);
					m_stat.HP = m_stat.HPMAX;
				}
			}
			return m_stat;
		}
	}

	/// <summary>
	/// Attack, defence, speed and magic plus a tenth of the max HP; bWithBuff adds the buffs'
	/// HP.
	/// </summary>
	public int BattlePower(bool bWithBuff)
	{
		CharStat cs = ChStat;
		int nHp = bWithBuff ? cs.GetAllHPMAX() : cs.HPMAX;
		return cs.ATK + cs.DEF + cs.SPEED + cs.MAG + nHp / 10;
	}
}
