using System;
using LitJson;
using UnityEngine;

/// <summary>
/// Buff tab of the guild upgrade dialog: lists the guild's buffs from its "buff" JSON, one
/// "text_buff_N" line each, its name and value. The buffs are only shown here, so there is never a
/// change to save and SaveBuffChangeAndClose goes straight on to its callback.
/// </summary>
public class GuildBuffBox : MonoBehaviour
{
	public int m_nGuildLv;
	public int m_nGuildId;
	public int m_nCurrentMember;
	JsonData m_jsBuff;
	Action<JsonData> m_acGuildInfoCB;

	public void CheckUpdateBuffInfo(int nGuildLv, int nGuildId, int nCurrentMember, JsonData jsBuff, Action<JsonData> acGuildInfoCB)
	{
		m_nGuildLv = nGuildLv;
		m_nGuildId = nGuildId;
		m_nCurrentMember = nCurrentMember;
		m_jsBuff = jsBuff;
		m_acGuildInfoCB = acGuildInfoCB;
		int nCount = (m_jsBuff != null && m_jsBuff.IsArray) ? m_jsBuff.Count : 0;
		GameUtil.ClearTexts(transform, "text_buff_");
		for (int i = 0; i < nCount; i++)
			transform.Find("text_buff_" + (i + 1)).GetComponent<TypogenicText>().Text = m_jsBuff[i]["name"] + " " + m_jsBuff[i]["value"];
	}

	public void SaveBuffChangeAndClose(Action acDone)
	{
		if (acDone != null)
			acDone();
	}
}
