using UnityEngine;

/// <summary>
/// A summon button for nNum draws of a tier: shows the price of that many draws, in diamonds when
/// the tier costs diamonds and in gold otherwise.
/// </summary>
public class SummonBt : MonoBehaviour
{
	public void SetTier(SummonTier tier, int nNum)
	{
		int nPrice = (tier.Diamond > 0 ? tier.Diamond : tier.Money) * nNum;
		transform.Find("text_price").GetComponent<TypogenicText>().Text = GameUtil.COMMA_NUM(nPrice);
	}
}
