using UnityEngine;

public class SceneBattle
{
}
