/*
 * Scrolling shop list on GameListView that shows one item category at a time. UpdateItemSlot picks
 * the category, loads its buy items, and sets the row count, column count and active child list
 * ("list" or "list2") before calling InitItem. GetListItem and UpdateListItem then create and fill
 * the rows for that category. Diamond packs and "Extra" money offers use three-column bars filled
 * from Purchase and BrivaNiaShop. Other categories use single-column item boxes from HeroDataBase,
 * whose click opens a buy dialog.
 */
using System.Xml.XPath;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class ShopBuyList : GameListView
{
	GameItemData[] m_BuyItemSlot;
	/// <summary>
	/// Maps a visible row to an index in m_BuyItemSlot; SetTypeItem fills it as 0 to n-1 in order.
	/// </summary>
	List<int> m_arrItemShownId;
	/// <summary>
	/// The first UpdateItemSlot, from SubStart, therefore shows equipment.
	/// </summary>
	int m_nTypeItm = (int)GameConst.TYPE_ITEM.EQUIPMENT;
	int m_nSate = 0;
	bool bUpdateItemType = false;
	GameObject m_goPromoTag;
	
	protected override void SubStart()
	{
		if(!ABLoader.IsReady())
			return;
		
		m_goPromoTag = transform.Find("promo_tag").gameObject;
		
		UpdateItemSlot();
	}
	
	public override void UpdateListItem(GameListItem goList)
	{
		// Row indexes at or beyond m_nDataCount, or below zero, are hidden.
		if(goList.ItemId>=m_nDataCount || goList.ItemId<0)
		{
			goList.gameObject.SetActive(false);
			return;
		}
		
		if(m_nTypeItm==(int)GameConst.TYPE_ITEM.INAPP)
		{
			// For diamond packs, the promo tag follows the double-diamond flag.
			m_goPromoTag.SetActive(DoubleDiamondData.m_bDoubleDiamondActive);
			UpdateListItemInApp(goList);
		}
		else if(m_nTypeItm==(int)GameConst.TYPE_ITEM.MONEY)
		{
			m_goPromoTag.SetActive(false);
			UpdateListItemMoney(goList);
		}
		else
		{
			m_goPromoTag.SetActive(false);
			goList.gameObject.SetActive(true);
			BuyBox bbUse = goList.GetComponent<BuyBox>();
			int nId = m_arrItemShownId[goList.ItemId];
			bbUse.SetItem(m_BuyItemSlot[nId], string.Empty);
			bbUse.SetClickCallBack((GameItemData itmUse)=>{
				this.OnBuyClick(itmUse);
			});
			
			bbUse.name = bbUse.GetName() + goList.ItemId;
		}
		// Gives the list's drag object to every HudInput in the row.
		HudInput[] inputs = goList.GetComponentsInChildren<HudInput>();
		if(inputs!=null)
		{
			foreach(HudInput input in inputs)
			{
				input.m_Drag = m_Drag;
			}
		}
	}
	
	void UpdateListItemInApp(GameListItem goList)
	{
		goList.gameObject.SetActive(true);
		// The row index is used directly in both the product array and the double-diamond info
		// array, so both must share an order and hold at least m_nDataCount entries.
		goList.GetComponent<InAppBar>().SetItem(Purchase.m_arrProduct[goList.ItemId], DoubleDiamondData.m_arrDoubleDiamondInfo[goList.ItemId]);
		goList.GetComponent<InAppBar>().SetClickCallBack(OnBuyInApp);
	}
	
	void UpdateListItemMoney(GameListItem goList)
	{
		goList.gameObject.SetActive(true);
		goList.GetComponent<MoneyBar>().SetItem(BrivaNiaShop.Get().m_listMoneyShop[goList.ItemId], goList.ItemId);
		goList.GetComponent<MoneyBar>().SetClickCallBack(OnBuyGold);
	}
	
	void OnBuyInApp(InAppProduct iapP)
	{
		Purchase.PurchaseItem(iapP.PRODUCT);
	}
	
	void OnBuyGold(string strShopId)
	{
		Purchase.OnBuyGold(strShopId);
	}
	
	public override GameObject GetListItem()
	{
		GameObject go = null;
		if(m_nTypeItm==(int)GameConst.TYPE_ITEM.INAPP)
		{
			go = (GameObject)Instantiate(Resources.Load("UI/shop/brivania_bar"));
		}
		else if(m_nTypeItm==(int)GameConst.TYPE_ITEM.MONEY)
		{
			go = (GameObject)Instantiate(Resources.Load("UI/shop/money_bar"));
		}
		else
		{
			go = (GameObject)Instantiate(Resources.Load("UI/shop/item_box"));
		}
		return go;
	}
	
	//--------------
	void SetTypeItem(int nType)
	{
		int i = 0;
		string strType = "Equipment";
		if(nType == (int)GameConst.TYPE_ITEM.USABLE)
			strType = "Usable";
		if(nType == (int)GameConst.TYPE_ITEM.EQUIPMENT)
			strType = "Equipment";
		if(nType == (int)GameConst.TYPE_ITEM.MATERIAL)
			strType = "Material";
		if(nType == (int)GameConst.TYPE_ITEM.INAPP)
			strType = "Diamonds&Coin";
		if(nType == (int)GameConst.TYPE_ITEM.MONEY)
			strType = "Extra";
		
		m_BuyItemSlot = HeroDataBase.AllBuyItem(strType);
		
		if(m_arrItemShownId == null)
		{
			m_arrItemShownId = new List<int>();
		}
		else
		{
			m_arrItemShownId.Clear();
		}
		m_nTypeItm = nType;
		for(i=0; i<m_BuyItemSlot.Length; ++i)
		{
			m_arrItemShownId.Add(i);
		}
	}
	
	public void UpdateItemSlot()
	{
		UpdateItemSlot(m_nTypeItm, false);
	}
	
	public void UpdateItemSlot(int nType, bool bForceStart = false)
	{
		// Passing true moves the drag back to its start, for example when switching category.
		if(bForceStart)
			m_Drag.SetStart();
		
		SetTypeItem(nType);
		
		// Diamond packs and money offers use three columns in "list2"; item categories use one
		// column in "list".
		if(m_nTypeItm==(int)GameConst.TYPE_ITEM.INAPP)
		{
			m_nDataCount = Purchase.GetNumDiamondProduct();
			m_nNumColInRow = 3;
			m_fOffsetX = 0.1f;
			m_fOffsetY = 0.1f;
			transform.Find("list2").gameObject.SetActive(true);
			transform.Find("list").gameObject.SetActive(false);
			ChangeList(transform.Find("list2"));
		}
		else if(m_nTypeItm==(int)GameConst.TYPE_ITEM.MONEY)
		{
			m_nDataCount = BrivaNiaShop.Get().m_listMoneyShop.Count;
			m_nNumColInRow = 3;
			m_fOffsetX = 0.1f;
			m_fOffsetY = 0.1f;
			transform.Find("list2").gameObject.SetActive(true);
			transform.Find("list").gameObject.SetActive(false);
			ChangeList(transform.Find("list2"));
		}
		else
		{
			m_nDataCount = m_arrItemShownId.Count;
			m_nNumColInRow = 1;
			m_fOffsetX = 0.1f;
			m_fOffsetY = 0.1f;
			transform.Find("list2").gameObject.SetActive(false);
			transform.Find("list").gameObject.SetActive(true);
			ChangeList(transform.Find("list"));
		}
		
		InitItem(true);
	}
	
	void Update()
	{
		if(!ABLoader.IsReady())
			return;
		
		// Dragging stops whenever a GameUtil dialog is open.
		if(GameUtil.gd != null)
			m_Drag.bProcess = false;
		else
			m_Drag.bProcess = true;
	}
	
	void OnBuyClick(GameItemData itmUse)
	{
		// The buy dialog is then read from GameUtil.gd, moved to the UI_2 layer and placed at z
		// -5.
		GameUtil.ShowBuyDialog();
		
		DialogBuy buyDlg = GameUtil.gd.GetComponent<DialogBuy>();
		buyDlg.InitItem(itmUse, string.Empty);
		buyDlg.SetBuyCallback(CBBuy);
		
		GameUtil.gd.ChangeLayers(LayerMask.NameToLayer("UI_2"));
		GameUtil.gd.transform.position = new Vector3(0, 0, -5);
	}
	
	void CBBuy()
	{
	}
}
