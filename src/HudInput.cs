using System;
using UnityEngine;

/// <summary>
/// Button of the HUD: the engine's mouse messages on this object call the mouse-up callback while
/// m_bEnable is on and no locking box outside it is open. Up is set for the frame of a mouse up,
/// read in Update and cleared after it.
/// </summary>
public class HudInput : MonoBehaviour
{
	public bool m_bEnable = true;
	/// <summary>
	/// The box that alone takes taps while it is open (GameUtil.ShowMessageBoxCANCEL_Lock).
	/// </summary>
	public static GameObject s_goLock;
	public GameDrag m_Drag;
	Action<GameObject> m_acMouseUp;
	bool m_bDown;
	bool m_bUp;

	public bool Down
	{
		get { return m_bDown; }
	}

	public bool Up
	{
		get { return m_bUp; }
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void SetMouseUpCallback(Action<GameObject> ac)
	{
		m_acMouseUp = ac;
	}

	public void ClearBtn()
	{
		m_bDown = false;
		m_bUp = false;
	}

	void LateUpdate()
	{
		m_bUp = false;
	}

	bool Locked()
	{
		return s_goLock != null && !transform.IsChildOf(s_goLock.transform);
	}

	void OnMouseDown()
	{
		if (m_bEnable && !Locked())
			m_bDown = true;
	}

	void OnMouseUp()
	{
		m_bDown = false;
		if (!m_bEnable || !isActiveAndEnabled || Locked())
			return;
		m_bUp = true;
		if (m_acMouseUp != null)
			m_acMouseUp(gameObject);
	}
}
