using System;
using LitJson;
using UnityEngine;

/// <summary>
/// The underworld's gate list: one row per area of the area list, with the area's title and its
/// banner from the "underworld_banner" bundle; a row click hands the area's index to the gate
/// click callback.
/// </summary>
public class GateListView : GameListView
{
	JsonData m_jsArea;
	Action<int> m_acOnGateClick;

	public void SetOnGateClick(Action<int> ac)
	{
		m_acOnGateClick = ac;
	}

	/// <summary>
	/// Shows the areas; bResetPos also scrolls back to the first one.
	/// </summary>
	public void SetUnderWorldData(JsonData jsArea, bool bResetPos)
	{
		m_jsArea = jsArea;
		m_nDataCount = jsArea.Count;
		InitItem(true);
		if (bResetPos)
			m_Drag.SetStart();
	}

	public override GameObject GetListItem()
	{
		return (GameObject)Instantiate(Resources.Load("UI/underworld/gate_item"));
	}

	public override void UpdateListItem(GameListItem goList)
	{
		UnderworldGate gate = new UnderworldGate(m_jsArea[goList.ItemId]);
		goList.transform.Find("text_title").GetComponent<TypogenicText>().Text = gate.TITLE;
		goList.transform.Find("banner").GetComponent<SpriteRenderer>().sprite = (Sprite)ABLoader.Load("underworld_banner", gate.BANNER, typeof(Sprite));
		goList.GetComponent<HudInput>().m_Drag = m_Drag;
		goList.GetComponent<HudInput>().SetMouseUpCallback(go => {
			if (m_acOnGateClick != null)
				m_acOnGateClick(go.GetComponent<GameListItem>().ItemId);
		});
	}
}
