/*
 * Drives the arena screen. Start clears rival and friend state, prepares the team list page,
 * replaces the scene's chat box with a fresh prefab, asks the server for the arena rank and loads
 * the "arcane" bundle; once the bundle is ready, the nine HudInput buttons are wired to OnClick.
 * GetRankDone parses the reply, stores the new token, fills the top-three names, rank and bonus,
 * and may open a rank-change or energy popup. Update advances the story only while neither popup
 * field is set. OnClick opens one box at a time, tracked in m_ArenaBox, and hides the chat button
 * until that box's close callback runs.
 */
using System;
using UnityEngine;
using LitJson;

public class SceneArena : MonoBehaviour
{
	/// <summary>
	/// Filled only in OnPrepareArcaneAssetFinish; every entry stays null until then.
	/// </summary>
	private HudInput[] m_bt;
	private CharacterListPage m_charListArena;
	private GameObject m_ArenaBox;
	private GameObject m_ArenaRankShowBox;
	private GameObject m_gEnShow;
	private ChatBox m_cBox;
	private HudInput m_btChat;

	/// <summary>
	/// Rank from the last successful server reply, passed to the matching box; it stays 0 until
	/// GetRankDone succeeds.
	/// </summary>
	private int m_nYourCurrentRank;

	// Use this for initialization
	void Start()
	{
		// When the loader is not ready nothing below runs, so no request, chat box or buttons are
		// set up; Update makes the same check.
		if (ABLoader.IsReady() == false) return;

		StoryRuntime.Get().StopStory();

		GamePlay.m_jsRival = null;
		GamePlay.m_jsFriendUse = null;
		
		m_bt = new HudInput[9];
		m_charListArena = GameObject.Find("UI").transform.Find("CharacterListPageArena").GetComponent<CharacterListPage>();
		m_charListArena.PrepareData();
		m_charListArena.gameObject.SetActive(false);

		SceneManage.PlayBGMusic("arenaMain", true, 0f);

		SceneBattle.s_strFromScene = "SceneArena";

		CallService.Use(this).ArenaRank(GetRankDone);

		UIBattleMoney.ResetGoldGet();

		SceneManage.m_bMainSceneInit = true;

		// re-create chatbox
		GameObject chatbox = transform.Find("ChatBox").gameObject;
		// The old box's camera is read before that box is destroyed, so the new instance renders
		// with the same camera.
		var oldCam = chatbox.GetComponent<Canvas>().worldCamera;

		GameObject newcb = (GameObject)GameObject.Instantiate(Resources.Load("UI/chat/ChatBox")); 
		newcb.GetComponent<Canvas>().worldCamera = oldCam;

		newcb.transform.parent = this.transform;
		newcb.name = "ChatBox";
		// The new box starts hidden; the chat button finds it by the name "ChatBox", so the name
		// set above must match.
		newcb.SetActive(false);
		GameObject.Destroy(chatbox);

		m_btChat = transform.Find("PlayerConsole/bt_chat").GetComponent<HudInput>();
		m_btChat.SetMouseUpCallback((GameObject g) => 
		{
			m_cBox = transform.Find("ChatBox").GetComponent<ChatBox>();
			m_cBox.gameObject.SetActive(true);
		});

		// Buttons get their click handler only after the bundle is prepared, so clicks before that
		// reach nothing.
		StartCoroutine(ABLoader.PrepareAssetBundleFromFileCompress("arcane", OnPrepareArcaneAssetFinish, null));
	}

	// Update is called once per frame
	void Update()
	{
		if(ABLoader.IsReady() == false) return;
		
		// With Unity's overloaded null check, a destroyed popup compares equal to null; this test
		// needs the rank popup gone, no team page, no box, no energy display and no request in
		// progress.
		if(m_charListArena.IsShow() == false && 
			m_ArenaBox == null && 
			m_ArenaRankShowBox == null && 
			m_gEnShow == null && 
			CallService.Use(null).IsLoading() == false)
		{
			SceneManage.ShowOfferDialog();
		}

		// Story steps wait until both the rank popup and the energy display are gone.
		if(m_ArenaRankShowBox == null && m_gEnShow == null)
		{
			StoryRuntime.Get().Update();
		}
	}
	
