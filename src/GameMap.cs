using UnityEngine;

public class GameMap
{
}
