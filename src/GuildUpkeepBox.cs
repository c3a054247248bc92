using UnityEngine;

/// <summary>
/// Upkeep tab of the guild upgrade dialog: the guild points and the materials the guild's level takes
/// for its upkeep, the materials shown as held/needed, red when short, the same way as the upgrade slots.
/// </summary>
public class GuildUpkeepBox : MonoBehaviour
{
	public void CheckUpdateUpkeepInfo(int nGuildLv, int nGuildId, int nCurrentMember, int nGuildPoint, GuildItemInvetoryData inv)
	{
		transform.Find("text_point").GetComponent<TypogenicText>().Text = GameUtil.COMMA_NUM(nGuildPoint);
		for (int i = 0; i < 10; i++)
		{
			string itmUse = GuildItemInvetoryData.GetTaxItmUse(i, nGuildLv);
			GameObject goSlot = transform.Find("img_mat_" + (i + 1)).gameObject;
			goSlot.SetActive(!string.IsNullOrEmpty(itmUse) && itmUse != "0");
			if (!goSlot.activeSelf)
				continue;
			int nHave = inv.getNumItm(itmUse);
			int nUse = GuildItemInvetoryData.GetTaxItemIdNumUse(i, nGuildLv);
			TypogenicText text = goSlot.transform.Find("text_num").GetComponent<TypogenicText>();
			text.Text = nHave + "/" + nUse;
			text.ColorBottomLeft = nUse > nHave ? Color.red : Color.white;
		}
	}
}
