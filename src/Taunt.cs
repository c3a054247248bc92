using UnityEngine;

/// <summary>
/// The arena taunt messages, by id.
/// </summary>
public class Taunt
{
	public static string GetTaunt(int nId)
	{
		return GameUtil.TEXT("taunt_" + nId);
	}
}
