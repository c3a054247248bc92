using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The exp each player level takes, from the "player_level" table.
/// </summary>
public class PlayerLevel
{
	static JsonData s_js;

	public static List<byte> Muskcehc()
	{
		List<byte> list = new List<byte>();
		GameUtil.AddByte(list, GuildLv.Table(ref s_js, "player_level").ToJson());
		return list;
	}
}
