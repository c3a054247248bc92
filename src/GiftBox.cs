using UnityEngine;

/// <summary>
/// The gift shown after a check-in or a reward.
/// </summary>
public class GiftBox
{
	public static GameObject m_ItmShow;
}
