using System;
using UnityEngine;

/// <summary>
/// One row of a shop list: the item's icon, name and price, and a buy button ("bt_buy") that hands
/// the item to the click callback. The price is in guild points for the "guild" shop, in diamonds
/// for an item priced in them, and in gold otherwise.
/// </summary>
public class BuyBox : MonoBehaviour
{
	protected GameItemData m_itm;
	protected HudInput m_btBuy;
	Action<GameItemData> m_acClick;

	public void SetItem(GameItemData itm, string strShop)
	{
		m_itm = itm;
		transform.Find("icon").GetComponent<SpriteRenderer>().sprite = itm.GetItemSprite();
		transform.Find("text_name").GetComponent<TypogenicText>().Text = itm.Title;
		transform.Find("text_price").GetComponent<TypogenicText>().Text = GameUtil.COMMA_NUM(Price(itm, strShop));
		m_btBuy = transform.Find("bt_buy").GetComponent<HudInput>();
		m_btBuy.SetMouseUpCallback(OnClick);
	}

	public static int Price(GameItemData itm, string strShop)
	{
		if (strShop == "guild")
			return itm.GuildPointSellPrice();
		return itm.DiamondPrice > 0 ? itm.DiamondPrice : itm.Price;
	}

	public void SetClickCallBack(Action<GameItemData> ac)
	{
		m_acClick = ac;
	}

	public string GetName()
	{
		return m_itm.Name;
	}

	void OnClick(GameObject go)
	{
		if (m_acClick != null)
			m_acClick(m_itm);
	}
}
