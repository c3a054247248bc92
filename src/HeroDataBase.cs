/*
 * Holds the game's static tables (characters, skills, skill effects, items, map zones, arcane
 * cards and item sets) in one lazily created instance, keyed by the strings found in the source
 * JSON. Loaders parse JSON text or an already parsed JsonData and fill the dictionaries, and the
 * coroutine loaders yield every few dozen entries so parsing is spread across frames. Most static
 * accessors reach the data through get(), so the relevant loader must have run before they are
 * used, or the dictionary is still null. The four coroutine-loaded tables can also be rebuilt
 * synchronously from JSON files under Application.persistentDataPath. A CRC32 over bytes gathered
 * from every table and a few other classes gives a checksum string.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using GameItemDataBase;

using CharSkill;

public class HeroDataBase  {
    #region Singleton
	private static HeroDataBase instance = null;
	#endregion Singleton

	/// <summary>
	/// Keys are the raw JSON keys, e.g. "itemsID_42"; the lookups below add these prefixes
	/// themselves.
	/// </summary>
	private Dictionary<string, GameItemData> dicItem;
	private Dictionary<string, GameCharacterData> dicChar;
	private Dictionary<string, GameSkill> dicSkill;
	private Dictionary<string, SkillEffect> dicSkillEffect;
	private Dictionary<string, GameZone> dicMap;
	private Dictionary<string, ArcaneCardData> dicArcane;
	private Dictionary<string, ItemSetData> dicItemSet;
	
	/// <summary>
	/// One flag shared by every loader: each sets it false on entry and true on completion, so it
	/// reflects whichever loader ran last.
	/// </summary>
	public bool bLoadDone = false;


	#region Get Data
	public static int NumItmType {
		get { 
			// Throws if the item table has not been loaded yet, since dicItem is still null.
			return HeroDataBase.get().dicItem.Count;
		}
	}

	//find by item id string
	public static GameItemData Item(string strKey) {
		
		GameItemData gI = null;
		try {
			// Callers pass the bare id ("42"), and the prefix is added here; a missing key throws
			// KeyNotFoundException, which is swallowed so the method returns null instead.
			gI = HeroDataBase.get().dicItem["itemsID_" + strKey];
		}
		catch (Exception)
		{
		}
		return gI;
	}

	/// <summary>
	/// Looks up by position in the dictionary's enumeration order, not by item id, walking from the
	/// start each time, so cost grows with the index; an index past the end gives null.
	/// </summary>
	public static GameItemData Item(int idx) {
		IDictionary items = (IDictionary)HeroDataBase.get().dicItem;
		int i = 0;
		foreach (DictionaryEntry item in items) { 
			if (i == idx)
			{
				return (GameItemData)item.Value;
			}
			i++;
		}
		return null;
	}

	public static GameItemData[] AllItems() {
		ArrayList iL = new ArrayList();
		
		foreach (GameItemData gI in HeroDataBase.get().dicItem.Values) {
			iL.Add(gI);
		}
		
		// The ArrayList is converted to a typed array; an empty table gives an empty array, not
		// null.
		return iL.ToArray(typeof(GameItemData)) as GameItemData[];
	}

	public static GameItemData[] AllBuyItem(string strType) {
		ArrayList iL = new ArrayList();
		
		foreach (GameItemData gI in HeroDataBase.get().dicItem.Values) {
			// Type must equal strType exactly; AllArenaItem below instead accepts any Type
			// containing "arena".
			if ((gI.Type.Equals(strType)) && gI.IsCanBuy()) {
				iL.Add(gI);
			}
		}
		
		return iL.ToArray(typeof(GameItemData)) as GameItemData[];
	}

	public static GameItemData[] AllArenaItem() {
		ArrayList iL = new ArrayList();
		
		foreach (GameItemData gI in HeroDataBase.get().dicItem.Values) {
			if ((gI.Type.Contains("arena")) && gI.IsCanBuy()) {
				iL.Add(gI);
			}
		}
		
		return iL.ToArray(typeof(GameItemData)) as GameItemData[];
	}

	public static List<GameItemData> AllGuildItemRequestLv(int lv, List<int> listAtMaxLimit = null, bool ignoreLv = false) {
		List<GameItemData> iL = new List<GameItemData>();
		// A null exclusion list is replaced with an empty one so the Contains check below needs no
		// null test.
		if (listAtMaxLimit == null) listAtMaxLimit = new List<int>();
		foreach (GameItemData gI in HeroDataBase.get().dicItem.Values) {
			if (gI.IsGuildShopItem())
			{
				// && binds tighter than ||, so ignoreLv alone admits the item; otherwise the range
				// is inclusive at both ends, e.g. lv 10 with range 5..10 is accepted.
				if (lv>= gI.GuildShopLvStart() && lv <= gI.GuildShopLvTo() || ignoreLv)
				{
					// Items whose ID, cast to int, is in listAtMaxLimit are left out.
					if (!listAtMaxLimit.Contains((int)gI.ID))
					{
						iL.Add(gI);
					}
				}
			}
		}
		return iL;
	}

	public static List<GameItemData> AllGuildItem() {
		List<GameItemData> iL = new List<GameItemData>();
		foreach (GameItemData gI in HeroDataBase.get().dicItem.Values) {
			if (gI.IsGuildShopItem())
			{
				iL.Add(gI);
			}
		}
		return iL;
	}

	public static GameItemData[] AllCraftItem() {
		ArrayList iL = new ArrayList();
		
		foreach (GameItemData gI in HeroDataBase.get().dicItem.Values) {
			if ((gI.IsCanCraft())) {
				iL.Add(gI);
			}
		}
		
		return iL.ToArray(typeof(GameItemData)) as GameItemData[];
	}


	public static GameCharacterData CharData(string strKey) {
		// An empty key and the key "he0" both return null without touching the table.
		if (strKey == string.Empty || strKey.Equals("he0")) {
			return null;
		}
		
		if (!get().dicChar.ContainsKey(strKey))
			return null;
		
		return get().dicChar[strKey];
	}

	/// <summary>
	/// Positional lookup in enumeration order, the counterpart of CharDataId:
	/// CharData(CharDataId(prefab)) returns the entry with that prefab.
	/// </summary>
	public static GameCharacterData CharData(int nId) {
		IDictionary gC = (IDictionary)HeroDataBase.get().dicChar;
		int i = 0;
		foreach (DictionaryEntry item in gC) { 
			if (i == nId)
			{
				return (GameCharacterData)item.Value;
			}
			i++;
		}
		return null;
	}

	public static int CharDataId(string strKey) {
		IDictionary gC = (IDictionary)HeroDataBase.get().dicChar;
		// Starts at -1 and increments before the test so the first entry gets index 0; -1 is also
		// the not-found result.
		int i = -1;
		foreach (DictionaryEntry item in gC) { 
			i++;
			GameCharacterData d = (GameCharacterData)item.Value;
			if (d.Prefab == strKey)
			{
				return i;
			}
		}
		return -1;
	}

	public static int NumCharacter() {
		return HeroDataBase.get().dicChar.Count;
	}


	//獲取英雄ID列表 return 英雄ID列表
	public static List<int> GetAllHeroesIdByRank(string strCmp) {
		List<int> listId = new List<int>();
		IDictionary gC = (IDictionary)HeroDataBase.get().dicChar;
		foreach (DictionaryEntry item in gC) { 
			GameCharacterData d = (GameCharacterData)item.Value;
			if (d.Rank == strCmp)
			{
				listId.Add(d.HeroID);
			}
		}
		return listId;
	}

	public static List<int> GetAllHeroesIdByGender(string strCmp) {
		List<int> listId = new List<int>();
		IDictionary gC = (IDictionary)HeroDataBase.get().dicChar;
		foreach (DictionaryEntry item in gC) { 
			GameCharacterData d = (GameCharacterData)item.Value;
			if (d.Gender == strCmp)
			{
				listId.Add(d.HeroID);
			}
		}
		return listId;
	}
	public static List<int> GetAllHeroesIdByAtkType(string strCmp) {
		List<int> listId = new List<int>();
		IDictionary gC = (IDictionary)HeroDataBase.get().dicChar;
		foreach (DictionaryEntry item in gC) { 
			GameCharacterData d = (GameCharacterData)item.Value;
			if (d.AtkType == strCmp)
			{
				listId.Add(d.HeroID);
			}
		}
		return listId;
	}
	public static List<int> GetAllHeroesIdByRace(string strCmp) {
		List<int> listId = new List<int>();
		IDictionary gC = (IDictionary)HeroDataBase.get().dicChar;
		foreach (DictionaryEntry item in gC) { 
			GameCharacterData d = (GameCharacterData)item.Value;
			if (d.Race == strCmp)
			{
				listId.Add(d.HeroID);
			}
		}
		return listId;
	}
	/// <summary>
	/// Returns the Title of the first character in enumeration order whose Name matches, or an
	/// empty string.
	/// </summary>
	public static string GetHeroesTitleByName(string strCmp) {
		IDictionary gC = (IDictionary)HeroDataBase.get().dicChar;
		foreach (DictionaryEntry item in gC) { 
			GameCharacterData d = (GameCharacterData)item.Value;
			if (d.Name == strCmp)
			{
				return d.Title;
			}
		}
		return string.Empty;
	}
	public static List<int> GetAllHeroesIdByName(string strCmp) {
		List<int> listId = new List<int>();
		IDictionary gC = (IDictionary)HeroDataBase.get().dicChar;
		foreach (DictionaryEntry item in gC) { 
			GameCharacterData d = (GameCharacterData)item.Value;
			if (d.Name == strCmp)
			{
				listId.Add(d.HeroID);
			}
		}
		return listId;
	}
	public static List<int> GetAllUsableHeroesId() {
        List<int> listId = new List<int>();
		IDictionary gC = (IDictionary)HeroDataBase.get().dicChar;
		foreach (DictionaryEntry item in gC) { 
			GameCharacterData d = (GameCharacterData)item.Value;
			// A hero counts as usable only if its HeroID is in PlayerData.s_LibHeroEnable; the
			// table itself is not filtered.
			if (PlayerData.s_LibHeroEnable.Contains(d.HeroID)){
				listId.Add(d.HeroID);
			}
		}
		return listId;
	}


    public static GameSkill CharSkill(string strKey) {
		// Only the empty key is guarded; an unknown key makes the dictionary indexer throw
		// KeyNotFoundException.
		if (strKey == string.Empty)
			return null;
				
		// The result is a new GameSkill built from the stored one, not the stored instance itself.
		GameSkill gS = new GameSkill(get().dicSkill["skill_" + strKey]);
		
		return gS;
	}

	public static GameMap Map(int nZone, int nId) {
		if (get().dicMap == null)
			return null;
		
		// Zone indexes are zero-based while keys are one-based: nZone 0 reads "zoneID_1"; an
		// unknown zone throws KeyNotFoundException.
		GameZone gZ = get().dicMap["zoneID_" + (nZone + 1)];
		return gZ.Map(nId) ;
	}

	/// <summary>
	/// Searches zone, then map, then stage, and returns the first stage whose MapID equals the
	/// string exactly, or null.
	/// </summary>
	public static GameStage Stage(string strMapId) {
		if (get().dicMap == null)
			return null;
		
		IDictionary iD = (IDictionary)get().dicMap;
		
		foreach (DictionaryEntry de in iD) {								
			GameZone gZ = (GameZone)de.Value;
            for (int j = 0; j < gZ.NumMap(); ++j) {
                GameMap gM = gZ.Map(j);
                
                for (int k = 0; k < gM.numStage; ++k) {
                    GameStage gS = gM.GetStage(k);
                    
                    if (gS.MapID.Equals(strMapId)) {
                        return gS;
                    }   
                }   
            }   
		}
		return null;
	}

	public static void CalZoneIDMapIDStageIDFromMapID(int nId)
    {
        IDictionary iD = (IDictionary)get().dicMap;
        int nNowZoneID = 0;
		int nNowMapID = 0;
		int nNowStageID = 0;
		foreach (DictionaryEntry de in iD) {								
			GameZone gZ = (GameZone)de.Value;
			string strTmp = de.Key.ToString();
			strTmp = strTmp.Replace("zoneID_",string.Empty);
			// Reverses the key scheme used by Map: "zoneID_3" gives zone index 2; a key not in
			// that form makes int.Parse throw.
			nNowZoneID = int.Parse(strTmp)-1;
			for (int j = 0; j < gZ.NumMap(); ++ j) {
				nNowMapID = j;
				GameMap gM = gZ.Map(j);
                                
				for (int k = 0; k < gM.numStage; ++ k) {
					nNowStageID = k;
					GameStage gS = gM.GetStage(k);
                    // The integer id is compared as its decimal string, e.g. 1203 against "1203".
                    if (gS.MapID == (string.Empty+nId))
                    {
                        // Results go straight into GamePlay.data; if nothing matches, those fields
                        // are left unchanged.
                        GamePlay.data.CurrentZoneId = nNowZoneID;
                        GamePlay.data.CurrentMapId = nNowMapID;
                        GamePlay.data.CurrentStageId = nNowStageID;
                        break;
                    }   
                }
			}
		}
    }

	public static LitJson.JsonData GetZoneIDMapIDStageIDFromMapID(int nId) {
		IDictionary iD = (IDictionary)get().dicMap;
		int nNowMapID = 0;
		int nNowStageID = 0;

        JsonData jd = null;
		foreach (DictionaryEntry de in iD) {								
			GameZone gZ = (GameZone)de.Value;
			for (int j = 0; j < gZ.NumMap(); ++ j) {
				nNowMapID = j;
				GameMap gM = gZ.Map(j);
                                
				for (int k = 0; k < gM.numStage; ++ k) {
					nNowStageID = k;
					GameStage gS = gM.GetStage(k);
					// A match does not stop the scan, so if several stages share the MapID, the
					// last one visited supplies the result; null means none matched.
					if (gS.MapID == (string.Empty+nId))
                    {
						jd = new JsonData();
						// zone_id holds the zone's NAME, while map_id and stage_id are zero-based
						// positions within the zone and map.
						jd["zone_id"] = gZ.NAME;
						jd["map_id"] = nNowMapID;
						jd["stage_id"] = nNowStageID;
					}
				}
			}
		}
        return jd;
    }

    public static GameStage GetGameStageFromMapID(int nId) {
		IDictionary iD = (IDictionary)get().dicMap;
		foreach (DictionaryEntry de in iD) {								
			GameZone gZ = (GameZone)de.Value;
			for (int j = 0; j < gZ.NumMap(); ++ j) {
				GameMap gM = gZ.Map(j);
                                
				for (int k = 0; k < gM.numStage; ++ k) {
					GameStage gS = gM.GetStage(k);
					if (gS.MapID == (string.Empty + nId)) {
						return gS;
					}   
				}   
			}
		}

        return null;
	}

     #endregion Get Data

	/// <summary>
	/// Created on first call; every static accessor in this class goes through here.
	/// </summary>
	public static HeroDataBase  get () {
        if (instance == null) {
			instance = new HeroDataBase ();
		}


            return instance;
	}

	public IEnumerator InitStaticHeroData(string strData) {
		if (dicChar != null) yield return false;
		bLoadDone = false;
		// LitJson parses the whole text before any entry is built, so invalid JSON throws before
		// the table is replaced.
		JsonReader jReader = new JsonReader(strData);
		JsonData js = JsonMapper.ToObject(jReader);
		jReader.Close();

		dicChar = new Dictionary<string, GameCharacterData>();

		IDictionary t = js as IDictionary;
		string strKey = string.Empty;
		int nNum = 0;
		foreach (DictionaryEntry de in t) {
			strKey = de.Key.ToString();
		
			// Each top-level key becomes a dictionary key unchanged; Add throws ArgumentException
			// if a key repeats.
			GameCharacterData gC = new GameCharacterData(js[strKey]);
			dicChar.Add(strKey, gC);
				
			nNum += 1;
			// The counter reaches 31 after 31 entries, so the coroutine yields once per 31
			// characters.
			if (nNum > 30) {
				nNum = 0;
				yield return new WaitForEndOfFrame();
			}
		}
		
		bLoadDone = true;
	}


	
	public static SkillEffect SkillEffectUse(string strKey) {
		if (strKey == string.Empty)
			return null;
		// An unknown non-empty key throws KeyNotFoundException rather than returning null.
		return get().dicSkillEffect[strKey];
	}

	public static SkillEffect SkillEffectUse(int nId) {
		// Ids of zero or below return null without searching.
		if (nId <= 0) return null;
		IDictionary iD = (IDictionary)get().dicSkillEffect;
		foreach (DictionaryEntry de in iD) {								
			string strkey = (string)de.Key;
			// Matching is by substring of the key text, taking the first key in enumeration order
			// that contains the decimal digits of nId, e.g. 7 matches any key containing "7".
			if (strkey.Contains(nId.ToString())) {
				return (SkillEffect)de.Value;
			}
		}
		return null;
	}
	
	
	#region Load Skill
	public IEnumerator InitStaticSkillData(string strData) {
		if (dicSkill != null)
			bLoadDone = true;
		
		if (dicSkillEffect != null)
			bLoadDone = true;
		
		bLoadDone = false;
		JsonReader jReader = new JsonReader(strData);
		JsonData js = JsonMapper.ToObject(jReader);
		// The "s_n" node is handed to GameSkill as a shared static, so it is replaced on every
		// skill load.
		GameSkill.s_SkillName = js["s_n"];
		
		// Effects are built before skills, and each table is replaced with a new dictionary rather
		// than merged.
		dicSkillEffect = new Dictionary<string, SkillEffect>();
		JsonData jsEff = js["effect"];
		IDictionary t = jsEff as IDictionary;
		string strKey = string.Empty;
		int nNum = 0;
		foreach (DictionaryEntry de in t) {
			strKey = de.Key.ToString();
			// Keys already present are skipped, so the first entry for a key is kept.
			if (!dicSkillEffect.ContainsKey(strKey)) {
			     
				SkillEffect skEff = new SkillEffect();
				skEff.Load(jsEff[strKey]);
                dicSkillEffect.Add(strKey, skEff);
			}		
			nNum += 1;
			if (nNum > 30) {
				nNum = 0;
				yield return new WaitForEndOfFrame();
			}
		}
        
		dicSkill = new Dictionary<string, GameSkill>();
		JsonData jsSkill = js["skill"];
		t = jsSkill as IDictionary;
		strKey = string.Empty;
		nNum = 0;

		foreach (DictionaryEntry de in t) {
			
			strKey = de.Key.ToString();
			if (!dicSkill.ContainsKey(strKey)) {				
				GameSkill gS = new GameSkill(jsSkill[strKey]);
				dicSkill.Add(strKey, gS);
			}
			
			// Here the test runs before the increment, so the first yield comes after 32 skills
			// and later ones after every 31.
			if (nNum > 30) {
				nNum = 0;
				yield return new WaitForEndOfFrame();
			}
			nNum++;
		}
		// One extra frame wait before the flag is set, so a watcher sees completion a frame later.
		yield return new WaitForEndOfFrame();
		bLoadDone = true;
	}
	#endregion Load Skill
	
	#region Item 
	//loading from web or local file, create object
	public IEnumerator InitStaticItemData(string strData) {
        bLoadDone = false;
		JsonReader jReader = new JsonReader(strData);
		JsonData js = JsonMapper.ToObject(jReader);
				
		dicItem = new Dictionary<string, GameItemData>();
		
		IDictionary t = js as IDictionary;
		string strKey = string.Empty;
		int nNum = 0;
		GameItemData gI = null;
		string strItmId = string.Empty;
		foreach (DictionaryEntry de in t) {
			strKey = de.Key.ToString();
			if (!dicItem.ContainsKey(strKey)) {
					
				// The numeric id comes from the key, e.g. "itemsID_42" gives 42; a key without a
				// number after the prefix makes int.Parse throw FormatException.
				strItmId = strKey.Replace("itemsID_",string.Empty);
				gI = new GameItemData(js[strKey], int.Parse(strItmId));
				dicItem.Add(strKey, gI);
			}	
				
			nNum += 1;
			if (nNum > 30) {
				nNum = 0;
				yield return new WaitForEndOfFrame();
			}
		}
		
		bLoadDone = true;
	}
	#endregion Item 
	
	#region Map
	//loading from web or local file, create object
	public IEnumerator InitStaticMapData(string strData) {
		bLoadDone = false;
        if (dicMap != null)
        	yield return false;

        JsonReader jReader = new JsonReader(strData);
        JsonData js = JsonMapper.ToObject(jReader);

        // Zone keys must follow the "zoneID_<n>" form, which Map and
        // CalZoneIDMapIDStageIDFromMapID rely on.
        dicMap = new Dictionary<string, GameZone>();

        IDictionary t = js as IDictionary;
        string strKey = string.Empty;
        int nNum = 0;
        foreach (DictionaryEntry de in t)
        {
            strKey = de.Key.ToString();

            if (!dicMap.ContainsKey(strKey))
            {
                GameZone gM = new GameZone(js[strKey]);
                dicMap.Add(strKey, gM);
            }

            nNum += 1;
            if (nNum > 30)
            {
                nNum = 0;
                yield return new WaitForEndOfFrame();
            }
        }
        bLoadDone = true;
		
	}
	#endregion Map


	#region Arcane
	//loading from web or local file, create object
	public void InitStaticArcaneData(JsonData js) {
		bLoadDone = false;
        if (dicArcane != null)
        	return;

		// Unlike the coroutine loaders, this one takes a JSON array and keys each card by its
		// "arcanecard_id" text; a repeated id makes Add throw.
		dicArcane = new Dictionary<string, ArcaneCardData>();
		
		for (int i = 0; i < js.Count; ++ i) {
			JsonData jIdx = js[i];
			ArcaneCardData aC = new ArcaneCardData(jIdx);
			dicArcane.Add(jIdx["arcanecard_id"].ToString(), aC);
		}	
		bLoadDone = true;
	}
	
	public ArcaneCardData Arcane(string strArcane) {
		// Throws NullReferenceException if the arcane table has not been loaded, since only a
		// missing key is handled.
		if (!dicArcane.ContainsKey(strArcane))
			return null;
		return dicArcane[strArcane];
	}

	/// <summary>
	/// Positional lookup in enumeration order; a position past the end returns null.
	/// </summary>
	public ArcaneCardData Arcane(int nId) {
		IDictionary dAC = (IDictionary)dicArcane;
		int i = 0;
		foreach (DictionaryEntry item in dAC) { 
			if (i == nId)
			{
				return (ArcaneCardData)item.Value;
			}
			i++;
		}
		return null;
	}

	public int NumArcane() {
		// NumArcane and NumItemSet report 0 before loading, whereas the lookups and checks here
		// need the table.
		if (dicArcane == null)
			return 0;
		return dicArcane.Count;
	}
	#endregion Arcane

	#region Itemset
	//loading from web or local file, create object
	public void InitStaticItemSetData(JsonData js) {
		bLoadDone = false;
        if (dicItemSet != null)
        	return;

		dicItemSet = new Dictionary<string, ItemSetData>();
		
		for (int i = 0; i < js.Count; ++ i) {
			JsonData jIdx = js[i];
			ItemSetData aC = new ItemSetData(jIdx);
			// Sets are keyed by the "itemset_id" text of each array element.
			dicItemSet.Add(jIdx["itemset_id"].ToString(), aC);
		}	
		bLoadDone = true;
	}
	
	public int NumItemSet() {
		if (dicItemSet == null)
			return 0;
		return dicItemSet.Count;
	}

	public ItemSetData ItemSet(string strItemSet) {
		if (!dicItemSet.ContainsKey(strItemSet))
			return null;
		return dicItemSet[strItemSet];
	}


	public ItemSetData ItemSet(int nId) {
		IDictionary dIS = (IDictionary)dicItemSet;
		int i = 0;
		foreach (DictionaryEntry item in dIS) { 
			if (i == nId)
			{
				return (ItemSetData)item.Value;
			}
			i++;
		}
		return null;
	}

	/// <summary>
	/// Collects every set that reports a match for the character slot; an empty list means none
	/// matched. The bool is passed through to IsIteamSet unchanged.
	/// </summary>
	public List<ItemSetData> CheckUseItemSet(CharacterSlot gCharSlot, bool bFromInvId) {
		List<ItemSetData> listChkOk = new List<ItemSetData>();
		
		IDictionary iD = (IDictionary)dicItemSet;
		
		foreach (DictionaryEntry de in iD) {
			ItemSetData iSet = (ItemSetData)de.Value;
			if (iSet.IsIteamSet(gCharSlot, bFromInvId)) {
				listChkOk.Add(iSet);
			}
		}
		
		return listChkOk;
	}

	public List<ItemSetData> CheckUseItemSet(GameItemData acData) {
		List<ItemSetData> listChkOk = new List<ItemSetData>();
		
		IDictionary iD = (IDictionary)dicItemSet;
		
		foreach (DictionaryEntry de in iD) {
			ItemSetData iSet = (ItemSetData)de.Value;
			if (iSet.IsIteamSet(acData)) {
				listChkOk.Add(iSet);
			}
		}
		
		return listChkOk;
	}
	#endregion Itemset

	#region Difficultly 

	/// <summary>
	/// Delegates to each zone, so the map table must already be loaded.
	/// </summary>
	public void SaveDifficultly() {
        IDictionary iD = (IDictionary)dicMap;
        foreach (DictionaryEntry de in iD) {								
        	GameZone gZ = (GameZone)de.Value;
        	gZ.SaveDifficultly();
        }
    }

	public void LoadDifficultly() {
        IDictionary iD = (IDictionary)dicMap;
        foreach (DictionaryEntry de in iD) {								
        	GameZone gZ = (GameZone)de.Value;
        	gZ.LoadDifficultly();
        }
    }
	#endregion Difficultly 

	#region Connection problem, store static data as local file
	/// <summary>
	/// Removes the four cached files that InitOffLineStaticData reads; missing files are skipped,
	/// and arcane and item-set data have no file here.
	/// </summary>
	public void DeleteOffLineStaticData() {
		string s = Path.Combine(Application.persistentDataPath, "Character.json");
		FileInfo f = new FileInfo(s);
		if (f.Exists)
			f.Delete();
		
		s = Path.Combine(Application.persistentDataPath, "Skill.json");
		f = new FileInfo(s);
		if (f.Exists)
			f.Delete();
		
		s = Path.Combine(Application.persistentDataPath, "Item.json");
		f = new FileInfo(s);
		if (f.Exists)
			f.Delete();

		s = Path.Combine(Application.persistentDataPath, "Map.json");
		f = new FileInfo(s);
		if (f.Exists)
			f.Delete();
	}
	
	/// <summary>
	/// Rebuilds tables from the cached files in a fixed order: characters, skills, items, maps. A
	/// file that is absent leaves its table as it was.
	/// </summary>
	public void InitOffLineStaticData() {
		string s = Path.Combine(Application.persistentDataPath, "Character.json");
		FileInfo f = new FileInfo(s);
		if (f.Exists) {
			StreamReader sW = f.OpenText();
			string strString = sW.ReadToEnd();
			sW.Close();
			// RunToEnd drives the coroutine in a loop, so the whole file is parsed within this
			// call.
			RunToEnd(InitStaticHeroData(strString));
		}
		
		s = Path.Combine(Application.persistentDataPath, "Skill.json");
		f = new FileInfo(s);
		if (f.Exists) {
			StreamReader sW = f.OpenText();
			string strString = sW.ReadToEnd();
			sW.Close();
			RunToEnd(InitStaticSkillData(strString));
		}
		
		s = Path.Combine(Application.persistentDataPath, "Item.json");
		f = new FileInfo(s);
		if (f.Exists) {
			StreamReader sW = f.OpenText();
			string strString = sW.ReadToEnd();
			sW.Close();
			RunToEnd(InitStaticItemData(strString));
		}
		
		s = Path.Combine(Application.persistentDataPath, "Map.json");
		f = new FileInfo(s);
		if (f.Exists) {
			StreamReader sW = f.OpenText();
			string strString = sW.ReadToEnd();
			sW.Close();
			RunToEnd(InitStaticMapData(strString));
		}
	}	

	/// <summary>
	/// Calls MoveNext until the enumerator ends; yielded values such as WaitForEndOfFrame are
	/// ignored.
	/// </summary>
	private static void RunToEnd(IEnumerator routine) {
		while (routine.MoveNext()) {
		}
	}
	#endregion Connection problem, store static data as local file
	
	
	public static bool IsReady() {
		
		return bReady;
	}

	#region Wrong checking muskcehc data
	private static bool bReady = false;
	/// <summary>
	/// Obscured types from the anti-cheat library keep these values encoded in memory; s_uIII holds
	/// the latest checksum computed below.
	/// </summary>
	public static ObscuredUInt s_uIII = 0;
	public static ObscuredInt s_AtkDamage = 0;
	public static ObscuredInt s_AtkHits = 0;

	public static ObscuredInt s_ReceiveDamage = 0;
	public static ObscuredInt s_ReceiveHits = 0;

	public static ObscuredInt s_AtkDamageWithFriend = 0;
	public static ObscuredInt s_AllAtkDamageShow = 0;

	/// <summary>
	/// Concatenates the Muskcehc bytes of every entry in a fixed order: characters, skills,
	/// effects, items, zones, arcane cards, item sets, then PlayerLevel, GuildLv and GuildTax.
	/// Changing that order or any entry changes the result. All seven tables must be loaded, since
	/// a null dictionary fails in foreach.
	/// </summary>
	public static ObscuredString MuskcehcChar() {
		List<byte> lMusk = new List<byte>();
		IDictionary iD = (IDictionary)get().dicChar;
		foreach (DictionaryEntry de in iD) {
			GameCharacterData gD = (GameCharacterData)de.Value;
			lMusk.AddRange(gD.Muskcehc());
		}

		iD = (IDictionary)get().dicSkill;
		foreach (DictionaryEntry de in iD) {
			GameSkill gD = (GameSkill)de.Value;
			lMusk.AddRange(gD.Muskcehc());
		}

		iD = (IDictionary)get().dicSkillEffect;
		foreach (DictionaryEntry de in iD) {
			SkillEffect gD = (SkillEffect)de.Value;
			lMusk.AddRange(gD.Muskcehc());
		}
		
		iD = (IDictionary)get().dicItem;
		foreach (DictionaryEntry de in iD) {
			GameItemData gD = (GameItemData)de.Value;
			lMusk.AddRange(gD.Muskcehc());
		}	
		iD = (IDictionary)get().dicMap;
		foreach (DictionaryEntry de in iD) {
			GameZone gD = (GameZone)de.Value;
			lMusk.AddRange(gD.Muskcehc());
		}	
		
		iD = (IDictionary)get().dicArcane;
		foreach (DictionaryEntry de in iD) {
            ArcaneCardData gD = (ArcaneCardData)de.Value;
            lMusk.AddRange(gD.Muskcehc());
		}	

		iD = (IDictionary)get().dicItemSet;
		foreach (DictionaryEntry de in iD) {
			ItemSetData gD = (ItemSetData)de.Value;
			lMusk.AddRange(gD.Muskcehc());
		}

		lMusk.AddRange(PlayerLevel.Muskcehc());

		lMusk.AddRange(GuildLv.Muskcehc());
		lMusk.AddRange(GuildTax.Muskcehc());
		
		// The CRC32 of the byte list is stored in s_uIII and returned as its decimal string.
		s_uIII = (uint)(CRC32.CountCrc(lMusk.ToArray()));
		ObscuredString strRe = string.Empty + s_uIII;
		return strRe;
    }

    #endregion Wrong checking muskcehc data
}
