using System;
using LitJson;
using UnityEngine;

/// <summary>
/// The buy dialog: shows the item and its price; "bt_buy" sends BuyItem, merges the reply's data
/// into the save, runs the buy callback and closes; a failed reply shows its message. "bt_close"
/// closes with nothing bought.
/// </summary>
public class DialogBuy : MonoBehaviour
{
	GameItemData m_itm;
	string m_strShop;
	Action m_acBuy;

	public void InitItem(GameItemData itm, string strShop)
	{
		m_itm = itm;
		m_strShop = strShop;
		transform.Find("icon").GetComponent<SpriteRenderer>().sprite = itm.GetItemSprite();
		transform.Find("text_name").GetComponent<TypogenicText>().Text = itm.Title;
		transform.Find("text_desc").GetComponent<TypogenicText>().Text = itm.Desc;
		transform.Find("text_price").GetComponent<TypogenicText>().Text = GameUtil.COMMA_NUM(BuyBox.Price(itm, strShop));
		transform.Find("bt_buy").GetComponent<HudInput>().SetMouseUpCallback(OnBuy);
		transform.Find("bt_close").GetComponent<HudInput>().SetMouseUpCallback(go => Close());
	}

	public void SetBuyCallback(Action ac)
	{
		m_acBuy = ac;
	}

	public void ChangeLayers(int nLayer)
	{
		GameUtil.ChangeLayers(nLayer, gameObject);
	}

	void OnBuy(GameObject go)
	{
		if (!CallService.Use(this).IsLoading())
			CallService.Use(this).BuyItem(CBBuyDone, m_itm.CodeName, m_strShop);
	}

	void CBBuyDone(bool bAccess, string result)
	{
		if (!bAccess)
		{
			GameUtil.ShowMessageBox(GameUtil.TEXT("ERROR"), GameUtil.TEXT("alert_access_server_fail"), null, "UI_12");
			return;
		}
		JsonData jsData = JsonMapper.ToObject(result);
		if (jsData["status"].ToString() != "1")
		{
			GameUtil.ShowMessageBox(GameUtil.TEXT("ERROR"), jsData["message"].ToString(), null, "UI_12");
			return;
		}
		GamePlay.data.UpdateGameSave(jsData["data"], true);
		if (m_acBuy != null)
			m_acBuy();
		Close();
	}

	void Close()
	{
		if (GameUtil.gd == this)
			GameUtil.gd = null;
		Destroy(gameObject);
	}
}
