using UnityEngine;

/// <summary>
/// Constants shared by the game.
/// </summary>
public class GameConst
{
	/// <summary>
	/// What a shop list sells.
	/// </summary>
	public enum TYPE_ITEM { INAPP, MONEY, EQUIPMENT, MATERIAL, USABLE }
}
