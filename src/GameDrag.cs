using UnityEngine;

/// <summary>
/// Drag area of a GameListView: scrolls the rows while bProcess is on.
/// </summary>
public class GameDrag : MonoBehaviour
{
	public bool bProcess = true;
	public float m_fPos;

	/// <summary>
	/// Scrolls back to the first row.
	/// </summary>
	public void SetStart()
	{
		m_fPos = 0f;
	}

	public Vector3 ItemStartScale()
	{
		return Vector3.one;
	}
}
