using UnityEngine;

public class SceneBattleS
{
}
