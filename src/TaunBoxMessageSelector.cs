using System;
using UnityEngine;
using LitJson;

/// <summary>
/// Picker of the taunt the player sends: rows bt_taunt_1 to bt_taunt_N; a pick becomes the
/// player's offence taunt, is saved, and the box closes with its number.
/// </summary>
public class TaunBoxMessageSelector : MonoBehaviour
{
	public const int NUM_TAUNT = 5;
	public Action<int> m_acOnClose;
	bool m_bSelection;

	void Start()
	{
		for (int i = 1; i <= NUM_TAUNT; i++)
		{
			int nId = i;
			Transform tf = transform.Find("bt_taunt_" + i);
			tf.Find("text").GetComponent<TypogenicText>().Text = Taunt.GetTaunt(i);
			tf.GetComponent<HudInput>().SetMouseUpCallback(go => Select(nId));
		}
		transform.Find("bt_close").GetComponent<HudInput>().SetMouseUpCallback(go => Close(0));
	}

	/// <summary>
	/// Opens the box for picking only (after a battle).
	/// </summary>
	public void SelectionMode()
	{
		m_bSelection = true;
	}

	void Select(int nId)
	{
		JsonData js = new JsonData();
		js["offence_taunt"] = Taunt.GetTaunt(nId);
		GamePlay.data.UpdateGameSave(js, true);
		Close(nId);
	}

	void Close(int nId)
	{
		Destroy(gameObject);
		if (m_acOnClose != null)
			m_acOnClose(nId);
	}
}
