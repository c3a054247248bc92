using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// A team of up to four hero slots, read from the save's team entry.
/// </summary>
public class TeamSlot
{
	CharacterSlot[] m_arSlot = new CharacterSlot[4];

	public TeamSlot(JsonData js)
	{
		for (int i = 0; js != null && i < js.Count && i < m_arSlot.Length; i++)
		{
			CharacterSlot cs = new CharacterSlot();
			cs.SetJSON(js[i]);
			if (cs.CharID != "0")
				m_arSlot[i] = cs;
		}
	}

	/// <summary>
	/// The hero in slot i, or null for an empty slot.
	/// </summary>
	public CharacterSlot Character(int i)
	{
		return m_arSlot[i];
	}

	public int NumCharacter()
	{
		return System.Array.FindAll(m_arSlot, cs => cs != null).Length;
	}

	public int GetBattlePower()
	{
		int n = 0;
		foreach (CharacterSlot cs in m_arSlot)
			if (cs != null)
				n += cs.BattlePower(false);
		return n;
	}
}
