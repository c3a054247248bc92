/*
 * Shows the player's guild (emblem, name, rank, level bar, points, members and description) and
 * drives editing, emblem choice, daily check-in, upgrade and leaving or disbanding. Data arrives
 * through CheckUpdateGuildInfo or a server callback, which store "guild_info" in
 * m_jsDataGuildInfo, push "myinfo" into the player data and start UpdateGuildInfo to redraw.
 * UpdateGuildInfo waits for Start, so data may arrive before the scene objects are looked up.
 * CheckMessageUnlock decides from the guild position whether the description may be edited, and it
 * runs after every dialog or refresh ends.
 */
using UnityEngine;
using System.Collections;
using SERVICE;
using LitJson;

public class GuildInfoDialog : MonoBehaviour {
	GuildEmblem m_currentGuildIcon;
	TextMesh m_textGuildName;
	TypogenicText m_textGuildRank;
	TypogenicText m_textGuildLv;
	TypogenicText m_textGuildPoint;
	TypogenicText m_textMyGuildPoint;
	TypogenicText m_textGuildCapacity;
	TypogenicText m_textBtLeaveText;
	TypogenicText m_textBtCheckInText;
	Transform m_tExpBar;
	UnityEngine.UI.InputField m_inputfieldIntroduction;
	
	int m_nCurrentMember;
	int m_nMaxMember;
	int m_nGuildLv;
	int m_nGuildPoint;

	HudInput m_btSaveMessage;
	HudInput m_btCancelMessage;
	HudInput m_btCheckIn;
	HudInput m_btUpgrade;
	HudInput m_btLeave;
	HudInput m_btSetGuildEmblem;

	bool                   m_bStartDone;
	JsonData               m_jsDataGuildInfo;
	JsonData               m_jsDataMyGuildInfo;
	string                 m_strDefaultDesc;
	string m_strReadyCheckIn;

	/// <summary>
	/// Stays -1 until a guild_info is shown; while it is 0 or less, CheckUpdateGuildInfo asks
	/// GuildHome instead of fetching a guild by id.
	/// </summary>
	int                    m_nGuildId         = -1;
	bool                   m_bNeedCheckInCountdown;
	/// <summary>
	/// The moment check-in becomes available, kept as a TimeSpan of DateTime.Now ticks so Update
	/// can subtract the current ticks.
	/// </summary>
	System.TimeSpan        m_FinishTime;

