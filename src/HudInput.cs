using System;
using UnityEngine;

/// <summary>
/// Button of the HUD: the engine's mouse messages on this object call the mouse-up callback while
/// m_bEnable is on.
/// </summary>
public class HudInput : MonoBehaviour
{
	public bool m_bEnable = true;
	public GameDrag m_Drag;
	Action<GameObject> m_acMouseUp;
	bool m_bDown;

	public bool Down
	{
		get { return m_bDown; }
	}

	public void SetMouseUpCallback(Action<GameObject> ac)
	{
		m_acMouseUp = ac;
	}

	public void ClearBtn()
	{
		m_bDown = false;
	}

	void OnMouseDown()
	{
		if (m_bEnable)
			m_bDown = true;
	}

	void OnMouseUp()
	{
		m_bDown = false;
		if (!m_bEnable || !isActiveAndEnabled)
			return;
		if (m_acMouseUp != null)
			m_acMouseUp(gameObject);
	}
}
