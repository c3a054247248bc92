using UnityEngine;

/// <summary>
/// Display options of the game.
/// </summary>
public class GameOption
{
	public static int s_nWidth = 1920;
	public static int s_nHeight = 1080;

	/// <summary>
	/// Puts the screen back to the game's resolution.
	/// </summary>
	public static void ResetResolution()
	{
		Screen.SetResolution(s_nWidth, s_nHeight, true);
	}
}