	// Use this for initialization
	void Start () {
		m_currentGuildIcon = transform.Find("guild_icon").GetComponent<GuildEmblem>();
		
		m_btSetGuildEmblem = transform.Find("guild_icon").GetComponent<HudInput>();
		m_btSetGuildEmblem.SetMouseUpCallback(OnSetGuildEmblemClick); 
		
		m_textGuildName = transform.Find("text_guild_name").GetComponent<TextMesh>();
		m_textGuildName.text = System.String.Empty;
		
		m_textGuildRank = transform.Find("text_rank").GetComponent<TypogenicText>();
		m_textGuildRank.Text = System.String.Empty;
		
		m_textGuildLv = transform.Find("text_guild_lv").GetComponent<TypogenicText>();
		m_textGuildLv.Text = System.String.Empty;
		
		m_textGuildPoint = transform.Find("guild_point_box/text_guild_point").GetComponent<TypogenicText>();
		m_textGuildPoint.Text = System.String.Empty;
		
		m_textMyGuildPoint = transform.Find("my_guild_point_box/text_my_guild_point").GetComponent<TypogenicText>();
		m_textMyGuildPoint.Text = System.String.Empty;
		
		m_textGuildCapacity = transform.Find("capacity_box/text_capacity").GetComponent<TypogenicText>();
		// Both counts are still zero here, so this shows 0 / 0 until data arrives.
		m_textGuildCapacity.Text = m_nCurrentMember + " / " + m_nMaxMember;
		
		m_tExpBar = transform.Find("exp_bar/exp_bar_current");
		
		m_btSaveMessage = transform.Find("bt_save_message").GetComponent<HudInput>();
		m_btSaveMessage.SetMouseUpCallback(OnSaveMessageClick);
		m_btSaveMessage.gameObject.SetActive(false);
		
		m_btCancelMessage = transform.Find("bt_cancel_message").GetComponent<HudInput>();
		m_btCancelMessage.SetMouseUpCallback(OnCancelMessageClick);
		m_btCancelMessage.gameObject.SetActive(false);
		
		m_btCheckIn = transform.Find("bt_check_in").GetComponent<HudInput>();
		m_btCheckIn.SetMouseUpCallback(OnCheckInClick);
		m_textBtCheckInText = transform.Find("bt_check_in/text").GetComponent<TypogenicText>();
		m_strReadyCheckIn = GameUtil.TEXT("guild_info_check_in_bt").ToUpper();
		m_textBtCheckInText.Text = m_strReadyCheckIn;
		
		m_btUpgrade = transform.Find("bt_upgrade").GetComponent<HudInput>();
		m_btUpgrade.SetMouseUpCallback(OnUpgradeClick);
		
		m_btLeave = transform.Find("bt_leave").GetComponent<HudInput>();
		m_btLeave.SetMouseUpCallback(OnLeaveClick);
		m_textBtLeaveText = transform.Find("bt_leave/text").GetComponent<TypogenicText>();
		m_textBtLeaveText.Text = System.String.Empty;
		
		// The description field sits on a separate Canvas; if no UI_Camera object is in the scene,
		// this lookup throws.
		transform.Find("input_field").GetComponent<Canvas>().worldCamera = GameObject.Find("UI_Camera").GetComponent<Camera>();
		transform.Find("input_field").GetComponent<Canvas>().planeDistance = 1;
		m_inputfieldIntroduction = transform.Find("input_field/Dialog/input_FieldIntroduction").GetComponent<UnityEngine.UI.InputField>();
		m_inputfieldIntroduction.placeholder.GetComponent<UnityEngine.UI.Text>().text = System.String.Empty;
		m_inputfieldIntroduction.text = System.String.Empty;
		m_inputfieldIntroduction.interactable = false;
		
		m_strDefaultDesc = System.String.Empty;
		
		// UpdateGuildInfo polls this flag, so it must be set only after every lookup above.
		m_bStartDone = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(m_bNeedCheckInCountdown){
			// Remaining time is the finish moment minus now; for example, with a check-in time of
			// 3600 seconds at the last redraw, one minute later this is 59 minutes.
			System.TimeSpan left = m_FinishTime.Subtract(new System.TimeSpan(System.DateTime.Now.Ticks)); 
			GameUtil.CountTime (m_textBtCheckInText,left,m_strReadyCheckIn);
			// The button is re-enabled only when the countdown reaches zero; UpdateGuildInfo keeps
			// it disabled until then.
			if(m_btCheckIn.m_bEnable == false && left.TotalSeconds <= 0){
				m_btCheckIn.m_bEnable = true;
			}						
		}				
	}
	
	void OnSaveMessageClick (GameObject go){
		m_inputfieldIntroduction.interactable = false;
		m_btSaveMessage.gameObject.SetActive(false);
		m_btCancelMessage.gameObject.SetActive(false);
		// Descriptions over 50 characters are refused before any server call; closing the error
		// box runs CheckMessageUnlock, so the field becomes editable again with the rejected text
		// still in it.
		if(m_inputfieldIntroduction.text.Length > 50){
			GameUtil.ShowMessageBox(GameUtil.TEXT("guild_introduction_error_header"),GameUtil.TEXT("guild_introduction_error_detail50"),CheckMessageUnlock,"UI_12");
		}else{
			// The reply goes through CBGetGuildInfoDone, which redraws the screen from the
			// returned guild data.
			CallService.Use(this).EditGuildMessage(CBGetGuildInfoDone,m_nGuildId,m_inputfieldIntroduction.text);
		}
	}
	
