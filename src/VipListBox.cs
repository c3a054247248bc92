/*
 * VIP dialog: SubStart loads the vipdata JSON resource and fills in the current level name, the
 * points, the next level target and the progress gauge. It also shows the current level in the
 * VipInfo panel and builds ten rows. Each row binds to the level at its ItemId, and releasing a
 * row shows that level in the panel. The back button destroys the dialog.
 */
using UnityEngine;
using System;
using LitJson;

public class VipListBox : GameListView
{
	Guage m_vipExpGuage;
	VipInfo m_vipInfo;
	VIP m_staticVIP;
	int m_nCurrentSelected;

    protected override void SubStart()
    {
        
		JsonData js = GameUtil.GetJsonFromFileResources("vipdata");
		m_staticVIP = new VIP(js);

		int nExpInCurnet = m_staticVIP.GetCurrentExpInCurentLevel();
		int nExpInNext = m_staticVIP.GetNextExpInCurentLevel();
		TypogenicText tVipCurrent = transform.Find("text_current_vip").GetComponent<TypogenicText>();
		TypogenicText tVipExp = transform.Find("text_current_vip_exp").GetComponent<TypogenicText>();
		TypogenicText tVipExpMax = transform.Find("text_current_vip_exp_max").GetComponent<TypogenicText>();
		transform.Find("vip_back").GetComponent<HudInput>().SetMouseUpCallback(go => 
            {
                GameObject.Destroy(gameObject);
            });
		tVipExp.Text = ""+GamePlay.data.Player.VIPPOINT;
		// The target shown is the next level's exp, the same total that VIPPOINT is compared with,
		// not the span inside the level.
		tVipExpMax.Text = " / "+m_staticVIP.GetNextVipData().Exp+" "+GameUtil.TEXT("EXP").ToUpper();
		tVipCurrent.Text = m_staticVIP.CurrentVipName();

		m_vipExpGuage = transform.Find("expBG").GetComponent<Guage>();
		m_vipExpGuage.SetValue(nExpInCurnet, nExpInNext, 1);

		m_vipInfo = new VipInfo(transform.Find("vip_info"));
		// At VIP level 0 there is no current entry, so the panel is hidden.
		m_vipInfo.SetVipShow(m_staticVIP.GetCurrentVipData());

		// Fixed at ten rows, matching the level 10 cap in VIP.
		m_nDataCount = 10;
		InitItem(true);
    }
	
	public override void UpdateListItem(GameListItem goList)
	{
		if(goList.ItemId >= m_nDataCount || goList.ItemId < 0)
		{
			goList.gameObject.SetActive(false);
		}
		else
		{
			goList.GetComponent<VipListBar>().SetData(m_staticVIP.VIPUse(goList.ItemId));
			goList.GetComponent<HudInput>().m_Drag = m_Drag;
			goList.GetComponent<HudInput>().SetMouseUpCallback(OnClickVipBar);
			goList.gameObject.SetActive(true);
		}
	}

	void OnClickVipBar(GameObject go)
	{
		// Row ids are zero-based, so row 0 shows level 1.
		int nVipId = go.GetComponent<GameListItem>().ItemId;
		
		m_vipInfo.SetVipShow(m_staticVIP.VIPUse(nVipId));
	}
	public override GameObject GetListItem()
	{
		GameObject goTmp = GameObject.Instantiate((GameObject)Resources.Load("UI/optionSetting/vip_list_bar"));
		return goTmp;
	}
	/// <summary>
	/// The whole dialog moves to nLayer first, then the list, mask and back button move one layer
	/// above it; reversing the order would put them back on nLayer.
	/// </summary>
	public override void SetLayer(int nLayer)
	{
		GameUtil.ChangeLayers(nLayer, gameObject);

		GameUtil.ChangeLayers(nLayer+1, transform.Find("list").gameObject);
		GameUtil.ChangeLayers(nLayer+1, transform.Find("bgFrameMask").gameObject);
		GameUtil.ChangeLayers(nLayer+1, transform.Find("vip_back").gameObject);
	}

	class VipInfo
	{
		Transform m_tf;
		TypogenicText m_textName;
		TypogenicText m_textDailyOfferName;
		TypogenicText m_textDailyOfferNum;
		TypogenicText m_textVipBonusName;
		TypogenicText m_textVipBonusNum;

		public VipInfo(Transform tf)
		{
			m_tf = tf;
			m_textName = m_tf.Find("text_name").GetComponent<TypogenicText>();
			m_textDailyOfferName = m_tf.Find("text_daily_offer_name").GetComponent<TypogenicText>();
			m_textDailyOfferNum = m_tf.Find("text_daily_offer_num").GetComponent<TypogenicText>();
			m_textVipBonusName = m_tf.Find("text_vip/text_vip_bonus_name").GetComponent<TypogenicText>();
			m_textVipBonusNum = m_tf.Find("text_vip/text_vip_bonus_num ").GetComponent<TypogenicText>();
		}

		public void SetVipShow(VIPData vDat)
		{
			if(vDat == null)
			{
				m_tf.gameObject.SetActive(false);
				return;
			}
			
			m_tf.gameObject.SetActive(true);
			
			m_textName.Text = vDat.Name;
			string strItems = string.Empty;
			string strNums = string.Empty;
			int n = 0;
			// Names and counts build two columns line by line, e.g. two offers give two names and
			// two lines of X and a count.
			for(n = 0; n < vDat.NumDailyOffer; n ++)
			{
				strItems += vDat.DailyOfferName(n)+"\n";
				strNums += "X "+vDat.DailyOfferNum(n)+"\n";
			}
			m_textDailyOfferName.Text = strItems;
			m_textDailyOfferNum.Text = strNums;
			// The daily offer text is rebuilt before its Height is read below.
			m_textDailyOfferName.RebuildMesh();
			
			strItems = string.Empty;
			strNums = string.Empty;
			for(n = 0; n < vDat.NumVipBonus; n ++)
			{
				strItems += vDat.VipBonusName(n)+"\n";
				strNums += "X "+vDat.VipBonusNum(n)+"\n";
			}
			
			Vector3 pos = m_textDailyOfferName.transform.localPosition;
			// Moves the bonus block below the daily offer text by that text's height in world
			// scale, keeping the block's own x; e.g. Height 3 at scale 0.5 moves it down 1.5.
			pos.y -= m_textDailyOfferName.Height * m_textDailyOfferName.transform.lossyScale.y;
			pos.x = m_tf.Find("text_vip").localPosition.x;
			m_tf.Find("text_vip").localPosition = pos;
			
			m_textVipBonusName.Text = strItems;
			m_textVipBonusNum.Text = strNums;
		}
	}
}
