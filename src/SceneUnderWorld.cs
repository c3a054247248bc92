/*
 * Runs the underworld gate map. Start wires up the gate list, chat box and back button, then asks
 * ABLoader to prepare the "underworld_banner" bundle and retries whenever that fails. Update moves
 * through load states and then, each frame, shows the quest dialog and sets list dragging. A gate
 * click requests that gate's stage list. The reply either opens an UnderWorldListBox, asks the
 * player to buy diamonds, or goes to ManageOpenGate, which offers a key or a diamond payment;
 * confirming that offer sends the same request again with a confirm value. Picking a stage shows
 * the prepare-battle window, whose item button loads the inventory scene on top of this one.
 */
using System;
using System.Xml.XPath;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class SceneUnderWorld: SceneManage 
{
	/// <summary>
	/// Area list from the latest server reply, indexed by gate index. Both the area reply and the
	/// stage reply replace it.
	/// </summary>
	private JsonData m_jsArea;
	private GameObject m_UnderWorldListBox;
	private GameObject m_PrepareBattle;
	GateListView m_gateList;
	ChatBox m_chatBox;
	/// <summary>
	/// Load state: 0 until the banner bundle is prepared, 1 while waiting for CallService to be
	/// idle, 2 once the area list has been requested.
	/// </summary>
	int m_nState = 0;
	/// <summary>
	/// Index into m_jsArea of the clicked gate. It stays -1 until the first click, and CallAPIGate
	/// sends nothing while it is -1.
	/// </summary>
	int m_nGateId = -1;
	string m_strGateSelected;
	/// <summary>
	/// Gate mode from the last stage reply's area_expire. Mode 0 opens the stage list directly;
	/// ManageOpenGate treats 1 as a silver-key gate and 2 as a golden-key gate.
	/// </summary>
	int m_nMode = 0;
	/// <summary>
	/// Expiry per gate index, set from area_expire.expire_date when a gate opens and passed to the
	/// stage list box. Slots exist only for indexes 0 to 6.
	/// </summary>
	double[] m_expireDate = new double[7];
	
	public override void Start () 
	{
		base.Start();
		
		// Nothing below is wired while the asset bundles are not ready.
		if(!ABLoader.IsReady())
			return;
		
		GamePlay.m_jsRival = null;
		GamePlay.m_jsFriendUse = null;
		
		m_PrepareBattle = transform.Find("UnderWorldPrepareBattleWindows").gameObject;
		m_PrepareBattle.gameObject.SetActive(false);
		
		m_gateList = transform.Find("underworldMain/gate_list").GetComponent<GateListView>();
		m_gateList.SetOnGateClick((int nId)=>{
			this.OnGateClick(nId);
		});
		PlayBGMusic("arenaMain");
		
		m_bMainSceneInit = true;
		SceneBattle.s_strFromScene = "SceneUnderWorld";

		UIBattleMoney.ResetGoldGet();
		
		{
			StoryRuntime.Get().RunStory();
		}
		HudInput hiClose = transform.Find("Canvas/bottom_left/bt_underworld_back").GetComponent<HudInput>();
		hiClose.SetMouseUpCallback(OnBtCloseClick);
		
		// Replaces the chat box placed in the scene with a new instance of the UI/chat/ChatBox
		// prefab. The new one keeps the old canvas camera and the name "ChatBox" so that ShowChat
		// can find it by path.
		GameObject goOldChatBox = transform.Find("ChatBox").gameObject;
		Camera cChatBox = goOldChatBox.GetComponent<Canvas>().worldCamera;
		GameObject goNewChatBox = (GameObject)Instantiate(Resources.Load("UI/chat/ChatBox"));
		goNewChatBox.GetComponent<Canvas>().worldCamera = cChatBox;
		goNewChatBox.transform.parent = transform;
		goNewChatBox.name = "ChatBox";
		goNewChatBox.SetActive(false);
		UnityEngine.Object.Destroy(goOldChatBox);
		
		HudInput hiChat = transform.Find("PlayerConsole/bt_chat").GetComponent<HudInput>();
		hiChat.SetMouseUpCallback((GameObject g)=>{
			ShowChat();
		});
		
		m_nState = 0;
		// Update stays in state 0 until OnPrepareDone sets state 1.
		StartCoroutine(ABLoader.PrepareAssetBundleFromFileCompress("underworld_banner", OnPrepareDone, OnPrepareFail));
	}
	
	void ShowChat()
	{
		// Drag handling on the gate list and on any open stage box is turned off while chat is
		// shown, and OnClose turns it back on.
		m_gateList.m_Drag.bProcess = false;
		if(m_UnderWorldListBox!=null)
			m_UnderWorldListBox.GetComponent<UnderWorldListBox>().m_Drag.bProcess = false;
		m_chatBox = transform.Find("ChatBox").GetComponent<ChatBox>();
		m_chatBox.gameObject.SetActive(true);
		m_chatBox.OnClose = ()=>{
			m_gateList.m_Drag.bProcess = true;
			if(m_UnderWorldListBox!=null)
				m_UnderWorldListBox.GetComponent<UnderWorldListBox>().m_Drag.bProcess = true;
		};
	}
	
	void OnPrepareDone()
	{
		m_nState = 1;
	}
	
	void OnPrepareFail()
	{
		// Retries at once, with no limit, until the bundle is prepared.
		StartCoroutine(ABLoader.PrepareAssetBundleFromFileCompress("underworld_banner", OnPrepareDone, OnPrepareFail));
	}
	
	protected override void Update ()
	{
		if(!ABLoader.IsReady())
			return;
		
		base.Update();
		
		if(m_nState == 0)
			return;
		
		if(m_nState == 1)
		{
			// The area request is sent only once CallService is idle, so it never overlaps another
			// call. State 2 then holds, and the reply is handled in UnderWorldAreaDone.
			if(!CallService.Use(this).IsLoading())
			{
				m_nState = 2;
				CallService.Use(this).UnderWorldAreaList(UnderWorldAreaDone);
			}
			
			return;
		}
			
		// The quest-complete dialog shows only when no other window, dialog, purchase or call is
		// active. ShowOfferDialog is checked last, and only when every earlier condition passes.
		if(!m_PrepareBattle.gameObject.activeSelf && m_UnderWorldListBox == null
			&& GameUtil.gd == null
			 && SceneManage.m_DailyBonusDlg == null
			 && !Purchase.IsPurchaseWorking()
			 && !CallService.Use(this).IsLoading()
			 && !SceneManage.ShowOfferDialog())
		{
			SceneManage.ShowQuestCompleteDlg();
		}
		
		// While the prepare window is hidden, the stage box's drag state follows chat visibility
		// every frame. OnStageSeleted turns it off when the window opens.
		if(!m_PrepareBattle.gameObject.activeSelf)
		{
			bool bActive = true;
			if(m_chatBox!=null && m_chatBox.gameObject.activeSelf)
				bActive = false;
			if(m_UnderWorldListBox!=null)
				m_UnderWorldListBox.GetComponent<UnderWorldListBox>().m_Drag.bProcess = bActive;
		}
		
		StoryRuntime.Get().Update();
	}
	
	//----------------------- UnderWorld -----------------------
	public void OnGateClick(int nId)
	{
		// Clicks are ignored during a server call or while a stage box is already open.
		if(CallService.Use(this).IsLoading() || m_UnderWorldListBox != null)
			return;
		
		m_nGateId = nId;
		
		CallAPIGate(0);
	}
	
	/// <summary>
	/// nConfirm is 0 for a plain click, 1 after a key use is confirmed and 2 after a diamond
	/// payment is confirmed. It is sent as the last argument of UnderWorldStageList, and any value
	/// above 0 plays the unlock sound.
	/// </summary>
	void CallAPIGate(int nConfirm)
	{
		if(nConfirm > 0)
		{
			PlaySound("unlockGate");
		}
		
		if(m_nGateId > -1)
		{
			UnderworldGate ugGate = new UnderworldGate(m_jsArea[m_nGateId]);
			m_strGateSelected = ugGate.TITLE.ToUpper();
			
			CallService.Use(this).UnderWorldStageList(UnderWorldStageDone, m_jsArea[m_nGateId]["area_id"].ToString(), nConfirm);
		}
	}
	
	//---------------------------------------------------------------------------
	public void OnBtCloseClick(GameObject go)
	{
		if(CallService.Use(this).IsLoading())
			return;
		
		SetNextSceneNameFade("ScenePrepareS", false, false);
	}
	
	void OnExpired(GameObject go)
	{
	}
	
	//---------------------------------------------------
	void OpenStageList(JsonData jsDat)
	{
		// Opens the stage box with the current gate's expiry and mode, and hides the gate list
		// until the box's close callback shows it again.
		m_UnderWorldListBox = (GameObject)Instantiate(Resources.Load("UI/underworld/UnderWorldBox"));
		m_UnderWorldListBox.GetComponent<UnderWorldListBox>().InitData(jsDat, m_strGateSelected, m_expireDate[m_nGateId], m_nMode);
		m_UnderWorldListBox.GetComponent<UnderWorldListBox>().m_acCBOnStageSelect = OnStageSeleted;
		m_UnderWorldListBox.transform.parent = transform;
		
		m_gateList.gameObject.SetActive(false);
		m_UnderWorldListBox.GetComponent<UnderWorldListBox>().m_acCBOnClose = UnderWorldBoxClose;
	}
	
	void UnderWorldBoxClose()
	{
		m_gateList.gameObject.SetActive(true);
	}
	
	void OnStageSeleted()
	{
		m_PrepareBattle.gameObject.SetActive(true);
		m_UnderWorldListBox.GetComponent<UnderWorldListBox>().m_Drag.bProcess = false;
		
		m_PrepareBattle.GetComponentInChildren<PrepareBattleDialog>().m_acOnItemClick = GotoInventory;
	}
	
	void GotoInventory()
	{
		// Loads the inventory on top of this scene. AfterInvLoadDone hides this object, and
		// BackFromInv shows it again and makes it the current scene again.
		Application.LoadLevelAdditiveAsync("SceneInventory");
		
		InventoryDialog.s_acAfterInvLoadDone = AfterInvLoadDone;
		InventoryDialog.s_acBackFromInv = BackFromInv;
	}
	
	public void BackFromInv()
	{
		SceneManage.m_CurScene = this;
		this.gameObject.SetActive(true);
	}
	
	public void AfterInvLoadDone()
	{
		this.gameObject.SetActive(false);
	}
	
	void UnderWorldAreaDone(bool bAccess, string result)
	{
		if(bAccess)
		{
			JsonReader reader = new JsonReader(result);
			JsonData jsDats = JsonMapper.ToObject(reader);
			
			// Only status "1" is handled; other statuses change nothing.
			if(jsDats["status"].ToString() == "1")
			{
				JsonData jsDat = jsDats["data"];
				GamePlay.data.UpdateGameSave(jsDat, true);
				m_jsArea = jsDat["area_list"];
				m_gateList.SetUnderWorldData(m_jsArea, true);
			}
		}
		else
		{
			GameUtil.ShowMessageBox(GameUtil.TEXT("ERROR"), GameUtil.TEXT("alert_access_server_fail"));
		}
	}
	
	void UnderWorldStageDone(bool bAccess, string result)
	{
		if(bAccess)
		{
			JsonReader reader = new JsonReader(result);
			JsonData jsDats = JsonMapper.ToObject(reader);
			
			if(jsDats["status"].ToString() == "1")
			{
				JsonData jsDat = jsDats["data"];
				// The token from the reply is kept both in player data and in PlayerPrefs.
				GamePlay.data.Player.StrToken = jsDat["token"].ToString();
				PlayerPrefs.SetString("Token", jsDat["token"].ToString());
				GamePlay.data.UpdateGameSave(jsDat, true);
				
				
				// open gate
				JsonData jsAreaExp = jsDat["area_expire"];
				
				m_jsArea = jsDat["area_list"];
				
				// The mode is read before the error check. Error code 1 shows the diamond-shortage
				// prompt and stops without opening anything.
				m_nMode = int.Parse(jsAreaExp["mode"].ToString());
				bool bOpened = (bool)(jsAreaExp["opened"]);
				if((int)jsAreaExp["error_code"] == 1)
				{
					//diamond not enough
					GameUtil.ShowMessageBoxCANCEL(GameUtil.TEXT("underworld_open_gate_diamond_header"), GameUtil.TEXT("underworld_open_gate_diamond_desc"), BuyMoreDiamond);
					return;
				}
				
				// Mode 0 opens without checking "opened". Other modes open only when "opened" is
				// true and otherwise go to the offer in underworld_offer.
				if(m_nMode==0)
				{
					
					m_expireDate[m_nGateId] = double.Parse(jsAreaExp["expire_date"].ToString());
					
					m_gateList.SetUnderWorldData(m_jsArea, false);
					OpenStageList(jsDat["stage_list"]);
					return;
				}
				else
				{
					if(bOpened)
					{
						m_expireDate[m_nGateId] = double.Parse(jsAreaExp["expire_date"].ToString());
						
						m_gateList.SetUnderWorldData(m_jsArea, false);
						OpenStageList(jsDat["stage_list"]);
					}
					else
					{
						ManageOpenGate(jsDat["underworld_offer"]);
					}
				}
			}
		}
		else
		{
			GameUtil.ShowMessageBox(GameUtil.TEXT("ERROR"), GameUtil.TEXT("alert_access_server_fail"));
		}
	}
	
	/// <summary>
	/// Does nothing for modes other than 1 and 2. If the matching key is held, confirming uses it.
	/// Otherwise an enabled offer shows its price, for example diamond_use 50 and remain_times 3
	/// fill %s1 with 50 and %s2 with 3.
	/// </summary>
	void ManageOpenGate(JsonData jsDat)
	{
		bool bEnable;
		int nDiamondUse, nRemain;
		string str;
		if(m_nMode==1)
		{
			if(GamePlay.data.Player.SILVER_KEY>0)
			{
				GameUtil.ShowMessageBoxCANCEL_Lock(GameUtil.TEXT("use_silver_key_header"), GameUtil.TEXT("use_silver_key_desc"), ConfirmUseSilverKey);
			}
			else
			{
				bEnable = bool.Parse(jsDat["enable"].ToString());
				if(bEnable)
				{
					nDiamondUse = int.Parse(jsDat["diamond_use"].ToString());
					nRemain = int.Parse(jsDat["remain_times"].ToString());
					str = GameUtil.TEXT("use_diamond_opengate").Replace("%s1", string.Empty+nDiamondUse);
					str = str.Replace("%s2", string.Empty+nRemain);
					GameUtil.ShowMessageBoxCANCEL_Lock(GameUtil.TEXT("no_silver_key_header"),str, ()=>{
						ConfirmUseDiamond(nDiamondUse);
					});
				}
				else
				{
					GameUtil.ShowMessageBox(GameUtil.TEXT("no_silver_key_header"),GameUtil.TEXT("no_silver_key_desc"));
				}
			}
		}
		else if(m_nMode==2)
		{
			if(GamePlay.data.Player.GOLDEN_KEY>0)
			{
				GameUtil.ShowMessageBoxCANCEL_Lock(GameUtil.TEXT("use_golden_key_header"), GameUtil.TEXT("use_golden_key_desc"), ConfirmUseGoldenKey);
			}
			else
			{
				bEnable = bool.Parse(jsDat["enable"].ToString());
				if(bEnable)
				{
					nDiamondUse = int.Parse(jsDat["diamond_use"].ToString());
					nRemain = int.Parse(jsDat["remain_times"].ToString());
					str = GameUtil.TEXT("use_diamond_opengate").Replace("%s1", string.Empty+nDiamondUse);
					str = str.Replace("%s2", string.Empty+nRemain);
					GameUtil.ShowMessageBoxCANCEL_Lock(GameUtil.TEXT("no_golden_key_header"),str, ()=>{
						ConfirmUseDiamond(nDiamondUse);
					});
				}
				else
				{
					GameUtil.ShowMessageBox(GameUtil.TEXT("no_golden_key_header"),GameUtil.TEXT("no_golden_key_desc"));
				}
			}
		}
	}
	
	/// <summary>
	/// Both key confirmations send confirm value 1; the request carries only the area id and that
	/// value.
	/// </summary>
	void ConfirmUseGoldenKey()
	{
		CallAPIGate(1);
	}
	
	void ConfirmUseSilverKey()
	{
		CallAPIGate(1);
	}
	
	void ConfirmUseDiamond(int nDiamondUse)
	{
		// Local check before asking the server: holding 30 diamonds for a cost of 50 shows the
		// purchase prompt instead of sending a request.
		if(GamePlay.data.Player.Diamond < nDiamondUse)
		{
			GameUtil.ShowMessageBoxCANCEL(GameUtil.TEXT("underworld_open_gate_diamond_header"), GameUtil.TEXT("underworld_open_gate_diamond_desc"), BuyMoreDiamond);
			return;
		}
		CallAPIGate(2);
	}
	
	void BuyMoreDiamond()
	{
		Purchase.ShowPurchaseDiamond();
	}
	
	void OnDestroy()
	{
		// Releases the bundle prepared in Start.
		ABLoader.Unload("underworld_banner", true);
	}
}
