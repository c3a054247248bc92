using UnityEngine;

/// <summary>
/// A summon button for nNum draws of a tier: shows the price of that many draws, in diamonds when
/// the tier costs diamonds, in gold when it costs gold, and in friend points otherwise.
/// </summary>
public class SummonBt : MonoBehaviour
{
	public void SetTier(SummonTier tier, int nNum)
	{
		int nPrice = (tier.Diamond > 0 ? tier.Diamond : tier.Money > 0 ? tier.Money : tier.Social) * nNum;
		transform.Find("text_price").GetComponent<TypogenicText>().Text = GameUtil.COMMA_NUM(nPrice);
	}
}
