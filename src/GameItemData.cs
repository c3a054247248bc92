using UnityEngine;

public class GameItemData
{
}
