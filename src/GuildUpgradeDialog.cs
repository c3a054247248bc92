/*
 * Shows a guild's level, points, capacity, upgrade materials and upkeep countdown above three
 * tabs: buff, material and upkeep. SetUpgradeInfo stores the guild id and callback and requests
 * the upgrade info. The response keeps the "guild_itm" and "guild_info" JSON, and a coroutine
 * waits for Start to wire the UI before UpdateGuildUpgradeSlot fills it. Upgrade, close and tab
 * clicks each ask the buff box to save its changes first and continue in its callback. The buff
 * and material tabs return fresh guild JSON through GuildInfoCB and GuildInfoInvCB, which redraw
 * the whole dialog.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuildUpgradeDialog : MonoBehaviour
{
    HudInput btClose;
    HudInput btUpgrade;			//upgrade_info/bt_upgrade


    TextMesh textGuildName;
    TypogenicText textLevel;
    TypogenicText textGuildCapacity;	//upgrade_info/capacity_box/text_capacity
    TypogenicText textGuildPoint;
    TypogenicText textLvUpLevel;
    TypogenicText textNextLevel;
    TypogenicText textPointToNextLv;
    TypogenicText m_TextRefreshTime;

    GuildEmblem guildIcon;			//guild_icon
    Transform tExpBar;

    int m_nCurrentMember = 0;
    int m_nMaxMember = 0;
    int m_nGuildLv;
    int m_nGuildPoint;

    /// <summary>
    /// Stays -1 until SetUpgradeInfo supplies the id used by every server call here.
    /// </summary>
    int m_nGuildId = -1;
    /// <summary>
    /// Set as the last step of Start; CheckGetGuildInfoList waits on it, so a response that arrives
    /// early cannot touch UI references that are not yet assigned.
    /// </summary>
    bool m_bSubStartDone = false;
    /// <summary>
    /// Latest "guild_itm" JSON, loaded into myGuildItemInvetory on each redraw.
    /// </summary>
    internal JsonData m_jsGuildItem;
    /// <summary>
    /// Latest "guild_info" JSON, read by every redraw and handed to the caller in EndDialog.
    /// </summary>
    internal JsonData m_jsGuildInfo;

    SpriteRenderer[] m_sprUpgradeItm;		//upgrade_info/upgrade_mat/img_mat_1
    TypogenicText[] m_sprUpgradeItmTextNum;				//upgrade_info/upgrade_mat/img_mat_2/text_num
    /// <summary>
    /// One instance reused across redraws and shared with the material and upkeep tabs.
    /// </summary>
    GuildItemInvetoryData myGuildItemInvetory = new GuildItemInvetoryData();

    GameObject m_gUpgradeInfoGroup;		//upgrade_info
    /// <summary>
    /// Upgrading also needs m_bHaveEnoughtGuildPoint, an officer position and a next level;
    /// UpdateButtonUpdateClickAble checks all four.
    /// </summary>
    bool m_bHaveEnoughtItem = false;
    bool m_bHaveEnoughtGuildPoint = false;

    Action<JsonData> m_actDoneCallBack;
    /// <summary>
    /// Selected tab, 0 buff, 1 material, 2 upkeep, matching the slots of m_btType and
    /// m_arrDlgGroup; the default 0 opens the buff tab.
    /// </summary>
    int m_nType;
    GameObject[] m_arrDlgGroup;
    HudInput[] m_btType;

    GuildBuffBox m_GuildBuffBox;
    GuildMaterialBox m_GuildMaterialBox;
    GuildUpkeepBox m_GuildUpkeepBox;

    /// <summary>
    /// UTC time of the next upkeep, built from "tax_time".
    /// </summary>
    DateTime m_refreshDate;

    void Start()
    {
        btClose = transform.Find("DLG/bt_close").GetComponent<HudInput>();
        btClose.SetMouseUpCallback(CBCloseClick);

        btUpgrade = transform.Find("DLG/upgrade_info/bt_upgrade").GetComponent<HudInput>();
        // Kept disabled until a redraw shows the upgrade is allowed.
        btUpgrade.m_bEnable = false;
        btUpgrade.SetMouseUpCallback(CBUpgradeClick);

        guildIcon = transform.Find("DLG/upgrade_info/guild_icon").GetComponent<GuildEmblem>();

        textGuildName = transform.Find("DLG/upgrade_info/text_guild_name").GetComponent<TextMesh>();
        textGuildName.text = string.Empty;
        textLevel = transform.Find("DLG/upgrade_info/text_guild_lv").GetComponent<TypogenicText>();
        textLevel.Text = string.Empty;
        textGuildPoint = transform.Find("DLG/upgrade_info/guild_point_box/text_guild_point").GetComponent<TypogenicText>();
        textGuildPoint.Text = string.Empty;
        textGuildCapacity = transform.Find("DLG/upgrade_info/capacity_box/text_capacity").GetComponent<TypogenicText>();
        textGuildCapacity.Text = string.Empty;
        tExpBar = transform.Find("DLG/upgrade_info/exp_bar/exp_bar_current");

        textLvUpLevel = transform.Find("DLG/upgrade_info/lv_up_guild/text_current_lv").GetComponent<TypogenicText>();
        textLvUpLevel.Text = string.Empty;
        textNextLevel = transform.Find("DLG/upgrade_info/lv_up_guild/text_next_lv").GetComponent<TypogenicText>();
        textNextLevel.Text = string.Empty;
        textPointToNextLv = transform.Find("DLG/upgrade_info/lv_up_guild/text_guild_point").GetComponent<TypogenicText>();
        textPointToNextLv.Text = string.Empty;

        m_gUpgradeInfoGroup = transform.Find("DLG/upgrade_info").gameObject;
        // Hidden until the first server data fills it.
        m_gUpgradeInfoGroup.SetActive(false);

        m_GuildBuffBox = transform.Find("DLG/dialog_buff").GetComponent<GuildBuffBox>();
        m_GuildMaterialBox = transform.Find("DLG/dialog_material").GetComponent<GuildMaterialBox>();
        m_GuildUpkeepBox = transform.Find("DLG/dialog_upkeep").GetComponent<GuildUpkeepBox>();

        // The arrays are sized from the bottom bar's child count; slots 0, 1 and 2 pair each tab
        // button with its panel by index.
        int nTypeNum = transform.Find("DLG/bottom_bar").childCount;
        m_btType = new HudInput[nTypeNum];
        m_arrDlgGroup = new GameObject[nTypeNum];

        m_btType[0] = transform.Find("DLG/bottom_bar/bt_buff").GetComponent<HudInput>();
        m_arrDlgGroup[0] = transform.Find("DLG/dialog_buff").gameObject;
        m_btType[1] = transform.Find("DLG/bottom_bar/bt_material").GetComponent<HudInput>();
        m_arrDlgGroup[1] = transform.Find("DLG/dialog_material").gameObject;
        m_btType[2] = transform.Find("DLG/bottom_bar/bt_upkeep").GetComponent<HudInput>();
        m_arrDlgGroup[2] = transform.Find("DLG/dialog_upkeep").gameObject;
        for (int i = 0; i < m_btType.Length; i++)
        {
            m_btType[i].SetMouseUpCallback(OnClickChangeTab);
        }
        m_TextRefreshTime = transform.Find("DLG/text_time").GetComponent<TypogenicText>();

        // Highlights the default tab before any data arrives.
        UpdateButtonTypeSelected();

        m_bSubStartDone = true;
    }
    #region UpdateCountDown
    void Update()
    {
        CountTime();
    }
    #endregion

    /// <summary>
    /// The upgrade request goes out only after the buff box's save callback runs.
    /// </summary>
    void CBUpgradeClick(GameObject go)
    {
        m_GuildBuffBox.SaveBuffChangeAndClose(CBUpgradeClickAfterSave);
    }

    void CBUpgradeClickAfterSave()
    {
        // The response goes to the same handler as the info request, so the dialog redraws with
        // the upgraded guild.
        CallService.Use(this).UpgradeGuild(CBGetGuildUpgradeInfoDone, m_nGuildId);
    }

    void CBCloseClick(GameObject go)
    {
        m_GuildBuffBox.SaveBuffChangeAndClose(CBCloseClickAfterSave);
        
    }

    void CBCloseClickAfterSave()
    {
        // If a server call is still running, the close click does nothing and the out animation
        // does not play.
        if (!CallService.Use(this).IsLoading())
        {
            GetComponent<Animator>().Play("dialogOut");
        }
    }

    public void dlgReady()
    {

    }

    void CheckSetUpgradeInfo()
    {
        CallService.Use(this).GetGuildUpgradeInfo(CBGetGuildUpgradeInfoDone, m_nGuildId);
    }


    public IEnumerator CheckGetGuildInfoList()
    {
        while (!m_bSubStartDone)
        {
            yield return new WaitForEndOfFrame();
        }
        UpdateGuildUpgradeSlot();
    }

    /// <summary>
    /// Hands the last guild info to the caller's callback, then destroys the dialog.
    /// </summary>
    public void EndDialog()
    {
        if (m_actDoneCallBack != null)
        {
            m_actDoneCallBack(m_jsGuildInfo);
        }
        Destroy(gameObject);
    }

    public void SetUpgradeInfo(int nGuildId, Action<JsonData> doneCallBack)
    {
        m_nGuildId = nGuildId;
        m_actDoneCallBack = doneCallBack;
        CheckSetUpgradeInfo();
    }

    void CBGetGuildUpgradeInfoDone(bool bAccess, string result)
    {
        if (bAccess)
        {
            JsonReader jsReader = new JsonReader(result);
            JsonData jsData = JsonMapper.ToObject(jsReader);

            // Any other status leaves the dialog as it was, with no message.
            if (jsData["status"].ToString() == "1")
            {
                JsonData jsImplData = jsData["data"];

                m_jsGuildItem = jsImplData["guild_itm"];
                m_jsGuildInfo = jsImplData["guild_info"];

                if (GameUtil.JsonDataContainsKey(jsImplData, "myinfo"))
                {
                    JsonData jsMyInfo = jsImplData["myinfo"];
                    GamePlay.data.Player.UpdateMyGuildInfo(jsMyInfo);
                }
                else
                {
                    GamePlay.data.Player.ResetMyGuildInfo();
                }

                // The redraw is deferred to the coroutine so it waits for Start.
                StartCoroutine(CheckGetGuildInfoList());
            }
        }
        else
        {
            GameUtil.ShowMessageBox(GameUtil.TEXT("ERROR"), GameUtil.TEXT("alert_access_server_fail"), null, "UI_12");
        }
    }

    public void UpdateGuildUpgradeSlot()
    {
        m_gUpgradeInfoGroup.SetActive(true);
        guildIcon.m_guildIconId = int.Parse(m_jsGuildInfo["emblem_id"].ToString());
        guildIcon.ShowGuildIconPic();
        textGuildName.text = m_jsGuildInfo["name"].ToString();

        m_nGuildLv = int.Parse(m_jsGuildInfo["level"].ToString());
        textLevel.Text = GameUtil.TEXT("guild_info_lv", m_nGuildLv);
        m_nCurrentMember = int.Parse(m_jsGuildInfo["num_member"].ToString());
        m_nMaxMember = int.Parse(m_jsGuildInfo["max_member"].ToString());
        textGuildCapacity.Text = m_nCurrentMember + " / " + m_nMaxMember;

        m_nGuildPoint = int.Parse(m_jsGuildInfo["point"].ToString());
        textGuildPoint.Text = m_nGuildPoint.ToString();

        //----Set Xp
        int nAllXpToNextLv = GamePlay.data.Player.GuildPointToNextLv(m_nGuildLv);
        // Ratio of points held to points needed; 750 of 1000 gives 0.75, scaling the bar to three
        // quarters.
        float fTxp = (float)m_nGuildPoint / (float)nAllXpToNextLv;
        // Reset on each redraw so a level-up or spent points cannot leave it set.
        m_bHaveEnoughtGuildPoint = false;

        // A zero requirement would divide by zero, so the bar is shown full instead.
        if (nAllXpToNextLv == 0 || fTxp > 1f)
        {
            fTxp = 1f;
        }
        else if (fTxp < 0f)
        {
            fTxp = 0f;
        }

        tExpBar.localScale = new Vector3(fTxp, tExpBar.localScale.y, tExpBar.localScale.z);

        if (GamePlay.data.Player.GuildHasNextLv(m_nGuildLv))
        {
            textLvUpLevel.Text = GameUtil.TEXT("guild_info_lv", m_nGuildLv);
            textNextLevel.Text = GameUtil.TEXT("guild_info_lv", m_nGuildLv + 1);

            // Short of the requirement the held points show in red, for example 750 / 1,000, and
            // the flag stays false. At exactly the requirement the ratio is 1, so the flag is set.
            if (fTxp < 1f)
            {
                textPointToNextLv.Text = "<#FF0000FF>" + GameUtil.COMMA_NUM(m_nGuildPoint) + "</> / " + GameUtil.COMMA_NUM(nAllXpToNextLv);
            }
            else
            {
                textPointToNextLv.Text = GameUtil.COMMA_NUM(m_nGuildPoint) + " / " + GameUtil.COMMA_NUM(nAllXpToNextLv);
                m_bHaveEnoughtGuildPoint = true;
            }
        }
        else
        {
            // With no next level the whole level-up box is hidden.
            textLvUpLevel.transform.parent.gameObject.SetActive(false);
        }

        // Ten material slots, found by name from img_mat_1 to img_mat_10.
        m_sprUpgradeItm = new SpriteRenderer[10];
        m_sprUpgradeItmTextNum = new TypogenicText[10];

        myGuildItemInvetory.Load(m_jsGuildItem, m_jsGuildInfo["max_inv"]);
        // Starts true and is cleared by any slot needing more than is held; a level with no
        // material slots leaves it true.
        m_bHaveEnoughtItem = true;

        for (int i = 0; i < 10; i++)
        {
            m_sprUpgradeItm[i] = transform.Find("DLG/upgrade_info/upgrade_mat/img_mat_" + (i + 1)).GetComponent<SpriteRenderer>();
            m_sprUpgradeItmTextNum[i] = transform.Find("DLG/upgrade_info/upgrade_mat/img_mat_" + (i + 1) + "/text_num").GetComponent<TypogenicText>();

            Sprite spr = GuildItemInvetoryData.GetUpgradeItmIcon(i, m_nGuildLv);
            string itmUse = GuildItemInvetoryData.GetUpgradeItmUse(i, m_nGuildLv);

            // A null sprite means this slot has no material at this level.
            if (spr == null)
            {
                m_sprUpgradeItm[i].gameObject.SetActive(false);
            }
            else
            {
                int nHaveItm = myGuildItemInvetory.getNumItm(itmUse);
                int nUseItm = GuildItemInvetoryData.GetUpgradeItemIdNumUse(i, m_nGuildLv);
                m_sprUpgradeItmTextNum[i].Text = string.Empty + nHaveItm + "/" + nUseItm;
                // Holding 3 of 5 required shows "3/5" in red and greys the icon.
                if (nUseItm > nHaveItm)
                {
                    m_bHaveEnoughtItem = false;
                    m_sprUpgradeItmTextNum[i].ColorBottomLeft = Color.red;
                    m_sprUpgradeItm[i].color = new Color(0.7f, 0.7f, 0.7f);
                }
                else
                {
                    m_sprUpgradeItmTextNum[i].ColorBottomLeft = Color.white;
                    m_sprUpgradeItm[i].color = Color.white;
                }

                m_sprUpgradeItm[i].gameObject.SetActive(true);
            }

            m_sprUpgradeItm[i].sprite = spr;
        }

        UpdateButtonUpdateClickAble();

        DateTime UTCBaseTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // tax_time is read as seconds since the Unix epoch in UTC, matching the UTC clock that
        // CountTime compares against.
        double unixTime = double.Parse(m_jsGuildInfo["tax_time"].ToString());
        m_refreshDate = UTCBaseTime.AddSeconds(unixTime);  
        CountTime();

        // Also redraws the selected tab with the new level, members, points and inventory.
        UpdateDlg(m_nType);
    }

    void UpdateButtonUpdateClickAble()
    {
        // A MyGuildPos of 0 blocks upgrading whatever points and materials are held.
        if (GamePlay.data.Player.MyGuildPos != 0 && GamePlay.data.Player.GuildHasNextLv(m_nGuildLv) && m_bHaveEnoughtItem && m_bHaveEnoughtGuildPoint)
        {
            btUpgrade.m_bEnable = true;
            GameUtil.UpdateBtnSelected(btUpgrade, Color.white);
        }
        else
        {
            btUpgrade.m_bEnable = false;
            GameUtil.UpdateBtnSelected(btUpgrade, new Color(0.6f, 0.6f, 0.6f, 0.6f));
        }
    }

    void UpdateDlg(int nType)
    {
        // Each tab gets different inputs: buff gets the "buff" JSON and GuildInfoCB, material gets
        // the inventory and GuildInfoInvCB, and upkeep gets no callback.
        UpdateShowDlg(nType);
        if (nType == 0)
        {
            m_GuildBuffBox.CheckUpdateBuffInfo(m_nGuildLv, m_nGuildId, m_nCurrentMember, m_jsGuildInfo["buff"], GuildInfoCB);
        }
        if (nType == 1)
        {
            m_GuildMaterialBox.CheckUpdateGuildMaterialInfo(m_nGuildId, myGuildItemInvetory, GuildInfoInvCB);
        }
        if (nType == 2)
        {
            m_GuildUpkeepBox.CheckUpdateUpkeepInfo(m_nGuildLv, m_nGuildId, m_nCurrentMember, m_nGuildPoint, myGuildItemInvetory);
        }
    }

    void UpdateShowDlg(int nType)
    {
        for (int i = 0; i < m_btType.Length; i++)
        {
            if (nType == i)
            {
                if (m_arrDlgGroup[i] != null)
                {
                    m_arrDlgGroup[i].SetActive(true);
                }
            }
            else
            {
                if (m_arrDlgGroup[i] != null)
                {
                    m_arrDlgGroup[i].SetActive(false);
                }
            }
        }
    }

    void UpdateButtonTypeSelected()
    {
        for (int i = 0; i < m_btType.Length; i++)
        {
            if (m_nType == i)
            {

                GameUtil.UpdateBtnSelected(m_btType[i], Color.white);
            }
            else
            {
                GameUtil.UpdateBtnSelected(m_btType[i], new Color(0.6f, 0.6f, 0.6f, 0.6f));
            }
        }
    }

    void OnClickChangeTab(GameObject go)
    {
        // If no button matches, m_nType keeps its previous tab.
        for (int i = 0; i < m_btType.Length; i++)
        {
            if (go == m_btType[i].gameObject)
            {
                m_nType = i;
                break;
            }
        }
        // The tab switch waits for the buff box to save, so buff edits are stored before the buff
        // panel is hidden.
        m_GuildBuffBox.SaveBuffChangeAndClose(CBChangeTabAfterSave);
    }

    void CBChangeTabAfterSave()
    {
        UpdateButtonTypeSelected();
        // Before the first guild info arrives, its redraw shows the chosen tab.
        if (m_jsGuildInfo != null)
            UpdateDlg(m_nType);        
    }

    /// <summary>
    /// Replacing the info and redrawing keeps the header and upgrade state in step with changes
    /// made in the tab.
    /// </summary>
    void GuildInfoCB(JsonData jsGuildInfo)
    {
        m_jsGuildInfo = jsGuildInfo;
        StartCoroutine(CheckGetGuildInfoList());
    }

    void GuildInfoInvCB(JsonData jsGuildInfo, JsonData jsGuildItem)
    {
       m_jsGuildInfo = jsGuildInfo;
       m_jsGuildItem = jsGuildItem;
       StartCoroutine(CheckGetGuildInfoList());
    }

    /// <summary>
    /// Under one day left it shows hours, minutes and seconds after the upkeep label, for example 5
    /// : 03 : 09. A negative span shows the expired text in red. A day or more shows only whole
    /// days.
    /// </summary>
    void CountTime()
    {
        // Local now is converted to UTC so it compares with the UTC refresh date.
        DateTime dt = System.TimeZoneInfo.ConvertTimeToUtc(System.DateTime.Now);
        long de = m_refreshDate.Ticks - dt.Ticks;
        TimeSpan ts = new TimeSpan(de);

        string info = GameUtil.TEXT("upkeep_timeleft");
        
        if (ts.Days < 1)
        {
            if (ts.TotalSeconds < 0)
            {
                m_TextRefreshTime.ColorBottomLeft = Color.red;
                info = GameUtil.TEXT("gift_box_expire");
            }
            else
            {
                m_TextRefreshTime.ColorBottomLeft = Color.white;
                info += (int)ts.TotalHours + " : ";
                info += ts.Minutes.ToString("00") + " : ";
                info += ts.Seconds.ToString("00");
            }

        }
        else
        {
            m_TextRefreshTime.ColorBottomLeft = Color.white;
            info = GameUtil.TEXT("upkeep_timeleft_day", ts.Days);
        }
        m_TextRefreshTime.Text = info;
    }
}
