using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// One zone of the Map table: its name and its maps, and the difficulty the player picked there
/// (kept in PlayerPrefs).
/// </summary>
public class GameZone
{
	JsonData m_js;
	List<GameMap> m_listMap = new List<GameMap>();
	public int m_nDifficultly;

	public GameZone(JsonData js)
	{
		m_js = js;
		for (int i = 0; i < js["maps"].Count; i++)
			m_listMap.Add(new GameMap(js["maps"][i]));
	}

	public string NAME
	{
		get { return m_js["name"].ToString(); }
	}

	public int NumMap()
	{
		return m_listMap.Count;
	}

	public GameMap Map(int nId)
	{
		return m_listMap[nId];
	}

	public void SaveDifficultly()
	{
		PlayerPrefs.SetInt("difficultly_" + NAME, m_nDifficultly);
	}

	public void LoadDifficultly()
	{
		m_nDifficultly = PlayerPrefs.GetInt("difficultly_" + NAME, 0);
	}

	public List<byte> Muskcehc()
	{
		List<byte> list = new List<byte>();
		GameUtil.AddByte(list, m_js.ToJson());
		return list;
	}
}
