/*
 * Arena matchmaking dialog with two tabs: rivals to fight and past battles, both loaded from the
 * server through CallService into one shared list. dlgReady builds the tab buttons, requests the
 * current tab's data and sets m_bReady; only after that does Update start polling buttons. Each
 * response callback stores its JSON and calls an UpdateItemSlot method, which sets m_jsData and
 * the row count before InitItem builds rows through GetListItem and UpdateListItem. m_nType picks
 * the request, the row prefab and the row component, so it has to agree with what m_jsData holds.
 */
using UnityEngine;
using Tacticsoft;
using LitJson;

public class ArenaMatchingBox : GameListView
{
    #region Logic Member Variables
    private System.Action m_acClose;
    private HudInput m_btBack;
    private HudInput m_btMessage;
    /// <summary>
    /// Tab buttons: index 0 is matching and 1 is history, the same values m_nType takes. The array
    /// is filled only in dlgReady.
    /// </summary>
    private HudInput[] m_btType;
    private JsonData m_jsMatching;
    private JsonData m_jsArenaHistory;
    /// <summary>
    /// Rows currently shown: either the rival_team list from the matching response or the arena
    /// history list, whichever UpdateItemSlot method ran last.
    /// </summary>
    private JsonData m_jsData;
    private int m_nType = 0;

    /// <summary>
    /// Set at the end of dlgReady. Update does nothing until then, because m_btType is still null
    /// before that.
    /// </summary>
    private bool m_bReady = false;
    private TaunBoxMessageSelector m_tauntBox = null;
    private TypogenicText m_textTauntUse;
    #endregion

    #region Overriden methods of GameListView
    protected override void SubStart()
    {
        if (!ABLoader.IsReady())
            return;

        m_btBack = transform.Find("DLG/bt_close").GetComponent<HudInput>();
        m_btMessage = transform.Find("DLG/bt_message").GetComponent<HudInput>();
        m_textTauntUse = transform.Find("DLG/bt_message/text_taunt").GetComponent<TypogenicText>();

        m_btMessage.SetMouseUpCallback(OnMessageClick);

        new YourBattleInfo(transform.Find("DLG/YourBattleInfo"), GamePlay.GetTeam(9), m_nYourCurrentRank);
        ShowCurrentMessage();
    }

    public override void UpdateListItem(GameListItem goList)
    {
        // An id outside 0..m_nDataCount-1 means the view asked for more rows than there is data,
        // so the row is hidden instead of indexing past the end of the JSON array.
        if (goList.ItemId >= m_nDataCount || goList.ItemId < 0)
        {
            goList.gameObject.SetActive(false);
            return;
        }

        goList.gameObject.SetActive(true);
        HudInput[] btInput = goList.GetComponentsInChildren<HudInput>();
        if (btInput != null)
            foreach (HudInput input in btInput)
                input.m_bEnable = true;

        if (m_nType == 0)
        {
            ArenaMatchingBar tmp = goList.GetComponent<ArenaMatchingBar>();
            tmp.Init(m_jsData[tmp.ItemId]);
            tmp.SetAcceptCallBack(CBAcceptItem);
        }
        else
        {
            ArenaHistoryBar tmp = goList.GetComponent<ArenaHistoryBar>();
            tmp.Init(m_jsData[tmp.ItemId], 1);
        }
    }

    public override GameObject GetListItem()
    {
        UnityEngine.GameObject objTmp;
        if (m_nType == 0)
        {
            objTmp = (UnityEngine.GameObject)Instantiate(Resources.Load("UI/arena/ArenaMatchingBar"));
        }
        else
        {
            objTmp = (UnityEngine.GameObject)Instantiate(Resources.Load("UI/arena/ArenaHistoryBar"));
        }

        return objTmp;
    }
    #endregion

    #region Local Functions
    private void UpdateButtonType()
    {
        for (int i = 0; i < m_btType.Length; i++)
        {
            if (m_nType == i)
                GameUtil.UpdateBtnSelected(m_btType[i], Color.white);
            else
                GameUtil.UpdateBtnSelected(m_btType[i], Color.grey);
        }
    }

    private void Update()
    {
        if (!ABLoader.IsReady() || !m_bReady)
            return;

        // While a request is in flight, tab clicks are cleared and dropped, so a tap made during
        // loading does not switch tabs once loading ends.
        if (CallService.Use(this).IsLoading())
        {
            for (int i = 0; i < m_btType.Length; i++)
                m_btType[i].ClearBtn();
            return;
        }

        // The back button only starts the close animation; the dialog itself is destroyed by
        // EndDialog.
        if (m_btBack.Up)
            GetComponent<Animator>().Play("dialogOut");

        for (int i = 0; i < m_btType.Length; i++)
        {
            // A click on the tab already shown is ignored. A click on the other tab requests that
            // tab's data; m_nType and the buttons follow once its rows arrive.
            if (m_btType[i].Up && m_nType != i)
            {
                if (i == 0)
                    CallService.Use(this).Matching(CBGetMatchingDone);
                else
                    CallService.Use(this).ArenaHistory(CBGetHistoryDone);
            }

            m_btType[i].ClearBtn();
        }

        m_btBack.ClearBtn();
    }

