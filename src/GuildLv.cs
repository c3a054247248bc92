using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// One guild level of the "guild_lv" table: the guild points and the items that reaching it
/// takes.
/// </summary>
public class GuildLv
{
	static JsonData s_js;
	public int Point;
	public string[] ItemId;
	public int[] ItemNum;

	internal static JsonData Table(ref JsonData js, string strName)
	{
		if (js == null)
			js = GameUtil.GetJsonFromFileResources(strName) ?? new JsonData();
		return js;
	}

	internal static void ReadItems(JsonData js, out string[] arId, out int[] arNum)
	{
		int n = GameUtil.JsonDataContainsKey(js, "items") ? js["items"].Count : 0;
		arId = new string[n];
		arNum = new int[n];
		for (int i = 0; i < n; i++)
		{
			arId[i] = js["items"][i]["id"].ToString();
			arNum[i] = int.Parse(js["items"][i]["n"].ToString());
		}
	}

	/// <summary>
	/// Level nLv, or null past the last level.
	/// </summary>
	public static GuildLv Get(int nLv)
	{
		JsonData js = Table(ref s_js, "guild_lv");
		if (!GameUtil.JsonDataContainsKey(js, nLv.ToString()))
			return null;
		GuildLv gl = new GuildLv();
		gl.Point = int.Parse(js[nLv.ToString()]["point"].ToString());
		ReadItems(js[nLv.ToString()], out gl.ItemId, out gl.ItemNum);
		return gl;
	}

	public static List<byte> Muskcehc()
	{
		List<byte> list = new List<byte>();
		GameUtil.AddByte(list, Table(ref s_js, "guild_lv").ToJson());
		return list;
	}
}
