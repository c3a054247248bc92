using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LitJson;

/// <summary>
/// The game in play: the player's save (GamePlay.data, read from and written to save.json under
/// persistentDataPath, with the game tables cached there), the current zone, map and stage, the
/// teams and the arena rival.
/// </summary>
public class GamePlay
{
	public enum E_ITEM_TYPE { NONE, EQUIP, MATERIAL, USE }

	static GamePlay s_data;
	public static JsonData m_jsRival;
	public static JsonData m_jsFriendUse;
	public static bool s_bVisitFriendMode = false;
	/// <summary>
	/// Arena points of the last arena battle, shown by the victory dialog.
	/// </summary>
	public static int s_nArenaResultPoint = 0;

	public PlayerData Player;
	public int CurrentZoneId;
	public int CurrentMapId;
	public int CurrentStageId;
	public int m_nNumEnBonusFromArena;
	JsonData m_jsSave;
	Dictionary<int, TeamSlot> m_dicTeam = new Dictionary<int, TeamSlot>();

	public JsonData SaveData
	{
		get { return m_jsSave; }
	}

	static string SavePath
	{
		get { return Path.Combine(Application.persistentDataPath, "save.json"); }
	}

	public static GamePlay data
	{
		get
		{
			if (s_data == null)
			{
				s_data = new GamePlay();
				JsonData js = new JsonData();
				js.SetJsonType(JsonType.Object);
				if (File.Exists(SavePath))
					js = JsonMapper.ToObject(File.ReadAllText(SavePath));
				s_data.UpdateGameSave(js, false);
				HeroDataBase.get().InitOffLineStaticData();
				HeroDataBase.get().InitStaticArcaneData(CachedTable("Arcane.json"));
				HeroDataBase.get().InitStaticItemSetData(CachedTable("ItemSet.json"));
			}
			return s_data;
		}
	}

	/// <summary>
	/// A list table cached under persistentDataPath beside the other tables; empty when absent.
	/// </summary>
	static JsonData CachedTable(string strFile)
	{
		string strPath = Path.Combine(Application.persistentDataPath, strFile);
		JsonData js = File.Exists(strPath) ? JsonMapper.ToObject(File.ReadAllText(strPath)) : new JsonData();
		if (!js.IsArray)
			js.SetJsonType(JsonType.Array);
		return js;
	}

	/// <summary>
	/// Forgets the loaded save; the next use of data reads it again.
	/// </summary>
	public static void ResetData()
	{
		s_data = null;
		m_jsRival = null;
		m_jsFriendUse = null;
	}

	/// <summary>
	/// Merges the keys of jsDat into the save over the player's current token, rebuilds the player
	/// and the teams from it, and writes it to the save file when bSave is set.
	/// </summary>
	public void UpdateGameSave(JsonData jsDat, bool bSave = false)
	{
		if (m_jsSave == null)
		{
			m_jsSave = new JsonData();
			m_jsSave.SetJsonType(JsonType.Object);
		}
		if (Player != null)
			m_jsSave["token"] = Player.StrToken;
		if (jsDat != null && jsDat.IsObject)
			foreach (string strKey in new List<string>(jsDat.Keys))
				m_jsSave[strKey] = jsDat[strKey];
		Player = new PlayerData(m_jsSave);
		m_dicTeam.Clear();
		if (GameUtil.JsonDataContainsKey(m_jsSave, "team"))
			foreach (string strKey in m_jsSave["team"].Keys)
				m_dicTeam[int.Parse(strKey)] = new TeamSlot(m_jsSave["team"][strKey]);
		if (bSave)
			File.WriteAllText(SavePath, m_jsSave.ToJson());
	}

	/// <summary>
	/// Team by id (9 is the arena team); an empty team when the save has none.
	/// </summary>
	public static TeamSlot GetTeam(int nId)
	{
		TeamSlot ts;
		if (!data.m_dicTeam.TryGetValue(nId, out ts))
			data.m_dicTeam[nId] = ts = new TeamSlot(null);
		return ts;
	}

	public static int numHeroInArena
	{
		get { return GetTeam(9).NumCharacter(); }
	}

	public static string ArenaResultPoint()
	{
		return (s_nArenaResultPoint >= 0 ? "+" : string.Empty) + s_nArenaResultPoint;
	}
}
