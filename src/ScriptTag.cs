using UnityEngine;

/// <summary>
/// Holds only a string set in the Inspector and has no behaviour.
/// </summary>
public class ScriptTag : MonoBehaviour
{
	public string m_strCompany;
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
