using UnityEngine;

public class UIBattleMoney
{
}
