using System;
using UnityEngine;

/// <summary>
/// A diamond pack row of the shop: its diamonds (twice as many while its double-diamond offer
/// runs) and price; "bt_buy" hands the pack to the click callback.
/// </summary>
public class InAppBar : MonoBehaviour
{
	InAppProduct m_product;
	Action<InAppProduct> m_acClick;

	public void SetItem(InAppProduct product, bool bDouble)
	{
		m_product = product;
		transform.Find("text_diamond").GetComponent<TypogenicText>().Text = GameUtil.COMMA_NUM(product.DIAMOND * (bDouble ? 2 : 1));
		transform.Find("text_price").GetComponent<TypogenicText>().Text = product.PRICE;
		transform.Find("double_tag").gameObject.SetActive(bDouble);
		transform.Find("bt_buy").GetComponent<HudInput>().SetMouseUpCallback(go => { if (m_acClick != null) m_acClick(m_product); });
	}

	public void SetClickCallBack(Action<InAppProduct> ac)
	{
		m_acClick = ac;
	}
}
