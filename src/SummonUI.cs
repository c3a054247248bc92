using UnityEngine;

/// <summary>
/// The summon scene's stone and button panel, hidden while a summon plays.
/// </summary>
public class SummonUI : MonoBehaviour
{
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
