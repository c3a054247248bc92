using System;
using UnityEngine;

/// <summary>
/// The free summon button. The free draw can be taken once the save's "free_summon_time" (Unix
/// seconds, UTC) has passed; a save without it has the draw ready.
/// </summary>
public class ButtonSummonFreeDraw : HudInput
{
	public bool IS_CAN_FREE
	{
		get
		{
			if (!GameUtil.JsonDataContainsKey(GamePlay.data.SaveData, "free_summon_time"))
				return true;
			double dNext = double.Parse(GamePlay.data.SaveData["free_summon_time"].ToString());
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds() >= dNext;
		}
	}
}
