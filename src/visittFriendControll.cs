/*
 * In visit-friend mode, this forces the object's active state to m_bVisible and its HudInput's
 * enable flag to m_bEnable, in Start and again every frame.
 */
using UnityEngine;

public class VisittFriendControll : MonoBehaviour
{
	public bool m_bEnable;
	public bool m_bVisible = true;
	HudInput hInput;

	// Use this for initialization
	void Start()
	{
		hInput = GetComponent<HudInput>();
		if(GamePlay.s_bVisitFriendMode)
		{
			gameObject.SetActive(m_bVisible);
			
			if(hInput != null)
			{
				hInput.m_bEnable = m_bEnable;
			}
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		if(GamePlay.s_bVisitFriendMode)
		{
			gameObject.SetActive(m_bVisible);
			if(hInput != null)
			{
				hInput.m_bEnable = m_bEnable;
			}
		}
	}
}
