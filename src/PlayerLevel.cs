using UnityEngine;

public class PlayerLevel
{
}
