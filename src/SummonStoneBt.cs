using UnityEngine;

/// <summary>
/// A stone button of the summon scene: the tier's name and the stones held, and the summon id that
/// a draw with this stone asks for.
/// </summary>
public class SummonStoneBt : MonoBehaviour
{
	SummonTier m_tier;

	public string SUMMON_ID
	{
		get { return m_tier.SummonId; }
	}

	public void SetTier(SummonTier tier)
	{
		m_tier = tier;
		transform.Find("text_name").GetComponent<TypogenicText>().Text = tier.ItemName;
		transform.Find("text_num").GetComponent<TypogenicText>().Text = "X " + tier.NumStone;
	}
}
