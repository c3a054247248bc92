using UnityEngine;

/// <summary>
/// A guild shop row: a shop row that is greyed and cannot be bought outside the item's guild
/// levels.
/// </summary>
public class GuildBuyBox : BuyBox
{
	public void InitCheckGuildLvLock(int nGuildLv, GameItemData itm)
	{
		bool bLock = nGuildLv < itm.GuildShopLvStart() || nGuildLv > itm.GuildShopLvTo();
		m_btBuy.m_bEnable = !bLock;
		GameUtil.UpdateBtnSelected(m_btBuy, bLock ? new Color(0.6f, 0.6f, 0.6f, 0.6f) : Color.white);
		transform.Find("text_lock").GetComponent<TypogenicText>().Text = bLock ? GameUtil.TEXT("guild_lv") + " " + itm.GuildShopLvStart() : string.Empty;
	}
}