    private void CBGetMatchingDone(bool bAccess, string result)
    {
        if (bAccess == true)
        {
            var reader = new JsonReader(result);
            var js = JsonMapper.ToObject(reader);
            // A reply whose status is anything but "1" is dropped without a message, and the list
            // stays as it was. Only a failed connection shows the error box.
            if (js["status"].ToString() == "1")
            {
                var data = js["data"];
                m_jsMatching = data["gameplay_data"];

                UpdateItemSlot_Matching();
            }
        }
        else
        {
            GameUtil.ShowMessageBox(GameUtil.TEXT("ERROR"), GameUtil.TEXT("alert_access_server_fail"), null, "UI_12");
        }
    }

    private void CBGetHistoryDone(bool bAccess, string result)
    {
        if (bAccess == true)
        {
            var reader = new JsonReader(result);
            var js = JsonMapper.ToObject(reader);
            if (js["status"].ToString() == "1")
            {
                var data = js["data"];

                // The history reply also carries save data, which is merged into the game save
                // before the history rows are read.
                GamePlay.data.UpdateGameSave(data, true);
                m_jsArenaHistory = data["arena_history"];

                UpdateItemSlot_History();
            }
        }
        else
        {
            GameUtil.ShowMessageBox(GameUtil.TEXT("ERROR"), GameUtil.TEXT("alert_access_server_fail"), null, "UI_12");
        }
    }

    public void UpdateItemSlot_Matching()
    {
        m_nType = 0;
        UpdateButtonType();
        m_jsData = m_jsMatching["rival_team"];
        m_nDataCount = m_jsData.Count;
        m_nNumColInRow = 1;
        m_fOffsetY = 0.01f;
        InitItem(true);
    }

    public void UpdateItemSlot_History()
    {
        m_nType = 1;
        UpdateButtonType();
        m_jsData = m_jsArenaHistory;
        m_nDataCount = m_jsData.Count;
        m_nNumColInRow = 1;
        m_fOffsetY = 0.01f;
        InitItem(true);
    }

    #endregion

    #region Global Functions
    //called when this dialog is destroyed
    public void SetCloseCB(System.Action ac)
    {
        m_acClose = ac;
    }

    private void CBAcceptItem()
    {
    }

    public void EndDialog()
    {
        // Destroy takes effect at the end of the frame, so the close callback runs while the
        // dialog still exists.
        Destroy(gameObject);
        if (m_acClose != null)
            m_acClose();
    }

    public void dlgReady()
    {
        m_btType = new HudInput[2];
        m_btType[0] = transform.Find("DLG/bt_match").GetComponent<HudInput>();
        m_btType[1] = transform.Find("DLG/bt_history").GetComponent<HudInput>();

        if (m_nType == 0)
            CallService.Use(this).Matching(CBGetMatchingDone);
        else
            CallService.Use(this).ArenaHistory(CBGetHistoryDone);
        UpdateButtonType();
        m_bReady = true;
    }
    #endregion

    void OnMessageClick(GameObject go)
    {
        // Dragging the list is turned off while the taunt selector is open and turned back on when
        // it closes.
        m_Drag.bProcess = false;
        UnityEngine.GameObject objTmp = (UnityEngine.GameObject)Instantiate(Resources.Load("UI/arena/TauntMessageSelectorBox"));
        m_tauntBox = objTmp.GetComponent<TaunBoxMessageSelector>();
        m_tauntBox.m_acOnClose = OnTauntSelectorClose;
    }

    void OnTauntSelectorClose(int nSelect)
    {
        m_Drag.bProcess = true;
        // The label is refreshed from the player's saved taunt, not from the selection index
        // passed in.
        ShowCurrentMessage();
    }

    void ShowCurrentMessage()
    {
        string strMessage = GamePlay.data.Player.OffenceTaunt;

        // Taunts longer than 15 characters are cut: a 20-character taunt keeps its first 15
        // characters followed by ". . .", and the whole label is then uppercased.
        if (strMessage.Length > 15)
        {
            strMessage = strMessage.Substring(0, 15);
            strMessage += ". . .";
        }

        m_textTauntUse.Text = strMessage.ToUpper();
    }

    internal int m_nYourCurrentRank;
    class YourBattleInfo
    {
        private Transform m_tf;
        public YourBattleInfo(Transform tf, TeamSlot tslot, int nRank)
        {
            m_tf = tf;
            TypogenicText textTmp = m_tf.Find("text_rank").GetComponent<TypogenicText>();
            TypogenicText textPower = m_tf.Find("text_battle_power").GetComponent<TypogenicText>();
            textTmp.Text = string.Empty + nRank;
            textPower.Text = string.Empty + tslot.GetBattlePower();
        }
    }
}
