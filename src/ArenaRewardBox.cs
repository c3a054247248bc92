/*
 * Drives the arena reward dialog: it fetches the reward table from the server, shows the player's
 * or guild's current standing, lists the reward rows through the GameListView base and counts down
 * to the next reward refresh. dlgReady starts the first request; CBGetRewardDone stores the chosen
 * section in m_jsReward, then UpdateYourRank and UpdateItemSlot read it, and bReady lets Update
 * run the countdown. Update polls the close, type and group buttons each frame, and switching
 * either tab issues a new request whose response replaces the list. m_nGroupType decides the
 * endpoint called, the JSON key read and the row prefab and component used.
 */
using UnityEngine;

using LitJson;

public class ArenaRewardBox : GameListView
{

	private System.Action m_acClose;
	// PROCESS: UI Event
	private HudInput m_btBack;
	private HudInput[] m_btType;

	private HudInput[] m_btGroupType;

	// DATA
	JsonData m_jsReward;
	/// <summary>
	/// Set once a response has been applied and cleared when the dialog closes; Update runs
	/// CountTime only while it is true, since m_refreshDate is unset before the first response.
	/// </summary>
	bool bReady = false;
	/// <summary>
	/// Index into m_btType, 0 for bt_weekly and 1 for bt_championship; it decides which of the two
	/// is highlighted.
	/// </summary>
	int m_nType;

	/// <summary>
	/// Index into m_btGroupType, 0 for bt_individual and 1 for bt_guild; it selects the endpoint,
	/// the JSON key, the row prefab and the fields shown in the player panel.
	/// </summary>
	int m_nGroupType;
	// ADMIN
	System.DateTime m_refreshDate;
	TypogenicText m_TextRefreshTime;

	int m_nCurrentRank;
	/// <summary>
	/// Stays -1 when the response has no rank_p, so percentage-based rows do not light.
	/// </summary>
	int m_nCurrentRankPercentage = -1;
	// Use this for initialization
	protected override void SubStart ()
	{
		// Nothing is wired while asset bundles are not ready; Update makes the same check before
		// touching the buttons.
		if (! ABLoader.IsReady()) 
			return;

		m_btBack 		   = transform.Find("DLG/bt_close").GetComponent<HudInput>();
        
		m_TextRefreshTime = transform.Find("DLG/text_time").GetComponent<TypogenicText>();

		m_btType 		   = new HudInput[2];
		m_btType[0]        = transform.Find("DLG/bt_weekly").GetComponent<HudInput>();
		m_btType[1]        = transform.Find("DLG/bt_championship").GetComponent<HudInput>();

		m_btGroupType 		   = new HudInput[2];
		m_btGroupType[0]        = transform.Find("DLG/bt_individual").GetComponent<HudInput>();
		m_btGroupType[1]        = transform.Find("DLG/bt_guild").GetComponent<HudInput>();

		UpdateButtonType();
	}

    public override void UpdateListItem(GameListItem goList)
    {
        // An ItemId outside 0 to m_nDataCount-1 hides a row that has no record behind it.
        if (goList.ItemId >= m_nDataCount || goList.ItemId < 0)
        {
            goList.gameObject.SetActive(false);
            return;
        }

		// Every branch reads the same reward array; only m_nGroupType decides whether the row
		// carries ArenaRewardBar or GuildArenaRewardBar, which must match the prefab GetListItem
		// instantiated.
		if (m_nType == 0) {
			if (m_nGroupType == 0) {
				JsonData jsRecord = m_jsReward["reward"];
				goList.gameObject.SetActive(true);
				var RankS        = goList.GetComponent<ArenaRewardBar>();
				RankS.Init(jsRecord[RankS.ItemId],m_nCurrentRank,m_nCurrentRankPercentage);
			} else {
				JsonData jsRecord = m_jsReward["reward"];
				goList.gameObject.SetActive(true);
				var RankS        = goList.GetComponent<GuildArenaRewardBar>();
				RankS.Init(jsRecord[RankS.ItemId],m_nCurrentRank,m_nCurrentRankPercentage);
			}
		} else {
			if (m_nGroupType == 0) {
				JsonData jsRecord = m_jsReward["reward"];
				goList.gameObject.SetActive(true);
				var RankS        = goList.GetComponent<ArenaRewardBar>();
				RankS.Init(jsRecord[RankS.ItemId],m_nCurrentRank,m_nCurrentRankPercentage);
			} else {
				JsonData jsRecord = m_jsReward["reward"];
				goList.gameObject.SetActive(true);
				var RankS        = goList.GetComponent<GuildArenaRewardBar>();
				RankS.Init(jsRecord[RankS.ItemId],m_nCurrentRank,m_nCurrentRankPercentage);
			}
		}

    }