	void OnCancelMessageClick (GameObject go){
		m_btCancelMessage.gameObject.SetActive(false);
		m_btSaveMessage.gameObject.SetActive(false);
		m_inputfieldIntroduction.text = m_strDefaultDesc;
		CheckMessageUnlock();
	}
	
	void OnCheckInClick (GameObject go){
		CallService.Use(this).GuildCheckIn(CBCheckInDone);
	}
	
	void OnSetGuildEmblemClick (GameObject go){
		// Position 0 cannot open the picker; the description field stays locked while the picker
		// is open and is unlocked again in ChangePicId.
		if(GamePlay.data.Player.MyGuildPos != 0){
			GameObject pGuildIconDialogList = (GameObject)Instantiate(Resources.Load("UI/guild/guild_dialog_list"));
			m_inputfieldIntroduction.interactable = false;
			pGuildIconDialogList.GetComponent<GuildIconDialogList>().SetStartUp(m_currentGuildIcon.m_guildIconId,ChangePicId);
		}
	}

	/// <summary>
	/// Picker callback: the server is asked to change the emblem only when the player picked a
	/// different id from the one shown.
	/// </summary>
	void ChangePicId(int newId,bool bNeedChange){
		if(bNeedChange){
			CallService.Use(this).SetGuildEmblem(CBGetGuildInfoDone,m_nGuildId,newId);
		}

		CheckMessageUnlock();
	}

	static System.Action<bool,string> su;
	
	void OnUpgradeClick (GameObject go){
		m_inputfieldIntroduction.interactable = false;
		GameObject pDialogGuildUpgrade = (GameObject)Instantiate(Resources.Load("UI/guild/dialog_guild_upgrade"));
		pDialogGuildUpgrade.transform.parent = transform.root;
		// The upgrade dialog returns new guild data through CBGuildInfoFromUpgradeDialog, which
		// redraws the screen and unlocks the field.
		pDialogGuildUpgrade.GetComponent<GuildUpgradeDialog>().SetUpgradeInfo(m_nGuildId,CBGuildInfoFromUpgradeDialog);
	}
	
	void OnLeaveClick (GameObject go){
		m_inputfieldIntroduction.interactable = false;
		// Both confirmations call LeaveGuild on accept and CheckMessageUnlock on cancel; only the
		// wording differs for position 1.
		if(GamePlay.data.Player.MyGuildPos == 1){ //Leader
			GameUtil.ShowMessageBoxCANCEL(GameUtil.TEXT("disband_guild_header"),GameUtil.TEXT("disband_guild_desc"),LeaveGuild,CheckMessageUnlock,"UI_12");
		}else{
			GameUtil.ShowMessageBoxCANCEL(GameUtil.TEXT("leave_guild_header"),GameUtil.TEXT("leave_guild_desc"),LeaveGuild,CheckMessageUnlock,"UI_12");
		}
	}
	
	void LeaveGuild(){
		if (su == null)su = new System.Action<bool,string>(CBLeaveGuild);
		CallService.Use(this).LeaveGuild(su,m_nGuildId);
	}
	
	public void CheckUpdateGuildInfo(JsonData js = null){
		// With no data given, it fetches the data: by id once a guild has been shown, otherwise
		// through GuildHome, which may also report that the player has no guild.
		if(js == null){
			if(m_nGuildId > 0){//already join guild
				CallService.Use(this).GetGuildInfo(CBGetGuildInfoDone,m_nGuildId);
			}else{
				CallService.Use(this).GuildHome(CBGetGuildInfoMissingIdDone);
			}
		}else{
			// Given data must hold "guild_info"; if "myinfo" is missing, the player's stored guild
			// info is cleared instead.
			m_jsDataGuildInfo = js["guild_info"];
			if(GameUtil.JsonDataContainsKey(js,"myinfo")){
				m_jsDataMyGuildInfo = js["myinfo"];
				GamePlay.data.Player.UpdateMyGuildInfo(m_jsDataMyGuildInfo);
			}else{
				GamePlay.data.Player.ResetMyGuildInfo();
			}
			StartCoroutine(UpdateGuildInfo());
		}
	}
	
