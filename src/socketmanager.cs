using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The game's link to the chat server at url, over HTTP: StartConnect lists the rooms
/// (myonroomload) and takes the player's guild room's messages, joinroom takes a room's messages
/// (each: myonroomjoined with the newest), and every POLL_TIME seconds the messages newer than the
/// last one heard, of the joined room and of the player's guild room, come in (myOnhearSomething).
/// It keeps the newest public and guild message; a guild message heard sets m_bGuildMsgNoti.
/// </summary>
public class socketmanager : MonoBehaviour
{
	const float POLL_TIME = 1f;
	public static socketmanager Obj;
	public static int lastid = -999;
	public static bool m_bGuildMsgNoti;
	public string url;
	public Action<List<Sroom>> myonroomload;
	public Action<Smsg> myonroomjoined;
	public Action<Smsg> myOnhearSomething;
	static Smsg s_latestMsg;
	static Smsg s_latestGuildMsg;
	bool m_bConnected;
	int m_nLastMsgId;

	void Awake()
	{
		Obj = this;
		DontDestroyOnLoad(gameObject);
	}

	public static void StartConnect()
	{
		if (Obj == null || Obj.m_bConnected)
			return;
		Obj.m_bConnected = true;
		Obj.StartCoroutine(Obj.Post("rooms", null, Obj.OnRooms));
		Obj.StartCoroutine(Obj.Post("join", Form("room_id", GamePlay.data.Player.MyGuildId), Obj.OnJoined));
		Obj.StartCoroutine(Obj.Poll());
	}

	public static Smsg getLatedMsg()
	{
		return s_latestMsg;
	}

	public static Smsg getLatedGuildMsg()
	{
		return s_latestGuildMsg;
	}

	public void joinroom(int nRoomId)
	{
		lastid = nRoomId;
		StartCoroutine(Post("join", Form("room_id", nRoomId), OnJoined));
	}

	/// <summary>
	/// Tells the arena room of the player's new title, with its data.
	/// </summary>
	public void say_arena(string strMsg, string strData, string strName)
	{
		WWWForm form = Form("room_type", "arena", "msg", strMsg, "data", strData, "name", strName);
		StartCoroutine(Post("say", form, null));
	}

	IEnumerator Poll()
	{
		while (true)
		{
			yield return new WaitForSeconds(POLL_TIME);
			WWWForm form = Form("after", m_nLastMsgId, "room_id", lastid, "guild_id", GamePlay.data.Player.MyGuildId);
			yield return Post("hear", form, OnHeard);
		}
	}

	static WWWForm Form(params object[] kv)
	{
		WWWForm form = new WWWForm();
		for (int i = 0; i + 1 < kv.Length; i += 2)
			form.AddField(kv[i].ToString(), kv[i + 1].ToString());
		return form;
	}

	IEnumerator Post(string strAction, WWWForm form, Action<JsonData> acDone)
	{
		UnityWebRequest req = UnityWebRequest.Post(url + strAction, form ?? new WWWForm());
		yield return req.SendWebRequest();
		if (req.error != null)
			Debug.Log("socketmanager " + strAction + ": " + req.error);
		else if (acDone != null)
			acDone(JsonMapper.ToObject(req.downloadHandler.text));
	}

	void OnRooms(JsonData js)
	{
		List<Sroom> list = new List<Sroom>();
		for (int i = 0; i < js.Count; i++)
			list.Add(new Sroom(js[i]));
		if (myonroomload != null)
			myonroomload(list);
	}

	void OnJoined(JsonData js)
	{
		Smsg msgNewest = null;
		for (int i = 0; i < js.Count; i++)
			msgNewest = Keep(new Smsg(js[i]));
		if (msgNewest != null && myonroomjoined != null)
			myonroomjoined(msgNewest);
	}

	void OnHeard(JsonData js)
	{
		for (int i = 0; i < js.Count; i++)
		{
			Smsg msg = Keep(new Smsg(js[i]));
			if (msg.room_type == "guild")
				m_bGuildMsgNoti = true;
			if (myOnhearSomething != null)
				myOnhearSomething(msg);
		}
	}

	Smsg Keep(Smsg msg)
	{
		m_nLastMsgId = Math.Max(m_nLastMsgId, msg.id);
		if (msg.room_type == "guild")
			s_latestGuildMsg = msg;
		else if (msg.room_type == "public")
			s_latestMsg = msg;
		return msg;
	}
}
