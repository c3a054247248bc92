using UnityEngine;

public class InventoryDialog
{
}
