/*
 * Arena leaderboard dialog with two independent rows of tabs: m_nType picks weekly (0) or
 * championship (1), and m_nGroupType picks individual (0) or guild (1). Any tab change refetches
 * the whole rank reply for the current group through ArenaRank or GuildArenaRank. CBGetRankDone
 * then stores the reply in m_jsRank, rebuilds the list for the current period and refreshes the
 * viewer's own panel. GetListItem and UpdateListItem branch on the same two fields, so the prefab,
 * the row component and the JSON list follow the tabs as they stand when rows are built.
 */
using UnityEngine;
using Tacticsoft;
using LitJson;

public class ArenaRankBox : GameListView
{
    #region Logic Member Variables
    private System.Action m_acClose;
    private HudInput m_btBack;
    private HudInput[] m_btType;
    private HudInput[] m_btGroupType;
    /// <summary>
    /// One reply object holding both period lists, weekly_rank and legen_rank, plus the viewer's
    /// entries your_rank and your_legen_rank. It is the guild_rank part of the reply for guilds and
    /// the arena_rank part otherwise.
    /// </summary>
    private JsonData m_jsRank;
    private bool bReady = false;

    /// <summary>
    /// 0 is weekly, 1 is championship.
    /// </summary>
    private int m_nType = 0;
    /// <summary>
    /// 0 is individual, 1 is guild.
    /// </summary>
    private int m_nGroupType = 0;
    #endregion

    #region Overriden methods of GameListView
    protected override void SubStart()
    {
        // Buttons are looked up only when the asset loader is ready; Update checks the same
        // condition before touching them.
        if (!ABLoader.IsReady())
            return;

        m_btBack = transform.Find("DLG/bt_close").GetComponent<HudInput>();

        m_btType = new HudInput[2];
        m_btType[0] = transform.Find("DLG/bt_weekly").GetComponent<HudInput>();
        m_btType[1] = transform.Find("DLG/bt_championship").GetComponent<HudInput>();

        m_btGroupType = new HudInput[2];
        m_btGroupType[0] = transform.Find("DLG/bt_individual").GetComponent<HudInput>();
        m_btGroupType[1] = transform.Find("DLG/bt_guild").GetComponent<HudInput>();
        UpdateButtonType();
    }

    public override void UpdateListItem(GameListItem goList)
    {
        // A row id past the end of the current list, or a negative one, hides the row instead of
        // indexing the JSON array.
        if (goList.ItemId >= m_nDataCount || goList.ItemId < 0)
        {
            goList.gameObject.SetActive(false);
            return;
        }

        goList.gameObject.SetActive(true);

        if (m_nType == 0)
        {
            if (m_nGroupType == 0) // Individual
            {
                ArenaRankBar tmp = goList.GetComponent<ArenaRankBar>();
                JsonData js = m_jsRank["weekly_rank"];
                // The row id is passed as the rank, but the row displays the rank field from its
                // own JSON entry.
                tmp.Init(js[tmp.ItemId], tmp.ItemId);
                tmp.SetAcceptCallBack(CBAcceptItem);
            }
            else // Guild
            {
                ArenaRankGuildBar tmp = goList.GetComponent<ArenaRankGuildBar>();
                JsonData js = m_jsRank["weekly_rank"];
                tmp.Init(js[tmp.ItemId], tmp.ItemId);
                tmp.SetAcceptCallBack(CBAcceptItem);
            }
        }
        else
        {
            if (m_nGroupType == 0) // Individual
            {
                ArenaRankBar tmp = goList.GetComponent<ArenaRankBar>();
                JsonData js = m_jsRank["legen_rank"];
                tmp.Init(js[tmp.ItemId], tmp.ItemId);
                tmp.SetAcceptCallBack(CBAcceptItem);
            }
            else // Guild
            {
                ArenaRankGuildBar tmp = goList.GetComponent<ArenaRankGuildBar>();
                JsonData js = m_jsRank["legen_rank"];
                // Only guild championship rows pass true, which makes the row show season_score
                // instead of weekly_score.
                tmp.Init(js[tmp.ItemId], tmp.ItemId, true);
                tmp.SetAcceptCallBack(CBAcceptItem);
            }
        }
    }

