using System;
using UnityEngine;

/// <summary>
/// The legendary summon button: a click runs m_acOnSummon.
/// </summary>
public class ButtonSummonLegendrary : HudInput
{
	public Action m_acOnSummon;

	void Start()
	{
		SetMouseUpCallback(go => { if (m_acOnSummon != null) m_acOnSummon(); });
	}
}
