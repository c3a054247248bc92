using System;
using UnityEngine;

/// <summary>
/// The window before a stage's battle: "bt_item" hands over to the inventory through
/// m_acOnItemClick, and "bt_go" starts the battle of the current map and stage.
/// </summary>
public class PrepareBattleDialog : MonoBehaviour
{
	public Action m_acOnItemClick;

	void Start()
	{
		transform.Find("bt_item").GetComponent<HudInput>().SetMouseUpCallback(go => { if (m_acOnItemClick != null) m_acOnItemClick(); });
		transform.Find("bt_go").GetComponent<HudInput>().SetMouseUpCallback(go => SceneManage.SetNextSceneNameFade("SceneBattle", false, false));
	}
}
