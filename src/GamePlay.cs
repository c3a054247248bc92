using UnityEngine;

public class GamePlay
{
}
