using UnityEngine;

public class GameSkill
{
}
