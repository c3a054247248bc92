using UnityEngine;

/// <summary>
/// A bar that shows a value against its maximum by scaling its "bar" child.
/// </summary>
public class Guage : MonoBehaviour
{
	public float m_fValue;
	public float m_fMax;

	public void SetValue(float fValue, float fMax, float fScale)
	{
		m_fValue = fValue;
		m_fMax = fMax;
		float f = fMax <= 0 ? 0f : Mathf.Clamp01(fValue / fMax) * fScale;
		transform.Find("bar").localScale = new Vector3(f, 1f, 1f);
	}
}
