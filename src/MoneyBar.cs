using System;
using LitJson;
using UnityEngine;

/// <summary>
/// A gold offer row of the shop: the gold and its price in diamonds; "bt_buy" hands the offer's
/// shop id to the click callback.
/// </summary>
public class MoneyBar : MonoBehaviour
{
	string m_strShopId;
	Action<string> m_acClick;

	public void SetItem(JsonData jsOffer, int nIndex)
	{
		m_strShopId = jsOffer["shop_id"].ToString();
		transform.Find("text_gold").GetComponent<TypogenicText>().Text = GameUtil.COMMA_NUM(int.Parse(jsOffer["gold"].ToString()));
		transform.Find("text_price").GetComponent<TypogenicText>().Text = GameUtil.COMMA_NUM(int.Parse(jsOffer["diamond"].ToString()));
		transform.Find("bt_buy").GetComponent<HudInput>().SetMouseUpCallback(go => { if (m_acClick != null) m_acClick(m_strShopId); });
	}

	public void SetClickCallBack(Action<string> ac)
	{
		m_acClick = ac;
	}
}
