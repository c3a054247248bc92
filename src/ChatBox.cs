using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chat window. Its statics are shared with the chat bars: the room mode shown (0 public,
/// 1 guild), the rooms the chat server listed, and the bar's refresh. The tabs "bt_public" and
/// "bt_guild" set the mode and refresh the bar; "bt_close" hides the window and runs OnClose.
/// </summary>
public class ChatBox : MonoBehaviour
{
	public static int s_nRoomTypeMode;
	public static List<Sroom> m_listRoom = new List<Sroom>();
	public static Action CBUpdateRoomLatest;
	public Action OnClose;

	void Start()
	{
		transform.Find("bt_public").GetComponent<HudInput>().SetMouseUpCallback(go => SetRoomTypeMode(0));
		transform.Find("bt_guild").GetComponent<HudInput>().SetMouseUpCallback(go => SetRoomTypeMode(1));
		transform.Find("bt_close").GetComponent<HudInput>().SetMouseUpCallback(go => {
			gameObject.SetActive(false);
			if (OnClose != null)
				OnClose();
		});
	}

	void SetRoomTypeMode(int nMode)
	{
		s_nRoomTypeMode = nMode;
		if (CBUpdateRoomLatest != null)
			CBUpdateRoomLatest();
	}
}
