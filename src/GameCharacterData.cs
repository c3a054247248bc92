/*
 * Wraps one JSON row and reads each field from it on every access, with nothing cached. A missing
 * key, or a row that is null or not an object, gives an empty string, zero or an empty skill array
 * instead of an error.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// One hero or monster of the Character table.
/// </summary>
public class GameCharacterData
{
	JsonData m_js;

	public GameCharacterData(JsonData js)
	{
		m_js = js;
	}

	string Str(string strKey)
	{
		return GameUtil.JsonDataContainsKey(m_js, strKey) ? m_js[strKey].ToString() : string.Empty;
	}

	int Int(string strKey)
	{
		// A present value must be a whole number; text such as "1.5" makes int.Parse throw instead
		// of giving 0.
		return GameUtil.JsonDataContainsKey(m_js, strKey) ? int.Parse(m_js[strKey].ToString()) : 0;
	}

	public int HeroID { get { return Int("id"); } }
	public string Prefab { get { return Str("prefab"); } }
	public string Name { get { return Str("name"); } }
	public string Title { get { return Str("title"); } }
	public string Rank { get { return Str("rank"); } }
	public string Gender { get { return Str("gender"); } }
	public string Race { get { return Str("race"); } }
	public string AtkType { get { return Str("atk_type"); } }
	public string Element { get { return Str("element"); } }
	public int Stars { get { return Int("star"); } }
	public int HP { get { return Int("hp"); } }
	public int ATK { get { return Int("atk"); } }
	public int DEF { get { return Int("def"); } }
	public int SPEED { get { return Int("speed"); } }
	public int MAG { get { return Int("mag"); } }

	/// <summary>
	/// Skill keys of this character, in command order.
	/// </summary>
	public string[] Skills
	{
		get
		{
			if (!GameUtil.JsonDataContainsKey(m_js, "skills")) return new string[0];
			// Builds a new array on each read, so a caller may change it without touching the row.
			string[] ar = new string[m_js["skills"].Count];
			for (int i = 0; i < ar.Length; i++) ar[i] = m_js["skills"][i].ToString();
			return ar;
		}
	}

	public Sprite GetCharIcon()
	{
		return Resources.Load<Sprite>("CharIcon/" + Prefab);
	}

	public Sprite GetCharEnemyIcon()
	{
		// Enemy icons sit in the same CharIcon folder with an "enemy_" prefix; Resources.Load
		// returns null when no sprite has that path.
		return Resources.Load<Sprite>("CharIcon/enemy_" + Prefab);
	}

	public List<byte> Muskcehc()
	{
		List<byte> list = new List<byte>();
		// The row's whole JSON text as UTF-8, so a change to any field changes these bytes.
		GameUtil.AddByte(list, m_js.ToJson());
		return list;
	}
}
