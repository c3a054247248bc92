using UnityEngine;

public class TeamSlot
{
}
