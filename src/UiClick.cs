using UnityEngine;
using UnityEngine.EventSystems;
using System;
 
public class UiClick : MonoBehaviour, IPointerClickHandler
{
	/// <summary>
	/// Called with this component's GameObject on every pointer click; when it is null, clicks are
	/// ignored.
	/// </summary>
	public Action<GameObject> m_acClick;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if(m_acClick != null)
			m_acClick(this.gameObject);
	}
}
