using UnityEngine;

/// <summary>
/// Game events reported for analytics; here they are written to the log.
/// </summary>
public class SendAnalytic
{
	public static void SendGetArenaBonus()
	{
		Debug.Log("Analytic: get_arena_bonus");
	}
}
