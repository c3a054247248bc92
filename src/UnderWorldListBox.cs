/*
 * Scrolling dialog of stage rows built from a JSON array, with a live countdown to an expiry time.
 * InitData must run first: it stores the data, mode and expiry and finds the header countdown
 * text, which dlgReady and CountTime then rely on. dlgReady sizes and builds the rows and sets
 * m_bInit. From then on, Update sends the ready message every frame, and CountTime pushes the same
 * time string and color to every buffered row and, in modes 1 and 2, to the header. Picking a row
 * resolves its map id and fires m_acCBOnStageSelect; EndDialog fires m_acCBOnClose and destroys
 * the dialog.
 */
using UnityEngine;
using System;
using LitJson;

public class UnderWorldListBox : GameListView
{
	JsonData m_jsData;
	DateTime m_refreshDate;
	int m_nMode;
	internal Action m_acCBOnStageSelect;
	internal Action m_acCBOnClose;
	TypogenicText m_TextTimeOut;
	bool m_bInit;
	Color clNormalColor = new Color(255.0f/255.0f, 177.0f/255.0f, 94.0f/255.0f);

    protected override void SubStart()
    {
		Transform btClose = transform.Find("DLG/bt_close");
		HudInput hIpIt = btClose.GetComponent<HudInput>();
		hIpIt.SetMouseUpCallback(OnBtClick);
    }
	void Update()
	{
		CountTime();

		if(m_bInit)
		{
			StorySystem.SendGameMessage("underworld_box_ready");
		}
	}
	void OnBtClick(GameObject go)
	{
		if(go.name.Equals("bt_close"))
		{
			m_Drag.gameObject.SetActive(false);
			GetComponent<Animator>().Play("dialogOut");
		}
	}
	void CountTime()
	{
		// Remaining time is expiry minus current UTC; e.g. 90 seconds left gives TotalMinutes 1.5,
		// which is under 5, so the text is red and reads 0 : 01 : 30.
		DateTime serverNow = TimeZoneInfo.ConvertTimeToUtc(DateTime.Now);
		long  diff = m_refreshDate.Ticks - serverNow.Ticks;
		var timeSpan = new TimeSpan( diff );

		Color cl = clNormalColor;
		string strTime = string.Empty;
		if(timeSpan.TotalMinutes < 0)
		{
			if(timeSpan.TotalMinutes <= 0)
				cl = Color.red;
			strTime = GameUtil.TEXT("gift_box_expire");
		}
		else
		{
			if(timeSpan.TotalMinutes < 5)
				cl = Color.red;
			
			// Hours are the whole total, so 26 hours 3 minutes 4 seconds left prints 26 : 03 : 04.
			strTime = strTime + ((int)timeSpan.TotalHours) + " : "+(timeSpan.Minutes.ToString("00")) + " : "+(timeSpan.Seconds.ToString("00"));
		}

		if(m_listItemBuffer!=null)
		{
			for(int nId = 0; nId < m_listItemBuffer.Count; nId++)
			{
				UnderWorldListItem itemTmp = (UnderWorldListItem)m_listItemBuffer[nId];
				itemTmp.SetTimeOut(strTime, cl);
			}
		}
		if(strTime != null)
		{
			if(m_nMode == 1 || m_nMode == 2)
			{
				m_TextTimeOut.ColorBottomLeft = cl;
				m_TextTimeOut.Text = strTime;
			}
		}
	}
	public void InitData(JsonData js, string strGateName, double expireDate, int nMode)
	{
		m_jsData = js;

		m_nMode = nMode;
		// expireDate counts seconds from the Unix epoch in UTC.
		DateTime _dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		m_refreshDate = _dt.AddSeconds(expireDate);

		TypogenicText tTitle = transform.Find("DLG/haeder_bar/text").GetComponent<TypogenicText>();
		tTitle.Text = strGateName.ToUpper();

		m_TextTimeOut = transform.Find("DLG/text_time/text_timecount").GetComponent<TypogenicText>();

		if(m_nMode == 0)
		{
			transform.Find("DLG/text_time").gameObject.SetActive(false);
		}
		else if(m_nMode == 1 || m_nMode == 2)
		{			
			transform.Find("DLG/text_time").gameObject.SetActive(true);
		}
	}
	public override void UpdateListItem(GameListItem goList)
	{
		// Rows past the data count or with a negative id are hidden instead of bound.
		if(goList.ItemId >= m_nDataCount || goList.ItemId < 0)
		{
			goList.gameObject.SetActive(false);
		}
		else
		{
			goList.gameObject.SetActive(true);
			UnderWorldListItem uitem = (UnderWorldListItem)goList;

			JsonData itemDat = m_jsData[goList.ItemId];
			string strMapId = itemDat["map_id"].ToString();
			// The enable value must be text that bool.Parse accepts, or this throws.
			uitem.SetData(strMapId,m_nMode,bool.Parse(itemDat["enable"].ToString()));

			uitem.SetSelectionCallBack(OnSelectStage);
			HudInput[] hiptTmp = goList.GetComponentsInChildren<HudInput>();
			if(hiptTmp!=null)
			{
				foreach(HudInput hiTmp in hiptTmp)
				{
					hiTmp.m_Drag = m_Drag;
				}
			}
		}
	}
	void OnSelectStage(int nIdx)
	{
		JsonData itemDat = m_jsData[nIdx];
		string strMapId = itemDat["map_id"].ToString();
		HeroDataBase.CalZoneIDMapIDStageIDFromMapID(int.Parse(strMapId));
		
		if(m_acCBOnStageSelect != null)
			m_acCBOnStageSelect();
	}
	public override GameObject GetListItem()
	{
		GameObject goTmp = GameObject.Instantiate((GameObject)Resources.Load("UI/underworld/UnderWorldBar"));
		return goTmp;
	}
	public void EndDialog()
	{
		if(m_acCBOnClose != null)
			m_acCBOnClose();
		
		m_bInit = false;
		GameObject.Destroy(gameObject);
	}
	public void dlgReady()
	{
		m_nDataCount = m_jsData.Count;
		m_nNumColInRow = 1;
		m_fOffsetY = 0.0f;
		InitItem(true);

		m_bInit = true;
	}
}
