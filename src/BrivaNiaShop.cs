using System.Collections.Generic;
using LitJson;

/// <summary>
/// The gold offers of the shop's "Extra" list, from the Resources "money_shop": each entry has its
/// shop id, the gold it gives and its price in diamonds.
/// </summary>
public class BrivaNiaShop
{
	static BrivaNiaShop s_shop;
	public List<JsonData> m_listMoneyShop = new List<JsonData>();

	public static BrivaNiaShop Get()
	{
		if (s_shop == null)
		{
			s_shop = new BrivaNiaShop();
			JsonData js = GameUtil.GetJsonFromFileResources("money_shop");
			for (int i = 0; i < js.Count; i++)
				s_shop.m_listMoneyShop.Add(js[i]);
		}
		return s_shop;
	}
}