	public IEnumerator UpdateGuildInfo() {
		while (!m_bStartDone){
			yield return new WaitForEndOfFrame();;
		}
		
		// The id must be set before ShowGuildIconPic, because the emblem loads whatever id it
		// holds when that call is made.
		m_currentGuildIcon.m_guildIconId = int.Parse(m_jsDataGuildInfo["emblem_id"].ToString());
		m_currentGuildIcon.ShowGuildIconPic();
		
		m_textGuildName.text = m_jsDataGuildInfo["name"].ToString();
		
		int nRank = int.Parse(m_jsDataGuildInfo["rank"]["rank"].ToString());
		// A rank of 0 or less shows "-" instead of a number.
		if(nRank > 0){
			m_textGuildRank.Text = GameUtil.TEXT("guild_info_rank",nRank).ToUpper();
		}else{
			m_textGuildRank.Text = GameUtil.TEXT("guild_info_rank","-").ToUpper();
		}
		
		// Kept as the baseline that CBDoneEdit compares edits against and that Cancel restores.
		m_strDefaultDesc = m_jsDataGuildInfo["desc"].ToString();
		m_inputfieldIntroduction.text = m_strDefaultDesc;
		
		m_nCurrentMember = int.Parse(m_jsDataGuildInfo["num_member"].ToString());
		m_nMaxMember = int.Parse(m_jsDataGuildInfo["max_member"].ToString());
		m_textGuildCapacity.Text = (m_nCurrentMember + " / " + m_nMaxMember);
		
		m_nGuildId = int.Parse(m_jsDataGuildInfo["guild_id"].ToString());//update current guild id
		GuildJoinedDialog.m_nGuildId = m_nGuildId; 
		
		m_textMyGuildPoint.Text = GamePlay.data.Player.MyGuildPoint.ToString();
		m_nGuildPoint = int.Parse(m_jsDataGuildInfo["point"].ToString());
		m_textGuildPoint.Text = m_nGuildPoint.ToString();
		
		m_nGuildLv= int.Parse(m_jsDataGuildInfo["level"].ToString());
		m_textGuildLv.Text = GameUtil.TEXT("guild_info_lv",m_nGuildLv);
		int nMaxPointInLv = GamePlay.data.Player.GuildPointToNextLv(m_nGuildLv);
		// Fill fraction of the level bar: 150 points toward a requirement of 300 gives 0.5. A zero
		// requirement, which would divide by zero, or points beyond the requirement give a full
		// bar, and a negative value gives an empty one.
		float nBarScale = (float)m_nGuildPoint/(float)nMaxPointInLv;
		if(nMaxPointInLv == 0 || nBarScale > 1){
			nBarScale = 1;
		}else if(nBarScale < 0){
			nBarScale = 0;
		}
		m_tExpBar.localScale = new Vector3(nBarScale,m_tExpBar.localScale.y,m_tExpBar.localScale.z);
		
		if(GamePlay.data.Player.MyGuildPos == 1){
			m_textBtLeaveText.Text = GameUtil.TEXT("guild_info_disband_bt").ToUpper();
		}else{
			m_textBtLeaveText.Text = GameUtil.TEXT("guild_info_leave_bt").ToUpper();
		}
		
		// Every redraw restarts the countdown: the button is disabled and the finish moment
		// becomes now plus the player's check-in time in seconds, so a time of 0 re-enables the
		// button on the next frame.
		m_bNeedCheckInCountdown = true;
		m_btCheckIn.m_bEnable = false;
		m_FinishTime = new System.TimeSpan(System.DateTime.Now.Ticks);
		m_FinishTime += System.TimeSpan.FromSeconds(GamePlay.data.Player.MyGuildCheckinTime);
		
		GuildJoinedDialog.m_nNumberGuildRequest = int.Parse(m_jsDataGuildInfo["num_request"].ToString());
		GuildJoinedDialog.bInitNumberGuildRequest = true;

		CheckMessageUnlock();
	}
	
