using UnityEngine;

/// <summary>
/// The battle camera; its dim colour darkens the map (0 clear, 1 dark).
/// </summary>
public class GameCamera : MonoBehaviour
{
	public float m_fDim;

	public void SetDimColor(float fDim)
	{
		m_fDim = fDim;
	}
}
