using UnityEngine;

public class GameOption
{
}
