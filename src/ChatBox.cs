using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chat window. Its statics are shared with the chat bars: the room mode shown (0 public,
/// 1 guild), the rooms the chat server listed, and the bar's refresh. "bt_close" hides the window
/// and runs OnClose.
/// </summary>
public class ChatBox : MonoBehaviour
{
	public static int s_nRoomTypeMode;
	public static List<Sroom> m_listRoom = new List<Sroom>();
	public static Action CBUpdateRoomLatest;
	public Action OnClose;

	void Start()
	{
		transform.Find("bt_close").GetComponent<HudInput>().SetMouseUpCallback(go => {
			gameObject.SetActive(false);
			if (OnClose != null)
				OnClose();
		});
	}
}
