/*
 * Sets up the arena result popup: binds its canvas to a UI camera, wires the OK button to a
 * one-shot callback and, for the attacking side, shows the earned arena points and lets the player
 * pick a taunt message. m_nMode and strUICam must be set before Start, with mode 0 for attacker
 * and 1 for defender.
 */
using UnityEngine;

public class ArenaVictoryDLG : MonoBehaviour
{
	private HudInput m_btOK;
	internal System.Action m_acOKCallBack;
	TauntShow m_taunt;

	public int m_nMode = 0; // attacker =0, defender = 1

	public string strUICam = string.Empty;

	void Start ()
	{
		// An empty camera name falls back to UI_Camera_6.
		if (strUICam.Equals(string.Empty)) {
			strUICam = "UI_Camera_6";
		}
		this.GetComponent<Canvas>().worldCamera = GameObject.Find(strUICam).GetComponent<Camera>();
		m_btOK = transform.Find("popUp_playerLV/bt_ok/bt_ok").GetComponent<HudInput>();
		m_btOK.SetMouseUpCallback(delegate(GameObject g) {
			if (m_acOKCallBack != null) {
				m_acOKCallBack();
			}
			// Clearing after the call makes the OK callback run at most once.
			m_acOKCallBack = null;

		});

		if (m_nMode == 0) {
			TypogenicText scPoint = transform.Find("popUp_playerLV/icon/text_arena_coin").GetComponent<TypogenicText>();
			scPoint.Text = GamePlay.ArenaResultPoint();

			HudInput btTaunt = transform.Find("taunt_box").GetComponent<HudInput>();
			btTaunt.SetMouseUpCallback(OnTauntBoxClick);
		}
		// The mode is passed to TauntShow in both modes, but only mode 0 wires the taunt box to
		// open the selector.
		m_taunt = transform.Find("taunt_box").GetComponent<TauntShow>();
		m_taunt.m_nMode = m_nMode;


	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	void OnTauntBoxClick(GameObject go)
	{
		GameObject obTauntSelector = (GameObject)Instantiate(Resources.Load("UI/arena/TauntMessageSelectorBox"));
		TaunBoxMessageSelector ctBTauntSelector = obTauntSelector.GetComponent<TaunBoxMessageSelector>();
		ctBTauntSelector.SelectionMode();
		ctBTauntSelector.m_acOnClose = OnTauntSelectorClose;
	}
	void OnTauntSelectorClose(int nSelect)
	{
		// The TauntShow is looked up again before its text is refreshed once the selector closes.
		m_taunt = transform.Find("taunt_box").GetComponent<TauntShow>();

		m_taunt.UpdateTauntText();
	}
}
