using UnityEngine;

/// <summary>
/// The loaded stone of the chosen tier; it plays its summon animation when a draw succeeds.
/// </summary>
public class SummonStone : MonoBehaviour
{
	public void PlaySummon()
	{
		GetComponent<Animator>().Play("summon");
	}
}