    public override GameObject GetListItem()
    {
		GameObject obj;
		// The prefab follows the group type in force at the moment the row is created.
		if (m_nGroupType == 0) {
			obj = Instantiate((GameObject)Resources.Load("UI/arena/ArenaRewardBar"));

		} else {
        	obj = Instantiate((GameObject)Resources.Load("UI/guild/ArenaGuildRewardBar"));
		}
        return obj;
    }

	void Update ()
	{
		if (! ABLoader.IsReady()) 
			return;
		// The close button only starts the dialogOut animation and stops the countdown; the object
		// is destroyed in EndDialog, not here.
		if (m_btBack.Up) {
			bReady = false;
			GetComponent<Animator>().Play("dialogOut");
		}
		// Each button is cleared every frame after its state is read, so one release acts only
		// once.
		m_btBack.ClearBtn();

		for (int i=0;i<m_btGroupType.Length;i++) {
			// Pressing the tab already selected does nothing, which avoids a repeat request; the
			// request sent depends only on the group type, so switching type refetches the same
			// endpoint.
			if (m_btGroupType[i].Up && m_nGroupType != i) {
				m_nGroupType = i;

				UpdateButtonType();
				if (m_nGroupType == 0) {
					CallService.Use(this).ArenaReward(CBGetRewardDone);
				} else {
					CallService.Use(this).GuildArenaReward(CBGetRewardDone);
				}
			}
			m_btGroupType[i].ClearBtn();
		}
		for (int i=0;i<m_btType.Length;i++) {
			if (m_btType[i].Up && m_nType != i) {
				m_nType = i;

				UpdateButtonType();
				if (m_nGroupType == 0) {
					CallService.Use(this).ArenaReward(CBGetRewardDone);
				} else {
					CallService.Use(this).GuildArenaReward(CBGetRewardDone);
				}
			}
			m_btType[i].ClearBtn();
		}

		if (bReady) {
			CountTime();
		}
	}


	void CountTime() {
		// The local clock is converted to UTC so it can be compared with m_refreshDate, which
		// UpdateItemSlot builds in UTC.
		System.DateTime serTime = System.TimeZoneInfo.ConvertTimeToUtc(System.DateTime.Now);
		long uh = m_refreshDate.Ticks - serTime.Ticks;
		System.TimeSpan ts = new System.TimeSpan((long)uh);
		string sh = GameUtil.TEXT("arena_reward_timeleft");
		// Under one day left, a negative span shows the expiry text in red and a positive one
		// shows hours, minutes and seconds; for example 3 h 5 min 7 s gives the time-left label
		// followed by 3 : 05 : 07. From one full day on, only the day count is shown.
		if (ts.Days < 1) {
			if (ts.TotalSeconds < 0) {
				m_TextRefreshTime.ColorBottomLeft = Color.red;
				sh = GameUtil.TEXT("gift_box_expire");
			} else {
				m_TextRefreshTime.ColorBottomLeft = Color.white;
				sh = sh + (int)ts.TotalHours + " : " ;
				sh = sh + ts.Minutes.ToString("00") + " : " ;
				sh = sh + ts.Seconds.ToString("00");
			}
		} else {
			sh = GameUtil.TEXT("arena_reward_timeleft_day",ts.Days);
		}
		m_TextRefreshTime.Text = sh;
	}


	private void CBGetRewardDone(bool bAccess, string result)
	{
		if (bAccess)
		{
            // Only a status of 1 is applied; any other status leaves the previous list and
            // countdown as they were, with no message.
            JsonReader reader = new JsonReader(result);
            JsonData RecieveData = JsonMapper.ToObject(reader);
			if (RecieveData["status"].ToString().Equals("1")) {
				JsonData reward = (JsonData)RecieveData["data"];
				// The whole response data goes to the game save before the reward section is taken
				// from it.
				GamePlay.data.UpdateGameSave(reward,true);
				if (m_nGroupType == 0){
					m_jsReward = reward["arena_reward"];
				} else {
					m_jsReward = reward["guild_reward"];
				}
				// UpdateYourRank runs first so the rank fields that UpdateListItem passes to each
				// row are already updated when the list is rebuilt.
				UpdateYourRank();
				UpdateItemSlot();
				bReady = true;
			}
		}
		else
		{
			// if there is no access, or there is issue when downloading data
			GameUtil.ShowMessageBox(GameUtil.TEXT("ERROR"), GameUtil.TEXT("alert_access_server_fail"),null,"UI_12");
		}
	}

