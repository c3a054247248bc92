using UnityEngine;

/// <summary>
/// A player's flag, by nationality id.
/// </summary>
public class NationalityFlag : MonoBehaviour
{
	public int m_flagId;

	public void ShowFlagPic()
	{
		GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("UI/flag/flag_" + m_flagId);
	}
}
