using UnityEngine;

/// <summary>
/// The guild emblems of the "guild_icon" bundle: 49 of them, named guild_icon_1 to guild_icon_49;
/// an emblem id is its index plus one.
/// </summary>
public class GuildEmblemData
{
	const int NUM_EMBLEM = 49;

	public static int GetGuildEmblemLength()
	{
		return NUM_EMBLEM;
	}

	public static string GetGuildEmblemPrefabName(int nIndex)
	{
		return "guild_icon_" + (nIndex + 1);
	}
}
