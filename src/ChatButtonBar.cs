/*
 * Shows the newest chat message for the current room type in a child ChatUIListItem and drives a
 * notification marker. Start makes sure a socketmanager exists, connects it and subscribes to its
 * room-load, room-joined and message events. Each message handler filters by
 * ChatBox.s_nRoomTypeMode: 0 shows public rooms and 1 shows guild rooms. The room list and the
 * mode live in static ChatBox fields shared with other chat UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ChatButtonBar : MonoBehaviour
{
    private ChatUIListItem m_chatShow;
    private GameObject m_gGuildChatNoti;
    void Start()
    {
        if (!ABLoader.IsReady())
            return;

        if (socketmanager.Obj == null)
        {
            // The URL is written onto the loaded prefab before Instantiate, so the new instance
            // starts with it; one server name swaps in a fixed host.
            GameObject socket = (GameObject)Resources.Load("UI/chat/socketmanager");
            socket.GetComponent<socketmanager>().url = GameVersion.version.chat_host;
            if(CallService.m_strServer.Equals("thaidev"))
                socket.GetComponent<socketmanager>().url = "http://chat-api.example:1299/";
            Instantiate(socket);
        }

        socketmanager.StartConnect();
        socketmanager.Obj.myonroomload += OnRoomLoad;
        socketmanager.Obj.myonroomjoined += OnJoinRoom;
        socketmanager.Obj.myOnhearSomething += OnHear;
        m_chatShow = GetComponentInChildren<ChatUIListItem>();
        UpdateRoomLatest();
        m_gGuildChatNoti = transform.Find("noti").gameObject;
        // Plain assignment replaces any callback ChatBox held before, so ChatBox refreshes this
        // bar.
        ChatBox.CBUpdateRoomLatest = UpdateRoomLatest;
    }

    private void Update()
    {
        if (m_gGuildChatNoti == null)
            return;
        // In mode 0 the marker mirrors socketmanager.m_bGuildMsgNoti; in any other mode the marker
        // is hidden and the flag is cleared.
        if (ChatBox.s_nRoomTypeMode == 0)
        {
            m_gGuildChatNoti.SetActive(socketmanager.m_bGuildMsgNoti);
        }
        else
        {
            m_gGuildChatNoti.SetActive(false);
            socketmanager.m_bGuildMsgNoti = false;
        }
    }

    private void OnRoomLoad(List<Sroom> lRoom)
    {
        ChatBox.m_listRoom = lRoom;
        string strTemp = string.Empty;
        Debug.Log("rooms loaded chat bt: socketmanager.lastid =" + socketmanager.lastid);
        // Only when lastid is -999 does loading the room list force public mode and join the first
        // room.
        if (socketmanager.lastid == -999)
        {
            Debug.Log("rooms loaded chat bt: -999");
            ChatBox.s_nRoomTypeMode = 0;
            JoinRoom(0);
        }
    }

    private void OnJoinRoom(Smsg msg)
    {
        if (ChatBox.s_nRoomTypeMode == 0)
        {
            if (msg.room_type.Equals("public"))
                m_chatShow.UpdateMsg(msg);
        } else if (ChatBox.s_nRoomTypeMode == 1)
        {
            if (msg.room_type.Equals("guild"))
                m_chatShow.UpdateMsg(msg);
        }
    }

    void OnHear(Smsg msg)
    {
        
        // Same filter as OnJoinRoom: messages of other room types are dropped, and modes other
        // than 0 and 1 show nothing.
        if (ChatBox.s_nRoomTypeMode == 0)
        {
            if (msg.room_type.Equals("public"))
                m_chatShow.UpdateMsg(msg);
        }
        else if (ChatBox.s_nRoomTypeMode == 1)
        {
            if (msg.room_type.Equals("guild"))
                m_chatShow.UpdateMsg(msg);
        }
    }

    private void JoinRoom(int nRoom)
    {
        // Expects ChatBox.m_listRoom to hold at least nRoom + 1 rooms; indexing an empty list
        // throws here.
        Debug.Log("rooms loaded chat bt : ChatBox.m_listRoom[nRoom].id  = " + ChatBox.m_listRoom[nRoom].id);
        socketmanager.Obj.joinroom(ChatBox.m_listRoom[nRoom].id);
        Debug.Log("join to room " + ChatBox.m_listRoom[nRoom].name);
    }

    private void UpdateRoomLatest()
    {
        Smsg msg = null;
        // Picks the cached latest public or guild message; with no cached message, or any other
        // mode, the shown item is left unchanged.
        if (ChatBox.s_nRoomTypeMode == 0)
            msg = socketmanager.getLatedMsg();
        else if (ChatBox.s_nRoomTypeMode == 1)
            msg = socketmanager.getLatedGuildMsg();
        if (msg != null)
        {
            m_chatShow.UpdateMsg(msg);
        }
    }

    private void OnDestroy()
    {
        // This matches the early return in Start, where nothing was subscribed. Otherwise the
        // handlers are removed so the longer-lived socketmanager and ChatBox stop calling into a
        // destroyed bar.
        if (!ABLoader.IsReady())
            return;
        if (socketmanager.Obj != null)
        {
            socketmanager.Obj.myonroomload -= OnRoomLoad;
            socketmanager.Obj.myonroomjoined -= OnJoinRoom;
            socketmanager.Obj.myOnhearSomething -= OnHear;
        }
        ChatBox.CBUpdateRoomLatest -= UpdateRoomLatest;
    }
}
