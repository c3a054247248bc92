using UnityEngine;
using LitJson;

/// <summary>
/// The battle scene and what the scenes that start a battle hand it.
/// </summary>
public class SceneBattle : SceneManage
{
	/// <summary>
	/// Scene to go back to after the battle.
	/// </summary>
	public static string s_strFromScene = string.Empty;
	/// <summary>
	/// 0 for a rival battle, 1 for a revenge battle from the history, -1 outside the arena.
	/// </summary>
	public static int s_ArenaBattleMode = -1;
	public static string s_strArenaLogId = string.Empty;
	/// <summary>
	/// Story to save when the map is passed, or null.
	/// </summary>
	public static JsonData s_saveStoryWhenPassmap;
}