    public override GameObject GetListItem()
    {
        UnityEngine.GameObject objTmp;
        if (m_nType == 0)
        {
            if (m_nGroupType == 0) // Individual
            {
                Debug.Log("show ArenaRankBarWeek individual");
                objTmp = (UnityEngine.GameObject)Instantiate(Resources.Load("UI/arena/ArenaRankBarWeek"));
            }
            else // Guild
            {
                Debug.Log("show ArenaRankBarWeek guild");
                objTmp = (UnityEngine.GameObject)Instantiate(Resources.Load("UI/arena/ArenaRankGuildBarWeek"));
            }
        }
        else
        {
            if(m_nGroupType == 0) // Individual
            {            
                Debug.Log("show ArenaRankBarLegend individual");
                objTmp = (UnityEngine.GameObject)Instantiate(Resources.Load("UI/arena/ArenaRankBarLegend"));
            }
            else
            {
                Debug.Log("show ArenaRankBarLegend guild");
                objTmp = (UnityEngine.GameObject)Instantiate(Resources.Load("UI/arena/ArenaRankGuildBarLegend"));
            }
        }

        return objTmp;
    }
    #endregion

    #region Local Functions
    private void UpdateButtonType()
    {
        for (int i = 0; i < m_btType.Length; i++)
        {
            // Selected tabs are drawn in white and unselected ones in a translucent grey.
            if (m_nType == i)
                GameUtil.UpdateBtnSelected(m_btType[i], Color.white);
            else
                GameUtil.UpdateBtnSelected(m_btType[i], new Color(0.6f, 0.6f, 0.6f, 0.6f));
        }

        for (int i = 0; i < m_btGroupType.Length; i++)
        {
            if (m_nGroupType == i)
                GameUtil.UpdateBtnSelected(m_btGroupType[i], Color.white);
            else
                GameUtil.UpdateBtnSelected(m_btGroupType[i], new Color(0.6f, 0.6f, 0.6f, 0.6f));
        }
    }

    private void Update()
    {
        if (!ABLoader.IsReady())
            return;

        // While a request is loading, period tab clicks are cleared and dropped, so no second
        // request starts from them.
        if (CallService.Use(this).IsLoading())
        {
            for (int i = 0; i < m_btType.Length; i++)
                m_btType[i].ClearBtn();
            return;
        }

        if (m_btBack.Up)
            GetComponent<Animator>().Play("dialogOut");

        for(int i = 0; i < m_btGroupType.Length; i++)
        {
            // Choosing the other group refetches from that group's service. The period stays as it
            // is, so the new data is shown for the same period.
            if (m_btGroupType[i].Up && m_nGroupType != i)
            {
                m_nGroupType = i;
                UpdateButtonType();
                if (m_nGroupType == 0) //for individual
                    CallService.Use(this).ArenaRank(CBGetRankDone);
                else //for guild
                    CallService.Use(this).GuildArenaRank(CBGetRankDone);

            }
            m_btGroupType[i].ClearBtn();        
        }

        for (int i = 0; i < m_btType.Length; i++)
        {
            // Switching period also refetches. The request depends only on the group type; the
            // period only decides which list in the reply is read.
            if (m_btType[i].Up && m_nType != i)
            {
                m_nType = i;
                UpdateButtonType();

                if (m_nGroupType == 0) //for individual
                    CallService.Use(this).ArenaRank(CBGetRankDone);
                else //for guild
                    CallService.Use(this).GuildArenaRank(CBGetRankDone);
            }
            m_btType[i].ClearBtn();
        }

        m_btBack.ClearBtn();
    }

    private void CBGetRankDone(bool bAccess, string result)
    {
        if (bAccess == true)
        {
            var reader = new JsonReader(result);
            var js = JsonMapper.ToObject(reader);
            if (js["status"].ToString() == "1")
            {
                var data = js["data"];

                // The reply carries save data, which is merged into the game save before the rank
                // lists are read.
                GamePlay.data.UpdateGameSave(data, true);

                // m_jsRank has to be set before the list and the own-rank panel are rebuilt,
                // because both read from it.
                if(m_nGroupType == 0)
                    m_jsRank = data["arena_rank"];
                else if (m_nGroupType == 1)
                    m_jsRank = data["guild_rank"];

                if (m_nType == 0)
                    UpdateItemSlot_Weekly();

                if (m_nType == 1)
                    UpdateItemSlot_Legend();

                //update your rank
                UpdateYourRank();
            }
        }
        else
        {
            GameUtil.ShowMessageBox(GameUtil.TEXT("ERROR"), GameUtil.TEXT("alert_access_server_fail"), null, "UI_12");
        }
    }

