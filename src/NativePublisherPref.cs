using System;
using UnityEngine;

/// <summary>
/// Dialog where the player types the publisher that referred them; OK hands the name on.
/// </summary>
public class NativePublisherPref : MonoBehaviour
{
	public Action<string> m_acOnOK;

	public void OnOK()
	{
		string strName = transform.Find("input_publisher").GetComponent<UnityEngine.UI.InputField>().text;
		if (m_acOnOK != null)
			m_acOnOK(strName);
	}
}
