using UnityEngine;

public class GameZone
{
}