	public void OnClick(GameObject go)
	{
		// Any open box or the team page blocks every button, including back; m_ArenaBox is never
		// cleared here, so it reads as closed only once that object is destroyed.
		if(m_ArenaBox != null || m_charListArena.IsShow() == true)
		{
			return;
		}
		if(go.name.Equals("bt_battle"))
		{
			// Matching needs at least one hero in the arena team; otherwise the message box's
			// confirm action opens the team page.
			if(GamePlay.numHeroInArena > 0)
			{
				m_ArenaBox = (GameObject)GameObject.Instantiate(Resources.Load("UI/arena/ArenaMatchingBox"));
				m_ArenaBox.transform.Translate(new Vector3(0, 0, -1));
				m_ArenaBox.GetComponent<ArenaMatchingBox>().m_nYourCurrentRank = m_nYourCurrentRank;
				m_btChat.gameObject.SetActive(false);
				m_ArenaBox.GetComponent<ArenaMatchingBox>().SetCloseCB(() => 
				{
					m_btChat.gameObject.SetActive(true);
				});
			}else
			{
				GameUtil.ShowMessageBoxCANCEL(GameUtil.TEXT("alert_no_hero_inarenateam_header"), GameUtil.TEXT("alert_no_hero_inarenateam_desc"), () => 
				{
						m_charListArena.Show();
				}, null, "UI_12");
			}
		}
		if(go.name.Equals("bt_team"))
		{
			m_btChat.gameObject.SetActive(false);
			m_charListArena.Show();
			// Assigning replaces any earlier close handler rather than adding one.
			m_charListArena.m_acOnClose = (b,m) => 
			{
				m_btChat.gameObject.SetActive(true);
			};
		}
		if(go.name.Equals("bt_reward"))
		{
			m_btChat.gameObject.SetActive(false);
			m_ArenaBox = (GameObject)GameObject.Instantiate(Resources.Load("UI/arena/ArenaRewardBox"));
			m_ArenaBox.transform.Translate(new Vector3(0, 0, -1));
			m_ArenaBox.GetComponent<ArenaRewardBox>().SetCloseCB(() => 
			{
				m_btChat.gameObject.SetActive(true);
			});
		}
		if(go.name.Equals("bt_rank"))
		{
			m_btChat.gameObject.SetActive(false);
			m_ArenaBox = (GameObject)GameObject.Instantiate(Resources.Load("UI/arena/ArenaRankBox"));
			m_ArenaBox.transform.Translate(new Vector3(0, 0, -1));
			m_ArenaBox.GetComponent<ArenaRankBox>().SetCloseCB(() => 
			{
				m_btChat.gameObject.SetActive(true);
			});
		}
		if(go.name.Equals("bt_shop"))
		{
			m_btChat.gameObject.SetActive(false);
			m_ArenaBox = (GameObject)GameObject.Instantiate(Resources.Load("UI/arena/ArenaShopBox"));
			m_ArenaBox.transform.Translate(new Vector3(0, 0, -1));
			m_ArenaBox.GetComponent<ArenaShopBox>().SetCloseCB(() => 
			{
				m_btChat.gameObject.SetActive(true);
			});
		}
		if(go.name.Equals("bt_arena_back"))
		{
			SceneManage.SetNextSceneNameFade("ScenePrepareS", false, false);
		}
	}

