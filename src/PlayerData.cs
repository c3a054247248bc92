using UnityEngine;

public class PlayerData
{
}