	private void CBGetGuildInfoDone(bool bAccess, string result){
		if (bAccess){
			JsonReader reader = new JsonReader(result);
			JsonData jsdata = JsonMapper.ToObject(reader);
			// Any status other than "1" is ignored without a message; only a failed connection
			// shows the error box.
			if( jsdata["status"].ToString() == "1"){
				JsonData jsdataValue = jsdata["data"];
				m_jsDataGuildInfo = jsdataValue["guild_info"];
				if(GameUtil.JsonDataContainsKey(jsdataValue,"myinfo")){
					m_jsDataMyGuildInfo = jsdataValue["myinfo"];
					GamePlay.data.Player.UpdateMyGuildInfo(m_jsDataMyGuildInfo);
				}else{
					GamePlay.data.Player.ResetMyGuildInfo();
				}
				StartCoroutine(UpdateGuildInfo());
			}
		}else{
			GameUtil.ShowMessageBox(GameUtil.TEXT("ERROR"),GameUtil.TEXT("alert_access_server_fail"),null,"UI_12");
		}
	}
	
	private void CBGetGuildInfoMissingIdDone(bool bAccess, string result){
		if (bAccess){
			JsonReader reader = new JsonReader(result);
			JsonData jsdata = JsonMapper.ToObject(reader);
			if( jsdata["status"].ToString() == "1"){
				JsonData jsdataNew = jsdata["data"];
				// bool.Parse throws on any text other than true or false, in any letter case.
				bool bHasGuild = bool.Parse(jsdataNew["have_guild"].ToString());
				if(bHasGuild){
					m_jsDataGuildInfo = jsdataNew["guild_info"];
					if(GameUtil.JsonDataContainsKey(jsdataNew,"myinfo")){
						m_jsDataMyGuildInfo = jsdataNew["myinfo"];
						GamePlay.data.Player.UpdateMyGuildInfo(m_jsDataMyGuildInfo);
					}else{
						GamePlay.data.Player.ResetMyGuildInfo();
					}
					StartCoroutine(UpdateGuildInfo());
				}else{
					// Without a guild, the request count is cleared and the game switches to
					// SceneGuild, handing over the whole data object.
					GuildJoinedDialog.m_nNumberGuildRequest = 0;
					SceneGuild.m_bHaveGuild = bHasGuild;
					SceneGuild.m_jsdata     = jsdataNew;
					SceneManage.SetNextSceneNameFade("SceneGuild",false,false);
				}
			}
		}else{
			GameUtil.ShowMessageBox(GameUtil.TEXT("ERROR"),GameUtil.TEXT("alert_access_server_fail"),null,"UI_12");
		}
	}
	
