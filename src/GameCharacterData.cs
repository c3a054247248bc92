using UnityEngine;

public class GameCharacterData
{
}
