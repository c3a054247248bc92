using UnityEngine;

/// <summary>
/// Stars of a hero or item: children star_1 to star_6, the first nStar shown.
/// </summary>
public class StarShow : MonoBehaviour
{
	public void ShowStar(int nStar)
	{
		for (int i = 1; i <= 6; i++)
			transform.Find("star_" + i).gameObject.SetActive(i <= nStar);
	}
}
