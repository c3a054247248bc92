/*
 * Wraps one Item table row and keeps its numeric id beside it instead of reading it from the row.
 * Fields are read from the JSON on each access, and missing keys give an empty string or zero.
 * Flags such as buy and craft count as set only when the value is exactly 1.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// One item of the Item table (key "itemsID_" + id).
/// </summary>
public class GameItemData
{
	JsonData m_js;
	int m_nId;

	public GameItemData(JsonData js, int nId)
	{
		m_js = js;
		m_nId = nId;
	}

	string Str(string strKey)
	{
		return GameUtil.JsonDataContainsKey(m_js, strKey) ? m_js[strKey].ToString() : string.Empty;
	}

	int Int(string strKey)
	{
		return GameUtil.JsonDataContainsKey(m_js, strKey) ? int.Parse(m_js[strKey].ToString()) : 0;
	}

	public int ID { get { return m_nId; } }
	public string CodeName { get { return m_nId.ToString(); } }
	public string Name { get { return Str("name"); } }
	public string Title { get { return Str("title"); } }
	public string Desc { get { return Str("desc"); } }
	public string Type { get { return Str("type"); } }
	public int Price { get { return Int("price"); } }
	public int DiamondPrice { get { return Int("diamond"); } }
	public int Star() { return Int("star"); }
	public bool IsCanBuy() { return Int("buy") == 1; }
	public bool IsCanCraft() { return Int("craft") == 1; }
	/// <summary>
	/// Only the key's presence counts, so a row whose "guild_lv_start" is 0 is still a guild shop
	/// item.
	/// </summary>
	public bool IsGuildShopItem() { return GameUtil.JsonDataContainsKey(m_js, "guild_lv_start"); }
	public int GuildShopLvStart() { return Int("guild_lv_start"); }
	public int GuildShopLvTo() { return Int("guild_lv_to"); }
	public int GuildPointSellPrice() { return Int("guild_point"); }

	public Sprite GetItemSprite()
	{
		return Resources.Load<Sprite>("ItemIcon/" + Str("icon"));
	}

	public List<byte> Muskcehc()
	{
		List<byte> list = new List<byte>();
		// The id's four bytes, in machine byte order, come before the JSON text. Two rows with the
		// same JSON but different ids therefore give different bytes.
		GameUtil.AddByte(list, m_nId);
		GameUtil.AddByte(list, m_js.ToJson());
		return list;
	}
}
