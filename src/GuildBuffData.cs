using LitJson;
using UnityEngine;

/// <summary>
/// The guild's bonus for the coming battle, taken from a battle start reply's "guild_buff"; a
/// reply without one clears it.
/// </summary>
public class GuildBuffData
{
	public static JsonData s_jsGuildBonus;

	public static void CheckGuildBonus(JsonData jsReply)
	{
		s_jsGuildBonus = GameUtil.JsonDataContainsKey(jsReply, "guild_buff") ? jsReply["guild_buff"] : null;
	}
}
