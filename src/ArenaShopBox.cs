/*
 * Shows the arena shop as a one-column scrolling list of buy boxes and opens a buy dialog for the
 * clicked item. dlgReady rebuilds the list from HeroDataBase.AllArenaItem, and UpdateListItem
 * binds each row through m_arrItemShownId, which maps a row index to an index in m_BuyItemSlot.
 * While a dialog held in GameUtil.gd is open, Update stops list dragging.
 */
using UnityEngine;

using System.Collections.Generic;
public class ArenaShopBox : GameListView
{
	private System.Action m_acClose;
	GameItemData[] m_BuyItemSlot;
	List<int> m_arrItemShownId;

	int m_nSate;

	bool bUpdateItemType = false;
	// PROCESS: UI Event
	// Use this for initialization
	protected override void SubStart ()
	{
		if (! ABLoader.IsReady()) 
			return;
		
		transform.Find("DLG/bt_close").GetComponent<HudInput>().
			SetMouseUpCallback(OnClose);

	}


	/// <summary>
	/// rewrite ListItem that should be setup for the first time
	/// </summary>
	public override void UpdateListItem(GameListItem goList)
	{
        if (goList.ItemId >= m_nDataCount || goList.ItemId < 0)
        {
            goList.gameObject.SetActive(false);
            return;
        }
		goList.gameObject.SetActive(true);
		var boxB        = goList.GetComponent<BuyBox>();

		// Row indexes go through m_arrItemShownId; it holds 0 to n-1 in order, so row 2 shows
		// m_BuyItemSlot[2].
		int nItemId = m_arrItemShownId[goList.ItemId];
		boxB.SetItem(m_BuyItemSlot[nItemId],string.Empty);
		boxB.SetClickCallBack(OnBuyClick);
	}

    /// <summary>
    /// OBJECT: Action Item
    /// </summary>
    public override GameObject GetListItem()
    {
        GameObject obj = Instantiate((GameObject)Resources.Load("UI/shop/item_box"));
        return obj;
    }
	/// <summary>
	/// EVENT: Close event
	/// </summary>
	/// <param name="go">Go.</param>
	void OnClose(GameObject go)
	{
		
		GetComponent<Animator>().Play("dialogOut");
	}

	void SetTypeItem()
	{
		m_BuyItemSlot = HeroDataBase.AllArenaItem();
		// The list is created once and then cleared and refilled on each rebuild.
		if (m_arrItemShownId == null) {
			m_arrItemShownId = new List<int>();
		} else {
			m_arrItemShownId.Clear();
		}

		for (int i=0;i<m_BuyItemSlot.Length;i++) {
			m_arrItemShownId.Add(i);
		}
	}
	public void UpdateItemSlot(bool bForceStart = false)
	{
		// Forcing start resets the drag position to the start of the list, as dlgReady does.
		if (bForceStart) {
			m_Drag.SetStart();
		}
		SetTypeItem(); 

        m_nDataCount = m_arrItemShownId.Count;

		m_nNumColInRow = 1;

		m_fOffsetX = 0.1f;
        m_fOffsetY = 0.1f;
        InitItem(true);
	}

	void Update ()
	{
		if (! ABLoader.IsReady()) 
			return;

		// Dragging is turned off while a dialog exists and back on once GameUtil.gd is null again.
		if (GameUtil.gd != null) {
			m_Drag.bProcess = false;
		} else {
			m_Drag.bProcess = true;
		}
	}

		void OnBuyClick(GameItemData itmUse)
		{
			GameUtil.ShowBuyDialog();

			DialogBuy scp = GameUtil.gd.GetComponent<DialogBuy>();
			scp.InitItem(itmUse,string.Empty);
			scp.SetBuyCallback(CBBuy);

			// The dialog is moved to the UI_2 layer and placed at the origin with z -5.
			GameUtil.gd.ChangeLayers(LayerMask.NameToLayer("UI_2"));
			GameUtil.gd.transform.position = new Vector3(0,0,-5);
		}

		// PROCESS : CALLBACK
		void CBBuy()
		{

		}

	internal void SetCloseCB(System.Action ac)
	{
		m_acClose = ac;
	}

    public void EndDialog()
    {
        // The close callback runs after Destroy is requested; Unity removes the object at the end
        // of the frame.
        Destroy(this.gameObject);
        if (m_acClose != null)
        {
            m_acClose();

        }
    }

    public void dlgReady()
    {
        UpdateItemSlot(true);
    }
}
