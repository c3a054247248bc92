using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// One skill of the Skill table: whom it targets, its kind (attack, buff, heal) and its effects.
/// </summary>
public class GameSkill
{
	public enum TARGET { _ENEMY, _SELF, _ALLY }

	/// <summary>
	/// Skill names by language, shared by every skill.
	/// </summary>
	public static JsonData s_SkillName;

	JsonData m_js;
	SkillEffect[] m_skillEffect;

	public GameSkill(JsonData js)
	{
		m_js = js;
		if (GameUtil.JsonDataContainsKey(js, "effects"))
		{
			m_skillEffect = new SkillEffect[js["effects"].Count];
			for (int i = 0; i < m_skillEffect.Length; i++)
				m_skillEffect[i] = new SkillEffect(HeroDataBase.SkillEffectUse(js["effects"][i].ToString()));
		}
	}

	public GameSkill(GameSkill gS)
	{
		m_js = gS.m_js;
		m_skillEffect = gS.m_skillEffect;
	}

	string Str(string strKey)
	{
		return GameUtil.JsonDataContainsKey(m_js, strKey) ? m_js[strKey].ToString() : string.Empty;
	}

	public string TYPE { get { return Str("type"); } }
	public int POWER { get { return GameUtil.JsonDataContainsKey(m_js, "power") ? int.Parse(m_js["power"].ToString()) : 0; } }

	public TARGET target
	{
		get
		{
			switch (Str("target"))
			{
				case "self": return TARGET._SELF;
				case "ally": return TARGET._ALLY;
				default: return TARGET._ENEMY;
			}
		}
	}

	public SkillEffect[] SKILLEFFECT
	{
		get { return m_skillEffect; }
	}

	public List<byte> Muskcehc()
	{
		List<byte> list = new List<byte>();
		GameUtil.AddByte(list, m_js.ToJson());
		return list;
	}
}
