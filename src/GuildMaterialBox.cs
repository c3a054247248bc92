using System;
using LitJson;
using UnityEngine;

/// <summary>
/// Material tab of the guild upgrade dialog: the slots in use out of the maximum and one
/// "text_item_N" line per stack of the guild inventory.
/// </summary>
public class GuildMaterialBox : MonoBehaviour
{
	public int m_nGuildId;
	Action<JsonData, JsonData> m_acGuildInfoInvCB;

	public void CheckUpdateGuildMaterialInfo(int nGuildId, GuildItemInvetoryData inv, Action<JsonData, JsonData> acGuildInfoInvCB)
	{
		m_nGuildId = nGuildId;
		m_acGuildInfoInvCB = acGuildInfoInvCB;
		transform.Find("text_slot").GetComponent<TypogenicText>().Text = inv.getNumItmSlotUse() + "/" + inv.getNumItmSlotMax();
		GameUtil.ClearTexts(transform, "text_item_");
		int i = 0;
		foreach (GuildItemSlot slot in inv.GetGuildInventoryList())
		{
			i++;
			transform.Find("text_item_" + i).GetComponent<TypogenicText>().Text = slot.Title + " X " + slot.Count;
		}
	}
}
