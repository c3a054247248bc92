/*
 * Holds one effect's JSON object and reads each value from it on demand. A missing key gives 0 or
 * an empty string. The kind checks compare the "skilltype" text, and Muskcehc turns the object's
 * JSON into bytes through GameUtil.AddByte.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// One effect of a skill, item set or arcane card: the stats it changes (a percent or a flat
/// value by UNIT), its kind and how many turns it lasts (999 and up: the whole battle).
/// </summary>
public class SkillEffect
{
	JsonData m_js;

	public SkillEffect()
	{
	}

	/// <summary>
	/// The copy shares the same JsonData object as sk; a null sk leaves the effect empty.
	/// </summary>
	public SkillEffect(SkillEffect sk)
	{
		if (sk != null)
		{
			m_js = sk.m_js;
		}
	}

	public void Load(JsonData js)
	{
		m_js = js;
	}

	string Str(string strKey)
	{
		return GameUtil.JsonDataContainsKey(m_js, strKey) ? m_js[strKey].ToString() : string.Empty;
	}

	float Num(string strKey)
	{
		// The invariant culture makes "0.5" parse as one half whatever the device's locale.
		return GameUtil.JsonDataContainsKey(m_js, strKey) ? float.Parse(m_js[strKey].ToString(), System.Globalization.CultureInfo.InvariantCulture) : 0f;
	}

	public string SKILLTYPE { get { return Str("skilltype"); } }
	public string UNIT { get { return Str("unit"); } }
	public float TURNEFFECT { get { return Num("turn"); } }
	public float ATK { get { return Num("atk"); } }
	public float DEF { get { return Num("def"); } }
	public float SPEED { get { return Num("speed"); } }
	public float ACC { get { return Num("acc"); } }
	public float EVD { get { return Num("evd"); } }
	public float SPIRIT { get { return Num("spirit"); } }
	public float HPMAX { get { return Num("hpmax"); } }
	public float CRIRATE { get { return Num("crirate"); } }
	public float LUCK { get { return Num("luck"); } }
	public float MAG { get { return Num("mag"); } }
	public float HEAL { get { return Num("heal"); } }
	/// <summary>
	/// Exact, case-sensitive matches; an effect without a "skilltype" fails every check.
	/// </summary>
	public bool IsBuff() { return SKILLTYPE == "buff"; }
	public bool IsDebuff() { return SKILLTYPE == "debuff"; }
	public bool IsCast() { return SKILLTYPE == "cast"; }
	public bool IsImmediate() { return SKILLTYPE == "immediate"; }
	public bool IsHeal() { return SKILLTYPE == "heal"; }
	public bool IsSilent() { return SKILLTYPE == "silent"; }
	public bool IsProvoke() { return SKILLTYPE == "provoke"; }

	public List<byte> Muskcehc()
	{
		List<byte> list = new List<byte>();
		// With no object loaded, the list stays empty.
		if (m_js != null)
			GameUtil.AddByte(list, m_js.ToJson());
		return list;
	}
}