    private void UpdateYourRank() {
        JsonData js;
        // Weekly reads the viewer's entry from your_rank, and championship reads it from
        // your_legen_rank.
        if (m_nType == 0)        
            js = m_jsRank["your_rank"];        
        else        
            js = m_jsRank["your_legen_rank"];

        TypogenicText txtScore = transform.Find("DLG/player_info/text_scorepoint").GetComponent<TypogenicText>();
        TypogenicText txtLevel = transform.Find("DLG/player_info/text_level").GetComponent<TypogenicText>();
        TypogenicText txtRank = transform.Find("DLG/player_info/text_rank").GetComponent<TypogenicText>();
        TextMesh txtName = transform.Find("DLG/player_info/text_name").GetComponent<TextMesh>();
        GameObject gameScoreLabel = transform.Find("DLG/player_info/text_score").gameObject;
        GameObject gameScoreBorder = transform.Find("DLG/player_info/scorepoint_border").gameObject;

        if (m_nGroupType == 0) //for individual
        {
            //rank display name
            txtName.text = js["display_name"].ToString();
            //level
            txtLevel.Text = GameUtil.TEXT("arena_rank_level", js["lv"].ToString());
            //rank
            int playerRank = int.Parse(js["your_rating"].ToString()); //parse it to int
            // A rating of 0 or below means the viewer is unranked and shows "-". For example, "57"
            // shows 57 and "0" shows "-".
            if (playerRank > 0) //valid rank value from server response
            {
                txtRank.Text = playerRank.ToString();
            }
            else //no rank data defaults to -
            {
                txtRank.Text = "-";
            }

            // Individual weekly hides the score label, border and value. Championship shows
            // arena_score in them.
            if (m_nType == 0)
            {
                gameScoreLabel.SetActive(false);
                gameScoreBorder.SetActive(false);

                txtScore.gameObject.SetActive(false);

            }
            else
            {
                gameScoreLabel.SetActive(true);
                gameScoreBorder.SetActive(true);

                txtScore.gameObject.SetActive(true);
                txtScore.Text = js["arena_score"].ToString();
            }
        }
        else if(m_nGroupType == 1) //for guild
        {
            //rank guild name
            txtName.text = js["guild_name"].ToString();
            //level
            txtLevel.Text = GameUtil.TEXT("arena_rank_level", js["level"].ToString());
            //rank
            int playerRank = int.Parse(js["rank"].ToString()); //parse it to int
            // The guild's rank follows the same rule: 0 or below shows "-".
            if (playerRank > 0)
            {
                txtRank.Text = playerRank.ToString();
            }
            else //no rank data defaults to -
            {
                txtRank.Text = "-";
            }

            // Guild rankings always show a score: weekly_score on the weekly tab and season_score
            // on championship.
            gameScoreLabel.SetActive(true);
            gameScoreBorder.SetActive(true);

            txtScore.gameObject.SetActive(true);

            if (m_nType == 0) //weekly
                txtScore.Text = js["weekly_score"].ToString();
            else //legend
                txtScore.Text = js["season_score"].ToString();
        }
    }

    public void UpdateItemSlot_Weekly()
    {
        JsonData js = m_jsRank["weekly_rank"];        
        // The row count is the length of the chosen list. Rows use one column and a vertical gap
        // of 0.1.
        m_nDataCount = js.Count;
        m_nNumColInRow = 1;
        m_fOffsetY = 0.1f;
        m_Drag.SetStart();
        InitItem(true);
    }

    public void UpdateItemSlot_Legend()
    {
        JsonData js = m_jsRank["legen_rank"];
        m_nDataCount = js.Count;
        m_nNumColInRow = 1;
        m_fOffsetY = 0.1f;
        m_Drag.SetStart();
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
        // The first load is always the individual ranking, matching m_nGroupType's starting value
        // of 0.
        CallService.Use(this).ArenaRank(CBGetRankDone);
    }
    #endregion
}
