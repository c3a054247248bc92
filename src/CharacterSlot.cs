using UnityEngine;

public class CharacterSlot
{
}
