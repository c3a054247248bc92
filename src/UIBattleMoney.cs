using UnityEngine;

/// <summary>
/// The gold picked up in the current battle.
/// </summary>
public class UIBattleMoney
{
	public static int s_nGoldGet = 0;

	public static void ResetGoldGet()
	{
		s_nGoldGet = 0;
	}
}
