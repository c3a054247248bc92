using System;
using UnityEngine;

/// <summary>
/// The page that lists the player's heroes for a team; closing it reports whether the team
/// changed and the team id.
/// </summary>
public class CharacterListPage : MonoBehaviour
{
	public Action<bool, int> m_acOnClose;
	public int m_nTeamId = 9;
	bool m_bShow;

	public void PrepareData()
	{
		gameObject.SetActive(false);
	}

	public bool IsShow()
	{
		return m_bShow;
	}

	public void Show()
	{
		m_bShow = true;
		gameObject.SetActive(true);
		TeamSlot ts = GamePlay.GetTeam(m_nTeamId);
		for (int i = 0; i < 4; i++)
		{
			CharacterSlot cs = ts.Character(i);
			transform.Find("slot_" + (i + 1) + "/text_name").GetComponent<TypogenicText>().Text = cs == null || cs.CharData == null ? string.Empty : cs.CharData.Name;
		}
		transform.Find("bt_close").GetComponent<HudInput>().SetMouseUpCallback(go => Close());
	}

	public void Close()
	{
		m_bShow = false;
		gameObject.SetActive(false);
		if (m_acOnClose != null)
			m_acOnClose(false, m_nTeamId);
	}
}