	void UpdateYourRank()
	{
		JsonData jsRank = (JsonData) m_jsReward["your_rank"];
		m_nCurrentRank             = int.Parse(jsRank["rank"].ToString());

		// Reset first so a percentage from an earlier response does not carry over when this one
		// lacks rank_p.
		m_nCurrentRankPercentage = -1;
		if (GameUtil.JsonDataContainsKey(jsRank,"rank_p")) {
			m_nCurrentRankPercentage = int.Parse(jsRank["rank_p"].ToString());
		}
		if (m_nGroupType == 0) {
			transform.Find("DLG/player_info/text_name").GetComponent<TextMesh>().text = jsRank["display_name"].ToString();
			transform.Find("DLG/player_info/text_level").GetComponent<TypogenicText>().Text  = GameUtil.TEXT("arena_rank_level",jsRank["lv"].ToString());

			// A rating of zero or less is shown as a dash.
			int rating = int.Parse(jsRank["your_rating"].ToString());
			if (rating > 0) {
				transform.Find("DLG/player_info/text_rank").GetComponent<TypogenicText>().Text = rating.ToString();
			} else {
				transform.Find("DLG/player_info/text_rank").GetComponent<TypogenicText>().Text = "-";
			}
			transform.Find("DLG/player_info/text_scorepoint").GetComponent<TypogenicText>().Text = jsRank["arena_score"].ToString();
		} else if (m_nGroupType == 1) {
			transform.Find("DLG/player_info/text_name").GetComponent<TextMesh>().text = jsRank["guild_name"].ToString();
			transform.Find("DLG/player_info/text_level").GetComponent<TypogenicText>().Text  = GameUtil.TEXT("arena_rank_level",jsRank["level"].ToString());

			// For guilds the rank field is also the displayed rank, with the same dash for zero or
			// less.
			int rating = int.Parse(jsRank["rank"].ToString());
			if (rating > 0) {
				transform.Find("DLG/player_info/text_rank").GetComponent<TypogenicText>().Text = rating.ToString();
			} else {
				transform.Find("DLG/player_info/text_rank").GetComponent<TypogenicText>().Text = "-";
			}
			transform.Find("DLG/player_info/text_scorepoint").GetComponent<TypogenicText>().Text = jsRank["weekly_score"].ToString();

		}
	}
	// PROCESS : ITEM SLOT
	public void UpdateItemSlot()
	{
		JsonData rd = m_jsReward["reward"];
		// m_nDataCount must be set before InitItem, because UpdateListItem uses it to hide rows
		// beyond the records.
		m_nDataCount = rd.Count;

		m_nNumColInRow = 1;
		m_fOffsetY = 0.1f;
		InitItem(true);


		// refresh_time is read as seconds since the Unix epoch in UTC, so 3600 gives one hour past
		// the epoch.
		System.DateTime start = new System.DateTime(1970,1,1,0,0,0,System.DateTimeKind.Utc);
		double d = double.Parse(m_jsReward["refresh_time"].ToString());
		m_refreshDate = start.AddSeconds(d);
		CountTime();
	}

	public void SetCloseCB(System.Action ac)
	{
		m_acClose = ac;
	}

	public void EndDialog()
	{
		// Unity defers the destroy to the end of the frame, so the close callback still runs while
		// this object exists.
		Destroy(this.gameObject);
		if (m_acClose != null)
		{
			m_acClose();
			
		}
	}
	
	public void dlgReady()
	{
		// The first request asks for the individual rewards, matching m_nGroupType's default of 0.
		CallService.Use(this).ArenaReward(CBGetRewardDone);
	}

	void UpdateButtonType()
	{
		// The selected button of each group is drawn white and the others dimmed to 0.6 gray at
		// 0.6 alpha.
		for (int i=0;i<m_btType.Length;i++) {
			if (m_nType == i) {
				GameUtil.UpdateBtnSelected(m_btType[i], Color.white);
			} else {
				GameUtil.UpdateBtnSelected(m_btType[i], new Color(0.6f,0.6f,0.6f, 0.6f));
			}
		}

		// Group Type
		for (int i=0;i<m_btGroupType.Length;i++) {
			if (m_nGroupType == i) {
				GameUtil.UpdateBtnSelected(m_btGroupType[i], Color.white);
			} else {
				GameUtil.UpdateBtnSelected(m_btGroupType[i], new Color(0.6f,0.6f,0.6f, 0.6f));
			}
		}
	}

	
}
