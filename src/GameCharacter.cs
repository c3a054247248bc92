using UnityEngine;

public class GameCharacter
{
}
