/*
 * Shows the guild shop as a one-column scrolling list and refreshes it from the server.
 * CheckUpdateItemSlot requests the shop data, and its callback stores the guild level, updates or
 * resets the player's guild info and collects the ids under "disable". It then starts a coroutine
 * that waits for SubStart's ready flag before rebuilding the rows. Each row maps its ItemId
 * through m_arrItemShownId into the sorted item list. A finished purchase triggers the same
 * refresh with the scroll reset to the start.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class GuildShopBox : GameListView
{
	Action m_acClose;
	List<GameItemData> m_BuyItemSlot;
	/// <summary>
	/// Row index to m_BuyItemSlot index; SetTypeItem fills it as 0..n-1 in sorted order.
	/// </summary>
	List<int> m_arrItemShownId;

	int m_nSate;
	bool bUpdateItemType = false;

	int m_nGuildLv = 0;
	bool m_bSubStartDone = false;

	/// <summary>
	/// Ids from the server's "disable" array, passed to the item query on each rebuild.
	/// </summary>
	List<int> m_listAtMaxLimit;
	/// <summary>
	/// Carries the bForceStart argument across the asynchronous server call to the coroutine.
	/// </summary>
	bool m_bForceStart;

	/// <summary>
	/// If the asset loader is not ready on this call, the flag stays false and UpdateItemSlot keeps
	/// waiting.
	/// </summary>
	protected override void SubStart()
	{
		if (!ABLoader.IsReady())
		{
	   		return;
	  	}
	  	m_bSubStartDone = true;
	}

	public override void UpdateListItem(GameListItem goList)
	{
		// Row objects with no matching item are hidden instead of filled.
		if (goList.ItemId >= m_nDataCount || goList.ItemId < 0)
		{
			goList.gameObject.SetActive(false);
		}
		else
		{
			goList.gameObject.SetActive(true);
			GuildBuyBox box = goList.GetComponent<GuildBuyBox>();
			int nShownId = m_arrItemShownId[ goList.ItemId ];
			GameItemData buyItm = m_BuyItemSlot[ nShownId ];
			box.SetItem(buyItm, "guild");
			// The lock check uses the guild level from the latest server response.
			box.InitCheckGuildLvLock(m_nGuildLv, buyItm);
			box.SetClickCallBack(OnBuyClick);
		}
	}

	public override GameObject GetListItem()
	{
		GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("UI/guild/guild_shop_item_box"));
		return obj;
	}

	void SetTypeItem()
	{
		m_BuyItemSlot = HeroDataBase.AllGuildItemRequestLv(m_nGuildLv, m_listAtMaxLimit, true);
		// Ascending by the level at which each item opens, so items opening at levels 3, 1 and 2
		// show as 1, 2, 3.
		m_BuyItemSlot.Sort(SortByStartLv);

		if (m_arrItemShownId == null)
		{
			m_arrItemShownId = new List<int>();
		}
		else
		{
			m_arrItemShownId.Clear();
		}

		for (int i = 0; i < m_BuyItemSlot.Count; i++)
		{
			m_arrItemShownId.Add(i);
		}
	}

	static int SortByStartLv(GameItemData gi1, GameItemData gi2)
	{
		return gi1.GuildShopLvStart().CompareTo(gi2.GuildShopLvStart());
	}

	public System.Collections.IEnumerator UpdateItemSlot(bool bForceStart = false)
	{
		while (!m_bSubStartDone)
		{
			yield return new WaitForEndOfFrame();
		}

		// Resets the drag position to the top before rebuilding, as done after a purchase.
		if (bForceStart)
			m_Drag.SetStart();
		SetTypeItem();
		// UpdateListItem shows only rows below this count.
		m_nDataCount = m_arrItemShownId.Count;

		m_nNumColInRow = 1;
		m_fOffsetX = 0.1f;
		m_fOffsetY = 0.1f;

		InitItem(true);
	}

	void Update()
	{
		if (!ABLoader.IsReady())
		{
			return;
		}

		// List dragging is off while GameUtil.gd holds a dialog, so input on the dialog does not
		// scroll the list.
		if (GameUtil.gd != null)
		{
			m_Drag.bProcess = false;
		}
		else
		{
			m_Drag.bProcess = true;
		}

	}

	void OnBuyClick(GameItemData itmUse)
	{
		GameUtil.ShowBuyDialog();
		DialogBuy dlgBuy = GameUtil.gd.GetComponent<DialogBuy>();

		dlgBuy.InitItem(itmUse, "guild");
		dlgBuy.SetBuyCallback(CBBuy);
		GameUtil.gd.ChangeLayers(LayerMask.NameToLayer("UI_2"));

		GameUtil.gd.transform.position = new Vector3(0f, 0f, -5f);
	}

	void CBBuy()
	{
		CheckUpdateItemSlot(true);
	}

	public void CheckUpdateItemSlot(bool bForceStart = false)
	{
		m_bForceStart = bForceStart;
		CallService.Use(this).GuildShop(CBGetGuildLvDone);
	}

	void CBGetGuildLvDone(bool bAccess, string result)
	{
		if (bAccess)
		{
			JsonReader jsReader = new JsonReader(result);
			JsonData jsData = JsonMapper.ToObject(jsReader);

			// Any other status leaves the list unchanged and shows no message.
			if (jsData["status"].ToString() == "1")
			{
				JsonData jImplData = jsData["data"];
				m_nGuildLv = int.Parse(jImplData["guild_level"].ToString());

				JsonData jsMyInfo;
				if (GameUtil.JsonDataContainsKey(jImplData, "myinfo"))
				{
					jsMyInfo = jImplData["myinfo"];
					GamePlay.data.Player.UpdateMyGuildInfo(jsMyInfo);
				}
				else
				{
					GamePlay.data.Player.ResetMyGuildInfo();
				}

				JsonData jsMaxLimitList = jImplData["disable"];
				int nMaxLimitListCount = jsMaxLimitList.Count;
				m_listAtMaxLimit = new List<int>();
				for (int i = 0; i < nMaxLimitListCount; i++)
				{
					m_listAtMaxLimit.Add(int.Parse(jsMaxLimitList[i].ToString()));
				}

				// Run as a coroutine so the rebuild can wait for SubStart to finish.
				StartCoroutine( UpdateItemSlot(m_bForceStart) );
			}
		}
		else
		{
			GameUtil.ShowMessageBox(GameUtil.TEXT("ERROR"), GameUtil.TEXT("alert_access_server_fail"), null, "UI_12");
		}
	}
}
