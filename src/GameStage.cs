using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// One stage of a map: its map id, title, energy cost, last boss and the items it drops.
/// </summary>
public class GameStage
{
	JsonData m_js;

	public GameStage(JsonData js)
	{
		m_js = js;
	}

	public string MapID { get { return m_js["map_id"].ToString(); } }
	public string Title { get { return m_js["title"].ToString(); } }
	public int EnergyUSe { get { return int.Parse(m_js["energy"].ToString()); } }

	public GameCharacterData GetLastBoss()
	{
		return HeroDataBase.CharData(m_js["boss"].ToString());
	}

	public int GetLastBossLV()
	{
		return int.Parse(m_js["boss_lv"].ToString());
	}

	/// <summary>
	/// The items this stage drops that are in the Item table, of the given type or of any type
	/// for NONE; bAll keeps repeats.
	/// </summary>
	public GameItemData[] GetItemsDrop(bool bAll, GamePlay.E_ITEM_TYPE eType)
	{
		List<GameItemData> list = new List<GameItemData>();
		if (GameUtil.JsonDataContainsKey(m_js, "drops"))
			for (int i = 0; i < m_js["drops"].Count; i++)
			{
				GameItemData gI = HeroDataBase.Item(m_js["drops"][i].ToString());
				if (gI == null || (!bAll && list.Contains(gI)))
					continue;
				if (eType == GamePlay.E_ITEM_TYPE.NONE || gI.Type == eType.ToString().ToLower())
					list.Add(gI);
			}
		return list.ToArray();
	}
}
