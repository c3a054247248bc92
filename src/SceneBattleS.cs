using UnityEngine;

/// <summary>
/// The test battle scene: the heroes and enemies picked in SceneSelectHeroForTest (ids, 0 for
/// none) and their levels.
/// </summary>
public class SceneBattleS : SceneManage
{
	public static int[] m_heroSelected = new int[5];
	public static int[] m_EnemySelected = new int[5];
	public static int s_nHeroLV = 0;
	public static int s_nEnemyLV = 0;
}
