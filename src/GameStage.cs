using UnityEngine;

public class GameStage
{
}
