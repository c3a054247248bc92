using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The upkeep a guild of one level pays, from the "guild_tax" table.
/// </summary>
public class GuildTax
{
	static JsonData s_js;
	public string[] ItemId;
	public int[] ItemNum;

	public static GuildTax Get(int nLv)
	{
		JsonData js = GuildLv.Table(ref s_js, "guild_tax");
		if (!GameUtil.JsonDataContainsKey(js, nLv.ToString()))
			return null;
		GuildTax gt = new GuildTax();
		GuildLv.ReadItems(js[nLv.ToString()], out gt.ItemId, out gt.ItemNum);
		return gt;
	}

	public static List<byte> Muskcehc()
	{
		List<byte> list = new List<byte>();
		GameUtil.AddByte(list, GuildLv.Table(ref s_js, "guild_tax").ToJson());
		return list;
	}
}
