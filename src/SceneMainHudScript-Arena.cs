/*
 * Three arena UI components: a bonus panel that claims the arena point bonus, a history row for
 * one past fight, and a matching row for one offered opponent. Both row types are filled by Init
 * from server JSON, which stores the rival's id and JSON. Their Update then polls the fight button
 * and calls GotoBattle, which asks the server for an arena battle with team 9's battle power.
 * CBFight handles the reply: it either offers a retry when energy is short, or it saves the game,
 * puts the rival into GamePlay and static SceneBattle fields, and fades to SceneBattle. Init must
 * run before a fight is sent, or the request carries no rival id.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class ArenaBonus : MonoBehaviour
{
	private static System.Action s_callback;

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Shows nNum with thousands separators and wires the claim button to OnClaimBonus. It rewires
	/// the button on every call, so it can be called again whenever the bonus count changes.
	/// </summary>
	internal void SetData(int nNum)
	{
		HudInput hudInput = transform.Find("bt_claim").GetComponent<HudInput>();
		hudInput.SetMouseUpCallback(OnClaimBonus);
		transform.Find("text_num").GetComponent<TypogenicText>().Text = GameUtil.COMMA_NUM(nNum);
	}

	private void OnClaimBonus(GameObject go)
	{
		// The request runs asynchronously, and CBClaimArenaBonusDone receives a success flag and
		// the raw response text later.
		CallService.Use(this).ClaimArenaBonus(CBClaimArenaBonusDone);
	}

	/// <summary>
	/// Only a failed request shows an error box. A reply that arrives but has a status other than
	/// "1" is ignored, and the displayed count stays unchanged.
	/// </summary>
	public void CBClaimArenaBonusDone(bool access, string result)
	{
		if (access)
		{
			JsonReader reader = new JsonReader(result);
			JsonData js = JsonMapper.ToObject(reader);
			if (js["status"].ToString() == "1")
			{
				JsonData data = js["data"];
				// The whole data block is merged into the save before arena_bonus is read from
				// that same block. The popup therefore shows the amount the server granted, not
				// the number passed to SetData.
				GamePlay.data.UpdateGameSave(data, true);
				int nBonus = int.Parse(data["arena_bonus"].ToString());
				// The effect is spawned at the origin at z = -6 and moved onto the UI layer, so it
				// draws with the interface rather than the scene.
				GameObject goEffect = (GameObject)Object.Instantiate(Resources.Load("UI/itemPlay/itemDisplayEffect"), new Vector3(0f, 0f, -6f), Quaternion.identity);
				CraftItemDisplay itemDisplay = goEffect.GetComponent<CraftItemDisplay>();
				itemDisplay.SetItemData("arena_point", string.Empty + nBonus, 0);
				itemDisplay.ChangeLayers(LayerMask.NameToLayer("UI"));
				transform.Find("text_num").GetComponent<TypogenicText>().Text = "0";
				SendAnalytic.SendGetArenaBonus();
			}
		}
		else
		{
			GameUtil.ShowMessageBox(GameUtil.TEXT("ERROR"), GameUtil.TEXT("alert_access_server_fail"), delegate
			{
			}, "UI_12");
		}
	}
}
public class ArenaHistoryBar : GameListItem
{
	/// <summary>
	/// Cached by Bottom; filled only when Bottom is called.
	/// </summary>
	private SpriteRenderer m_splUse;

	private HudInput m_btFight;

	/// <summary>
	/// Player id of the opponent sent to ArenaBattle; set by Init from rival_info.pid.
	/// </summary>
	private string m_strRivalId;

	/// <summary>
	/// Rival JSON copied into GamePlay.m_jsRival when the fight starts. It stays null until Init
	/// finds rival_info, and while null the row ignores input.
	/// </summary>
	private JsonData m_jsRival;

	private List<CharacterSlot> csRivalSlot = new List<CharacterSlot>();

	private ArcaneListItem m_arcaneUse;

	/// <summary>
	/// Id of this history entry, passed to SceneBattle only in the revenge path of CBFight.
	/// </summary>
	private string m_strArenaLogId = string.Empty;

	/// <summary>
	/// Original name character size, captured once; -1 means not yet captured.
	/// </summary>
	private float fTextStartSize = -1f;

	private void Start()
	{
		m_btFight = transform.Find("bt_fight").GetComponent<HudInput>();
	}

	private void Update()
	{
		// Init returns early when rival_info is missing, so such a row never sends a fight
		// request.
		if (m_jsRival == null)
		{
			return;
		}
		if (m_btFight.Up)
		{
			GotoBattle(0);
		}
		// The press is cleared every frame after it is read, so one release starts at most one
		// request.
		m_btFight.ClearBtn();
	}

	/// <summary>
	/// The IsLoading check keeps repeated taps from sending a second request while one is pending.
	/// Mode 0 is the normal request, and mode 1 is sent only from the energy-shortage prompt's
	/// confirm action.
	/// </summary>
	private void GotoBattle(int nMode)
	{
		if (!CallService.Use(this).IsLoading())
		{
			int battlePower = GamePlay.GetTeam(9).GetBattlePower();
			CallService.Use(this).ArenaBattle(m_strRivalId, battlePower, CBFight, nMode);
		}
	}

	/// <summary>
	/// The outcome depends on the reply. "arn_en_not_enough" shows a prompt that can be cancelled
	/// and whose confirm retries with mode 1. An empty game_error starts battle mode 0 without the
	/// log id or the guild bonus check. Any other game_error does nothing. With no game_error key,
	/// the battle starts in mode 1 with this entry's log id.
	/// </summary>
	private void CBFight(bool bAccess, string strResult)
	{
		if (bAccess)
		{
			JsonReader reader = new JsonReader(strResult);
			JsonData js = JsonMapper.ToObject(reader);
			if (js["status"].ToString() == "1")
			{
				JsonData data = js["data"];
				if (GameUtil.JsonDataContainsKey(data, "game_error"))
				{
					JsonData jsError = data["game_error"];
					if (jsError.ToString().Equals("arn_en_not_enough"))
					{
						GameUtil.ShowMessageBoxCANCEL(GameUtil.TEXT("arena_en_not_enough_header"), GameUtil.TEXT("arena_en_not_enough_desc"), delegate
						{
							GotoBattle(1);
						}, null, "UI_12");
					}
					else if (jsError.Equals(string.Empty))
					{
						GamePlay.data.UpdateGameSave(data, true);
						// SceneBattle reads the opponent from this shared static, so it must be
						// set before the scene change.
						GamePlay.m_jsRival = m_jsRival;
						SceneBattle.s_ArenaBattleMode = 0;
						SceneBattle.s_saveStoryWhenPassmap = null;
						// Loaded asset bundles are released before the fade so the battle scene
						// starts without them.
						ABLoader.UnloadAll(false);
						SceneManage.SetNextSceneNameFade("SceneBattle", false, false);
					}
				}
				else
				{
					GamePlay.data.UpdateGameSave(data, true);
					GamePlay.m_jsRival = m_jsRival;
					SceneBattle.s_ArenaBattleMode = 1;
					SceneBattle.s_strArenaLogId = m_strArenaLogId;
					SceneBattle.s_saveStoryWhenPassmap = null;
					// Only this branch passes the reply to the guild bonus check.
					GuildBuffData.CheckGuildBonus(data);
					ABLoader.UnloadAll(false);
					SceneManage.SetNextSceneNameFade("SceneBattle", false, false);
				}
			}
		}
		else
		{
			GameUtil.ShowMessageBox(GameUtil.TEXT("ERROR"), GameUtil.TEXT("alert_access_server_fail"), null, "UI_12");
		}
	}

	/// <summary>
	/// Fills the row from one history record. The opponent fields come from rival_info, while the
	/// guild, time, statuses and taunt come from the record itself. nType is not read. It can be
	/// called again on the same row, and it overwrites the team list, texts and toggles each time.
	/// </summary>
	public void Init(JsonData js, int nType)
	{
		m_jsRival = js["rival_info"];
		if (m_jsRival == null)
		{
			return;
		}
		m_strArenaLogId = js["arena_log_id"].ToString();
		TextMesh txtName = transform.Find("player_info/text_name").GetComponent<TextMesh>();
		TypogenicText txtLevel = transform.Find("player_info/text_level").GetComponent<TypogenicText>();
		TypogenicText txtArenaPoint = transform.Find("arena_point/text").GetComponent<TypogenicText>();
		TypogenicText txtTime = transform.Find("text_time").GetComponent<TypogenicText>();
		TypogenicText txtStatus = transform.Find("text_status").GetComponent<TypogenicText>();
		TypogenicText txtBattlePower = transform.Find("text_battle_point").GetComponent<TypogenicText>();
		TypogenicText txtRank = transform.Find("text_rank_point").GetComponent<TypogenicText>();
		m_arcaneUse = transform.Find("player_info/arcane_card").GetComponent<ArcaneListItem>();
		m_btFight = transform.Find("bt_fight").GetComponent<HudInput>();
		TypogenicText txtTaunt = transform.Find("player_info/bubble/text_taunt").GetComponent<TypogenicText>();
		UserAvatar playerAvatar = transform.Find("player_info/icon").GetComponent<UserAvatar>();
		NationalityFlag playerFlag = transform.Find("player_info/flag").GetComponent<NationalityFlag>();
		GuildEmblem guildIcon = transform.Find("player_info/guild_icon").GetComponent<GuildEmblem>();
		TextMesh txtGuildName = transform.Find("player_info/guild_icon/text_guild_name").GetComponent<TextMesh>();
		playerAvatar.m_avatarId = int.Parse(m_jsRival["pic_id"].ToString());
		playerAvatar.strUrl = m_jsRival["fbid"].ToString();
		playerAvatar.ShowPic();
		playerFlag.m_flagId = int.Parse(m_jsRival["n_id"].ToString());
		playerFlag.ShowFlagPic();
		// Both guild widgets are switched on first and then switched off again if the keys are
		// missing, the name is empty or the emblem is not an integer. For example, guild_name ""
		// with guild_emblem "5" still sets the emblem id and shows its picture, but both widgets
		// end up hidden.
		bool isActive = true;
		guildIcon.gameObject.SetActive(isActive);
		txtGuildName.gameObject.SetActive(isActive);
		if (GameUtil.JsonDataContainsKey(js, "guild_name") && GameUtil.JsonDataContainsKey(js, "guild_emblem"))
		{
			txtGuildName.text = js["guild_name"].ToString();
			if (txtGuildName.text.Equals(string.Empty))
			{
				isActive = false;
			}
			int nEmblemId = 0;
			if (!int.TryParse(js["guild_emblem"].ToString(), out nEmblemId))
			{
				isActive = false;
			}
			else
			{
				guildIcon.m_guildIconId = nEmblemId;
				guildIcon.ShowGuildIconPic();
			}
		}
		else
		{
			isActive = false;
		}
		guildIcon.gameObject.SetActive(isActive);
		txtGuildName.gameObject.SetActive(isActive);
		JsonData teamData = m_jsRival["hero"];
		m_strRivalId = m_jsRival["pid"].ToString();
		txtName.text = m_jsRival["dn"].ToString();
		txtLevel.Text = GameUtil.TEXT("arena_rank_level", m_jsRival["lv"].ToString());
		txtTime.Text = js["time_ago"].ToString();
		txtRank.Text = m_jsRival["rank"].ToString();
		string arcaneId = m_jsRival["ac"].ToString();
		csRivalSlot.Clear();
		int nBattlePower = 0;
		// Only slots whose cid is not "0" are counted. Heroes of 1200 and 800 plus one empty slot
		// give a team power of 2000.
		for (int i = 0; i < teamData.Count; i++)
		{
			JsonData jsHero = teamData[i];
			if (!jsHero["cid"].Equals("0"))
			{
				CharacterSlot characterSlot = new CharacterSlot();
				characterSlot.SetJSON(jsHero);
				csRivalSlot.Add(characterSlot);
				nBattlePower += characterSlot.BattlePower(false);
			}
		}
		txtBattlePower.Text = string.Empty + nBattlePower;
		ArcaneCardData arcaneCardData = HeroDataBase.get().Arcane(arcaneId);
		bool canUse = false;
		if (arcaneCardData != null)
		{
			// With no arcane card found for the id, canUse stays false and SetData receives a null
			// card.
			canUse = arcaneCardData.IsRivalCanUse(csRivalSlot.ToArray());
		}
		m_arcaneUse.SetData(arcaneCardData, canUse, true, false);
		string strStatus = js["status"].ToString();
		string strBattleType = js["battle_type"].ToString();
		string strOffence = js["offence_status"].ToString();
		string strDefence = js["defence_status"].ToString();
		string strDefenceRevenge = js["defence_revence"].ToString();
		string strRevenge = js["revence_status"].ToString();
		// The placeholder stays unless a failed defence, offence or revenge replaces it with the
		// taunt picked by taunt_msg.
		txtTaunt.Text = ". . . . .";
		int nTauntId = int.Parse(js["taunt_msg"].ToString());
		// The three status checks run in order, and later ones override earlier ones. For example,
		// defence "success" followed by revence_status "failed" first shows the arena point and
		// the revenge button, then hides the point, disables the button and shows the
		// revenge_failed mark.
		if (strDefence.Equals("failed"))
		{
			transform.Find("arena_point").gameObject.SetActive(false);
			m_btFight.Show();
			txtStatus.ColorBottomLeft = Color.yellow + Color.red;
			txtStatus.Text = GameUtil.TEXT("arena_history_defence_fail");
			m_btFight.m_bEnable = true;
			m_btFight.transform.Find("revenge").gameObject.SetActive(true);
			m_btFight.transform.Find("revenge_failed").gameObject.SetActive(false);
			m_btFight.transform.Find("revenge_success").gameObject.SetActive(false);
			txtTaunt.Text = Taunt.GetTaunt(nTauntId);
		}
		else if (strDefence.Equals("success"))
		{
			transform.Find("arena_point").gameObject.SetActive(true);
			m_btFight.Show();
			txtStatus.ColorBottomLeft = Color.green;
			txtStatus.Text = GameUtil.TEXT("arena_history_defence_success");
			m_btFight.m_bEnable = true;
			m_btFight.transform.Find("revenge").gameObject.SetActive(true);
			m_btFight.transform.Find("revenge_failed").gameObject.SetActive(false);
			m_btFight.transform.Find("revenge_success").gameObject.SetActive(false);
		}
		else
		{
			// When the defence status is neither "failed" nor "success", the fight button is
			// hidden and disabled. The offence and revenge checks below do not show it again.
			m_btFight.m_bEnable = false;
			m_btFight.Hide();
		}
		if (strOffence.Equals("failed"))
		{
			transform.Find("arena_point").gameObject.SetActive(false);
			txtStatus.ColorBottomLeft = Color.yellow + Color.red;
			txtStatus.Text = GameUtil.TEXT("arena_history_offence_fail");
			txtTaunt.Text = Taunt.GetTaunt(nTauntId);
		}
		else if (strOffence.Equals("success"))
		{
			transform.Find("arena_point").gameObject.SetActive(true);
			txtStatus.ColorBottomLeft = Color.green;
			txtStatus.Text = GameUtil.TEXT("arena_history_offence_success");
		}
		if (strRevenge.Equals("failed"))
		{
			transform.Find("arena_point").gameObject.SetActive(false);
			m_btFight.m_bEnable = false;
			m_btFight.transform.Find("revenge").gameObject.SetActive(false);
			m_btFight.transform.Find("revenge_failed").gameObject.SetActive(true);
			m_btFight.transform.Find("revenge_success").gameObject.SetActive(false);
			txtTaunt.Text = Taunt.GetTaunt(nTauntId);
		}
		else if (strRevenge.Equals("success"))
		{
			transform.Find("arena_point").gameObject.SetActive(true);
			m_btFight.m_bEnable = false;
			m_btFight.transform.Find("revenge").gameObject.SetActive(false);
			m_btFight.transform.Find("revenge_failed").gameObject.SetActive(false);
			m_btFight.transform.Find("revenge_success").gameObject.SetActive(true);
		}
		// The mesh is rebuilt before Height is read so the bubble is placed for the new taunt
		// text. A height of 0.6 puts it at y = 0.4.
		Vector3 localPosition = txtTaunt.transform.localPosition;
		txtTaunt.RebuildMesh();
		localPosition.y = txtTaunt.Height / 2f + 0.1f;
		txtTaunt.transform.localPosition = localPosition;
		txtArenaPoint.Text = "+ " + m_jsRival["point"]["win_point"];
		// The size is captured only on the first Init. A reused row therefore shrinks from the
		// original size, so repeated calls do not compound the 0.9 factor.
		if (fTextStartSize < 0f)
		{
			fTextStartSize = txtName.characterSize;
		}
		if (txtName.text.Length > 16)
		{
			txtName.characterSize = fTextStartSize * 0.9f;
		}
		else
		{
			txtName.characterSize = fTextStartSize;
		}
		// Team entry j maps to child icon_(j+1), so the prefab needs one icon per team entry.
		// Empty slots are hidden and have their sprite cleared.
		for (int j = 0; j < teamData.Count; j++)
		{
			Transform trIcon = transform.Find("team_info/icon_" + (j + 1));
			JsonData jsHero = teamData[j];
			SpriteRenderer sprIcon = trIcon.GetComponent<SpriteRenderer>();
			StarShow starShow = trIcon.Find("star").GetComponent<StarShow>();
			TypogenicText txtLimit = trIcon.Find("text_limit").GetComponent<TypogenicText>();
			if (jsHero["cid"].Equals("0"))
			{
				sprIcon.sprite = null;
				trIcon.gameObject.SetActive(false);
			}
			else
			{
				// Hero data is looked up by "he" plus the hid value from the team entry.
				GameCharacterData gameCharacterData = HeroDataBase.CharData("he" + jsHero["hid"]);
				trIcon.gameObject.SetActive(true);
				sprIcon.sprite = gameCharacterData.GetCharIcon();
				starShow.ShowStar(gameCharacterData.Stars);
				// A cl above zero shows as a plus label: 3 becomes "+3", and 0 clears the label.
				int nLimit = int.Parse(jsHero["cl"].ToString());
				if (nLimit > 0)
				{
					txtLimit.Text = "+" + nLimit;
				}
				else
				{
					txtLimit.Text = string.Empty;
				}
			}
		}
	}

	public void SetAcceptCallBack(System.Action cb)
	{
	}

	/// <summary>
	/// Returns the world-space height of the row's bg sprite, looking the renderer up on each call.
	/// </summary>
	internal float Bottom()
	{
		m_splUse = transform.Find("bg").GetComponent<SpriteRenderer>();
		return m_splUse.bounds.size.y;
	}
}
/// <summary>
/// Row for one matched opponent. Init takes the opponent JSON directly and keeps the child lookups
/// it makes on first use for later calls.
/// </summary>
public class ArenaMatchingBar : GameListItem
{
	private SpriteRenderer m_splUse;

	/// <summary>
	/// Looked up in Start. Update reads it on every frame, whether or not Init has run.
	/// </summary>
	private HudInput m_btFight;

	private ArcaneListItem m_arcaneUse;

	private string m_strRivalId;

	private JsonData m_jsRival;

	private List<CharacterSlot> csRivalSlot = new List<CharacterSlot>();

	private TextMesh txtName;

	private TypogenicText txtLevel;

	private TypogenicText txtArenaPoint;

	private TypogenicText txtRank;

	private TypogenicText txtBattlePower;

	private UserAvatar playerAvatar;
	
	private NationalityFlag playerFlag;

	private GuildEmblem guildIcon;

	private TextMesh txtGuildName;

	/// <summary>
	/// Original name size captured on the first Init; names longer than 10 characters use 90 % of
	/// it.
	/// </summary>
	private float fStartCharName = -1f;

	private void Start()
	{
		m_btFight = transform.Find("bt_fight").GetComponent<HudInput>();
	}

	private void Update()
	{
		// This row has no null check on the rival, so a press sends ArenaBattle with whatever id
		// Init last stored.
		if (m_btFight.Up)
		{
			GotoBattle(0);
		}
		m_btFight.ClearBtn();
	}

	/// <summary>
	/// Same request as the history row: IsLoading blocks a second request while one is pending,
	/// team 9's power is sent, and mode 1 is used only after the energy prompt.
	/// </summary>
	private void GotoBattle(int nMode)
	{
		if (!CallService.Use(this).IsLoading())
		{
			int battlePower = GamePlay.GetTeam(9).GetBattlePower();
			CallService.Use(this).ArenaBattle(m_strRivalId, battlePower, CBFight, nMode);
		}
	}

	/// <summary>
	/// Handles the reply like the history row, except that a reply without game_error also starts
	/// battle mode 0 and sets no arena log id. The matching fight therefore never enters the
	/// revenge mode.
	/// </summary>
	private void CBFight(bool bAccess, string strResult)
	{
		if (bAccess)
		{
			JsonReader reader = new JsonReader(strResult);
			JsonData js = JsonMapper.ToObject(reader);
			if (js["status"].ToString() == "1")
			{
				JsonData data = js["data"];
				if (GameUtil.JsonDataContainsKey(data, "game_error"))
				{
					JsonData jsError = data["game_error"];
					// Confirming the prompt sends the same opponent again with mode 1, and the
					// reply comes back through this method.
					if (jsError.ToString().Equals("arn_en_not_enough"))
					{
						GameUtil.ShowMessageBoxCANCEL(GameUtil.TEXT("arena_en_not_enough_header"), GameUtil.TEXT("arena_en_not_enough_desc"), delegate
						{
							GotoBattle(1);
						}, null, "UI_12");
					}
					else if (jsError.Equals(string.Empty))
					{
						GamePlay.data.UpdateGameSave(data, true);
						GamePlay.m_jsRival = m_jsRival;
						SceneBattle.s_ArenaBattleMode = 0;
						SceneBattle.s_saveStoryWhenPassmap = null;
						ABLoader.UnloadAll(false);
						SceneManage.SetNextSceneNameFade("SceneBattle", false, false);
					}
				}
				else
				{
					GamePlay.data.UpdateGameSave(data, true);
					GamePlay.m_jsRival = m_jsRival;
					// Unlike the history row, a successful matching fight always sets mode 0, even
					// when the guild bonus check runs.
					SceneBattle.s_ArenaBattleMode = 0;
					SceneBattle.s_saveStoryWhenPassmap = null;
					GuildBuffData.CheckGuildBonus(data);
					ABLoader.UnloadAll(false);
					SceneManage.SetNextSceneNameFade("SceneBattle", false, false);
				}
			}
		}
		else
		{
			GameUtil.ShowMessageBox(GameUtil.TEXT("ERROR"), GameUtil.TEXT("alert_access_server_fail"), null, "UI_12");
		}
	}

	/// <summary>
	/// The first call caches every child sprIcon, using txtName as the marker. It also records
	/// the name's starting size, so later calls on the same row skip the Find calls.
	/// </summary>
	public void Init(JsonData js)
	{
		m_jsRival = js;
		if (txtName == null)
		{
			txtName = transform.Find("player_info/text_name").GetComponent<TextMesh>();
			txtLevel = transform.Find("player_info/text_level").GetComponent<TypogenicText>();
			txtArenaPoint = transform.Find("arena_point/text").GetComponent<TypogenicText>();
			txtRank = transform.Find("text_rank_point").GetComponent<TypogenicText>();
			m_arcaneUse = transform.Find("player_info/arcane_card").GetComponent<ArcaneListItem>();
			playerAvatar = transform.Find("player_info/icon").GetComponent<UserAvatar>();
			playerFlag = transform.Find("player_info/flag").GetComponent<NationalityFlag>();
			guildIcon = transform.Find("player_info/guild_icon").GetComponent<GuildEmblem>();
			txtGuildName = transform.Find("player_info/guild_icon/text_guild_name").GetComponent<TextMesh>();
			txtBattlePower = transform.Find("text_battle_point").GetComponent<TypogenicText>();
			fStartCharName = txtName.characterSize;
		}

		playerAvatar.m_avatarId = int.Parse(js["pic_id"].ToString());
		playerAvatar.strUrl = js["fbid"].ToString();
		playerAvatar.ShowPic();
		playerFlag.m_flagId = int.Parse(js["n_id"].ToString());
		playerFlag.ShowFlagPic();
		// The guild widgets follow the same rule as the history row: they are hidden unless both
		// keys exist, the name is not empty and the emblem parses as an integer.
		bool isActive = true;
		guildIcon.gameObject.SetActive(isActive);
		txtGuildName.gameObject.SetActive(isActive);
		if (GameUtil.JsonDataContainsKey(js, "guild_name") && GameUtil.JsonDataContainsKey(js, "guild_emblem"))
		{
			txtGuildName.text = js["guild_name"].ToString();
			if (txtGuildName.text.Equals(string.Empty))
			{
				isActive = false;
			}
			int nEmblemId = 0;
			if (!int.TryParse(js["guild_emblem"].ToString(), out nEmblemId))
			{
				isActive = false;
			}
			else
			{
				guildIcon.m_guildIconId = nEmblemId;
				guildIcon.ShowGuildIconPic();
			}
		}
		else
		{
			isActive = false;
		}
		guildIcon.gameObject.SetActive(isActive);
		txtGuildName.gameObject.SetActive(isActive);
		JsonData teamData = js["hero"];
		m_strRivalId = js["pid"].ToString();
		txtName.text = js["dn"].ToString();
		// The history row shrinks names above 16 characters, but this row shrinks them above 10.
		// Both use a factor of 0.9.
		if (txtName.text.Length > 10)
		{
			txtName.characterSize = fStartCharName * 0.9f;
		}
		else
		{
			txtName.characterSize = fStartCharName;
		}
		txtLevel.Text = GameUtil.TEXT("arena_rank_level", js["lv"].ToString());
		txtRank.Text = js["rank"].ToString();
		// Shows the points the player would gain by winning, taken from point.win_point.
		txtArenaPoint.Text = "+ " + js["point"]["win_point"].ToString();
		string arcaneId = js["ac"].ToString();
		csRivalSlot.Clear();
		int nBattlePower = 0;
		// Builds the opponent's hero slots, which are used both for the battle power total and for
		// the arcane usability check below. Slots with cid "0" are left out.
		for (int i = 0; i < teamData.Count; i++)
		{
			JsonData jsHero = teamData[i];
			if (!jsHero["cid"].Equals("0"))
			{
				CharacterSlot characterSlot = new CharacterSlot();
				characterSlot.SetJSON(jsHero);
				csRivalSlot.Add(characterSlot);
				nBattlePower += characterSlot.BattlePower(false);
			}
		}
		txtBattlePower.Text = string.Empty + nBattlePower;
		ArcaneCardData arcaneCardData = HeroDataBase.get().Arcane(arcaneId);
		bool canUse = false;
		if (arcaneCardData != null)
		{
			canUse = arcaneCardData.IsRivalCanUse(csRivalSlot.ToArray());
		}
		m_arcaneUse.SetData(arcaneCardData, canUse, true, false);
		// Each team entry j fills child icon_(j+1). Empty entries hide their icon, and a cl of 2
		// shows "+2".
		for (int j = 0; j < teamData.Count; j++)
		{
			Transform trIcon = transform.Find("team_info/icon_" + (j + 1));
			JsonData jsHero = teamData[j];
			SpriteRenderer sprIcon = trIcon.GetComponent<SpriteRenderer>();
			StarShow starShow = trIcon.Find("star").GetComponent<StarShow>();
			TypogenicText txtLimit = trIcon.Find("text_limit").GetComponent<TypogenicText>();
			if (jsHero["cid"].Equals("0"))
			{
				sprIcon.sprite = null;
				trIcon.gameObject.SetActive(false);
			}
			else
			{
				GameCharacterData gameCharacterData = HeroDataBase.CharData("he" + jsHero["hid"]);
				trIcon.gameObject.SetActive(true);
				sprIcon.sprite = gameCharacterData.GetCharIcon();
				starShow.ShowStar(gameCharacterData.Stars);
				int nLimit = int.Parse(jsHero["cl"].ToString());
				if (nLimit > 0)
				{
					txtLimit.Text = "+" + nLimit;
				}
				else
				{
					txtLimit.Text = string.Empty;
				}
			}
		}
	}

	public void SetAcceptCallBack(System.Action cb)
	{
	}

	/// <summary>
	/// Gives the height of the bg sprite's bounds in world units.
	/// </summary>
	internal float Bottom()
	{
		m_splUse = transform.Find("bg").GetComponent<SpriteRenderer>();
		return m_splUse.bounds.size.y;
	}
}
