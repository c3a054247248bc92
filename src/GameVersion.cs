using UnityEngine;

public class GameVersion
{
}
