using UnityEngine;

public class GameConst
{
}
