using UnityEngine;

/// <summary>
/// Messages the game sends to the story: a story step waits for one message (s_strWaitMessage)
/// and goes on when it comes.
/// </summary>
public class StorySystem
{
	public static string s_strWaitMessage = string.Empty;

	public static void SendGameMessage(string strMessage)
	{
		if (strMessage == s_strWaitMessage)
			s_strWaitMessage = string.Empty;
	}
}
