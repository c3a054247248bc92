using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// One map of a zone and its stages.
/// </summary>
public class GameMap
{
	List<GameStage> m_listStage = new List<GameStage>();

	public GameMap(JsonData js)
	{
		for (int i = 0; i < js["stages"].Count; i++)
			m_listStage.Add(new GameStage(js["stages"][i]));
	}

	public int numStage
	{
		get { return m_listStage.Count; }
	}

	public GameStage GetStage(int nId)
	{
		return m_listStage[nId];
	}
}