	public void CBCheckInDone(bool access, string result){
		Debug.Log(" CheckInDone Service Done" + result);
		if( access ){
			JsonReader reader = new JsonReader(result);
			JsonData jsdata = JsonMapper.ToObject(reader);
			if(jsdata["status"].ToString() == "1"){
				JsonData jsDataValue = jsdata["data"];
				// The check-in reply also carries game save data, which is applied before the
				// guild info and reward are read.
				GamePlay.data.UpdateGameSave(jsDataValue,true);
				if(GameUtil.JsonDataContainsKey(jsDataValue,"myinfo")){
					m_jsDataMyGuildInfo = jsDataValue["myinfo"];
					GamePlay.data.Player.UpdateMyGuildInfo(m_jsDataMyGuildInfo);
				}else{
					GamePlay.data.Player.ResetMyGuildInfo();
				}
				
				JsonData jsRewardInfo = jsDataValue["checkin_reward"];
				string nameReward = jsRewardInfo["name"].ToString();
				string nNumber = System.String.Empty;
				// The reward id comes from "item_id" for items and "hero_id" for heroes; any other
				// reward name keeps an empty id.
				if(nameReward.Equals("item")){
					nNumber = jsRewardInfo["item_id"].ToString().ToUpper();
				}
				if(nameReward.Equals("hero")){
					nNumber = jsRewardInfo["hero_id"].ToString();
				}
				int nCnt = 0;
				string strcnt = jsRewardInfo["con"].ToString();
				// A non-numeric count leaves nCnt at 0 instead of throwing.
				int.TryParse(strcnt,out nCnt);
				GiftBox.m_ItmShow = (GameObject)Instantiate (Resources.Load("UI/itemPlay/itemDisplayEffect"), new Vector3(0, 0, -6), Quaternion.identity);
				CraftItemDisplay cid = GiftBox.m_ItmShow.GetComponent<CraftItemDisplay>();
				cid.SetItemData(nameReward,nNumber,nCnt);
				// Redraws from the stored guild_info, which restarts the check-in countdown from
				// the updated check-in time.
				StartCoroutine(UpdateGuildInfo());
			}
		}else{
			GameUtil.ShowMessageBox(GameUtil.TEXT("ERROR"),GameUtil.TEXT("alert_access_server_fail"),null,"UI_12");
		}
	}
	
	void CheckMessageUnlock(){
		if(GamePlay.data.Player.MyGuildPos != 0){
			m_inputfieldIntroduction.interactable = true;
		}else{
			m_inputfieldIntroduction.interactable = false;
		}
	}
	
	/// <summary>
	/// Runs when description editing ends. If the field is editable and the text differs from the
	/// baseline, it shows Save and Cancel and locks the field after the frame ends, until one of
	/// them is pressed; otherwise it hides both buttons and makes the field editable.
	/// </summary>
	public void CBDoneEdit(){
		if(m_inputfieldIntroduction.interactable && m_strDefaultDesc != m_inputfieldIntroduction.text){
			m_btSaveMessage.gameObject.SetActive(true);
			m_btCancelMessage.gameObject.SetActive(true);
			StartCoroutine(LockInputField());
		}else{
			m_inputfieldIntroduction.interactable = true;
			m_btSaveMessage.gameObject.SetActive(false);
			m_btCancelMessage.gameObject.SetActive(false);
		}
	}
	
	public IEnumerator LockInputField() {
		yield return new WaitForEndOfFrame();
		m_inputfieldIntroduction.interactable = false;
	}
	
	void CBGuildInfoFromUpgradeDialog(LitJson.JsonData jsDataGuildInfo){
		// The upgrade dialog hands back only guild_info, so the player's own guild info is left as
		// it was.
		m_jsDataGuildInfo = jsDataGuildInfo;
		StartCoroutine(UpdateGuildInfo());
		CheckMessageUnlock();
	}
	
	/// <summary>
	/// Static, so it touches no dialog fields; on success it clears the player's guild info and
	/// request count, then passes the same reply on to SceneGuild.CBSeclectLandingDialog.
	/// </summary>
	public static void CBLeaveGuild(bool access, string result){
		if( access ){
			JsonReader reader = new JsonReader(result);
			JsonData jsdata = JsonMapper.ToObject(reader);
			if(jsdata["status"].ToString() == "1"){
				GamePlay.data.Player.ResetMyGuildInfo();
				GuildJoinedDialog.m_nNumberGuildRequest = 0;
				
				SceneGuild.CBSeclectLandingDialog(access,result);
			}
		}else{
			GameUtil.ShowMessageBox(GameUtil.TEXT("ERROR"),GameUtil.TEXT("alert_access_server_fail"),null,"UI_12");
		}
	}
}
