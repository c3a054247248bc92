using System;
using UnityEngine;

/// <summary>
/// What the inventory scene, loaded on top of another, calls back: once its load is done, and on
/// its way back.
/// </summary>
public class InventoryDialog
{
	public static Action s_acAfterInvLoadDone;
	public static Action s_acBackFromInv;
}
