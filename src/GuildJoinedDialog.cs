using UnityEngine;

/// <summary>
/// What the joined guild's dialogs share: the guild's id and the count of join requests waiting,
/// with whether that count has been read from the server yet.
/// </summary>
public class GuildJoinedDialog
{
	public static int m_nGuildId;
	public static int m_nNumberGuildRequest;
	public static bool bInitNumberGuildRequest;
}
