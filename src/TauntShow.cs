using UnityEngine;

/// <summary>
/// The taunt box: the player's own taunt (mode 0) or the rival's (other modes).
/// </summary>
public class TauntShow : MonoBehaviour
{
	public int m_nMode;

	void Start()
	{
		UpdateTauntText();
	}

	public void UpdateTauntText()
	{
		string strTaunt = GamePlay.data.Player.OffenceTaunt;
		if (m_nMode != 0 && GamePlay.m_jsRival != null && GameUtil.JsonDataContainsKey(GamePlay.m_jsRival, "taunt"))
			strTaunt = GamePlay.m_jsRival["taunt"].ToString();
		transform.Find("text_taunt").GetComponent<TypogenicText>().Text = strTaunt;
	}
}