	/// <summary>
	/// Runs as the ArenaRank callback; bAccess tells whether the request reached the server, and
	/// result holds the JSON text or the error.
	/// </summary>
	private void GetRankDone(bool bAccess, string result)
	{
		if(bAccess)
		{
			JsonReader reader = new LitJson.JsonReader(result);
			JsonData js = JsonMapper.ToObject(reader);
			
			string status = js["status"].ToString();
			// Any status other than "1" is dropped with no message, no popup and no story run.
			if(status == "1")
			{
				JsonData data = js["data"];
				
				string newToken = data["token"].ToString();
				GamePlay.data.Player.StrToken = newToken;
				PlayerPrefs.SetString("Token", newToken);
				
				JsonData ja = data["arena_rank"];
				JsonData legenRank = ja["legen_rank"];
				
				string yourRank = ja["your_rank"]["rank"].ToString();
				
				int newNameAlias = int.Parse(data["new_alias"].ToString());
				
				// A positive alias is sent through the socket with a comma-joined string of feed,
				// avatar id, level and alias.
				if(newNameAlias > 0)
				{
					string strData = UserDetails.get().Feed +"," 
						+ GamePlay.data.Player.AVATARID + "," 
						+ GamePlay.data.Player.LEVEL + "," 
						+ newNameAlias;
					socketmanager.Obj.say_arena(string.Empty+newNameAlias, strData,string.Empty);
				}
				// All three labels are always written; with two legend entries, the third shows
				// "NONE".
				for(int i=0; i<3; i++)
				{
					string name = "NONE";
					int iIndex = i+1;
					if(i < legenRank.Count)
					{
						JsonData ji = legenRank[i];
						name = ji["display_name"].ToString();
					}
					GameObject.Find("rank_name_"+iIndex).GetComponent<TextMesh>().text = name;
				}
				GameObject.Find("player_rank_info").GetComponent<PlayerRankInfo>().UpdateYourRank(ja["your_rank"]);
				m_nYourCurrentRank = int.Parse(ja["your_rank"]["rank"].ToString());
					
				string strStatus = ja["your_rank"]["position_status"].ToString();
				int nBonus = int.Parse(ja["your_rank"]["arn_bonus"].ToString());
				GameObject.Find("arena_bonus").GetComponent<ArenaBonus>().SetData(nBonus);
				
				// "up" opens the rank-up dialog; "down" opens the rank-down dialog and takes its
				// item display as m_gEnShow; any other status shows the pending energy bonus at z
				// -6, then zeroes it so it appears once.
				if(strStatus.Equals("up"))
				{
					m_ArenaRankShowBox = (GameObject)GameObject.Instantiate(Resources.Load("UI/arena/RankShowDLG_rankUP"));
					m_ArenaRankShowBox.GetComponent<RankShowDialog>().SetData(ja["your_rank"]);
				}
				else if(strStatus.Equals("down"))
				{
					m_ArenaRankShowBox = (GameObject)GameObject.Instantiate(Resources.Load("UI/arena/RankShowDLG_rankDOWN"));
					m_ArenaRankShowBox.GetComponent<RankShowDialog>().SetData(ja["your_rank"]);
					m_gEnShow = m_ArenaRankShowBox.GetComponent<RankShowDialog>().m_ItemShow;
				}
				else if(GamePlay.data.m_nNumEnBonusFromArena > 0)
				{
					m_gEnShow = (GameObject)GameObject.Instantiate(Resources.Load("UI/itemPlay/itemDisplayEffect"), new Vector3(0,0,-6), Quaternion.identity);
					CraftItemDisplay cis = m_gEnShow.GetComponent<CraftItemDisplay>();
					cis.SetItemData("player_en", string.Empty, GamePlay.data.m_nNumEnBonusFromArena);
					GamePlay.data.m_nNumEnBonusFromArena = 0;
				}
				// Started after the popups exist, so Update holds its steps until they close.
				StoryRuntime.Get().RunStory();
			}
		}else
		{
			// A failed request shows the raw result text in an error box.
			GameUtil.ShowMessageBox("ERROR", "access to serv. fail " + result, null, "UI_12");
		}
	}
	
	private void OnPrepareArcaneAssetFinish()
	{
		m_bt[0] = GameObject.Find("Button/bt_battle").GetComponent<HudInput>();
		m_bt[1] = GameObject.Find("Button/bt_shop").GetComponent<HudInput>();
		m_bt[2] = GameObject.Find("Button/bt_rank").GetComponent<HudInput>();
		m_bt[3] = GameObject.Find("Button/bt_reward").GetComponent<HudInput>();
		m_bt[4] = GameObject.Find("Button/bt_team").GetComponent<HudInput>();
		m_bt[5] = GameObject.Find("Button/bt_arena_back").GetComponent<HudInput>();

		m_bt[6] = GameObject.Find("rank_name_1").GetComponent<HudInput>();
		m_bt[7] = GameObject.Find("rank_name_2").GetComponent<HudInput>();
		m_bt[8] = GameObject.Find("rank_name_3").GetComponent<HudInput>();
		
		// All nine inputs share OnClick, which dispatches by the clicked object's name.
		for(int i=0; i<m_bt.Length; i++)
		{
			m_bt[i].SetMouseUpCallback(OnClick);
		}
	}
}
