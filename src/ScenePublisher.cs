/*
 * Shows the native publisher dialog and, on OK, stores the chosen name in the "publisher_ref"
 * PlayerPrefs key and then fades to SceneTitle.
 */
using System.Xml.XPath;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class ScenePublisher: MonoBehaviour 
{
	private NativePublisherPref m_publisherPref;
	void Start() 
	{
		m_publisherPref = transform.Find("CanvasDlgNativePublisher").GetComponent<NativePublisherPref>();
		m_publisherPref.m_acOnOK = OnPublisherOK;
	}
	
	void Update() 
	{
		
	}
	
	void OnPublisherOK(string strPublisherName)
	{
		PlayerPrefs.SetString("publisher_ref", strPublisherName);
		SceneManage.SetNextSceneNameFade("SceneTitle", false, false);
	}
}
