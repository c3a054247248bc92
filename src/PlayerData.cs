/*
 * Reads one save object into public fields, with missing keys read as 0 or an empty string through
 * Int and Str. The item slots, summon tiers, arcane ids, enabled heroes and guild info are loaded
 * only when their keys are present. The enabled-hero list is static, so it is shared by every
 * instance. The guild lookups at the end read the GuildLv row of the next level for upgrades and
 * the GuildTax row of the level itself for upkeep.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The player's part of the save: level, money, keys, VIP, inventory, summon tiers and guild.
/// </summary>
public class PlayerData
{
	/// <summary>
	/// Hero ids that may be used in this build.
	/// </summary>
	public static List<int> s_LibHeroEnable = new List<int>();

	/// <summary>
	/// The save object the fields were read from; Int and Str look their keys up in it.
	/// </summary>
	JsonData m_js;
	/// <summary>
	/// The "vipdata" table, loaded on the first VIPLEVEL read and then shared by all instances.
	/// </summary>
	static JsonData s_jsVip;
	List<GuildItemSlot> m_listItem = new List<GuildItemSlot>();
	List<SummonTier> m_listSummonTier = new List<SummonTier>();

	public int AVATARID;
	public int LEVEL;
	public int Diamond;
	public int Gold;
	public int GOLDEN_KEY;
	public int SILVER_KEY;
	public int VIPPOINT;
	public string StrToken = string.Empty;
	public string OffenceTaunt = string.Empty;
	public int MyGuildId;
	public int MyGuildPos;
	public int MyGuildPoint;
	public int MyGuildCheckinTime;
	List<string> m_listArcane = new List<string>();

	/// <summary>
	/// A missing key gives 0; a present key is parsed as an int from its text.
	/// </summary>
	int Int(string strKey)
	{
		return GameUtil.JsonDataContainsKey(m_js, strKey) ? int.Parse(m_js[strKey].ToString()) : 0;
	}

	string Str(string strKey)
	{
		return GameUtil.JsonDataContainsKey(m_js, strKey) ? m_js[strKey].ToString() : string.Empty;
	}

	public PlayerData(JsonData js)
	{
		m_js = js;
		AVATARID = Int("avatar_id");
		LEVEL = Int("lv");
		Diamond = Int("diamond");
		Gold = Int("gold");
		GOLDEN_KEY = Int("golden_key");
		SILVER_KEY = Int("silver_key");
		VIPPOINT = Int("vip_point");
		StrToken = Str("token");
		OffenceTaunt = Str("offence_taunt");
		if (GameUtil.JsonDataContainsKey(js, "items"))
			for (int i = 0; i < js["items"].Count; i++)
			{
				GuildItemSlot slot = new GuildItemSlot();
				slot.Load(js["items"][i]);
				m_listItem.Add(slot);
			}
		// Each tier is given its position in the array, so the order of "summon_tier" in the save
		// matters.
		if (GameUtil.JsonDataContainsKey(js, "summon_tier"))
			for (int i = 0; i < js["summon_tier"].Count; i++)
				m_listSummonTier.Add(new SummonTier(js["summon_tier"][i], i));
		if (GameUtil.JsonDataContainsKey(js, "arcane"))
			for (int i = 0; i < js["arcane"].Count; i++)
				m_listArcane.Add(js["arcane"][i].ToString());
		if (GameUtil.JsonDataContainsKey(js, "hero_enable"))
		{
			// The list is cleared only when the save has "hero_enable", so a save without that key
			// keeps the list from the last load.
			s_LibHeroEnable.Clear();
			for (int i = 0; i < js["hero_enable"].Count; i++)
				s_LibHeroEnable.Add(int.Parse(js["hero_enable"][i].ToString()));
		}
		// Without "my_guild" the guild fields keep their defaults of 0.
		if (GameUtil.JsonDataContainsKey(js, "my_guild"))
			UpdateMyGuildInfo(js["my_guild"]);
	}

	public int CurrentLevel()
	{
		return LEVEL;
	}

	/// <summary>
	/// VIP level reached by the VIP points: the count of "vipdata" levels whose exp they meet.
	/// </summary>
	public int VIPLEVEL
	{
		get
		{
			if (s_jsVip == null)
				s_jsVip = GameUtil.GetJsonFromFileResources("vipdata");
			JsonData js = s_jsVip;
			int nLv = 0;
			// Counts levels from vip_1 upward and stops at the first level that is missing or not
			// reached. With vip_1 at 100 exp, vip_2 at 500 and 300 points, vip_1 is met and vip_2
			// is not, so the level is 1.
			while (js != null && GameUtil.JsonDataContainsKey(js, "vip_" + (nLv + 1)) && VIPPOINT >= int.Parse(js["vip_" + (nLv + 1)]["exp"].ToString()))
				nLv++;
			return nLv;
		}
	}

	public SummonTier[] SUMMONTIER
	{
		get { return m_listSummonTier.ToArray(); }
	}

	/// <summary>
	/// How many of an item the player holds, counted over every inventory slot.
	/// </summary>
	public int GetNumItem(string strItemId)
	{
		int n = 0;
		// Sums every slot holding the item, so slots of 3 and 4 give 7; an item held nowhere gives
		// 0.
		foreach (GuildItemSlot slot in m_listItem)
			if (slot.ItmId == strItemId)
				n += slot.Count;
		return n;
	}

	public GuildItemSlot GetItemSlotFromInvId(string strInvId)
	{
		// Gives null when no slot has that inventory id.
		return m_listItem.Find(slot => slot.InvId == strInvId);
	}

	public bool IsArcaneUnlocked(ArcaneCardData acData)
	{
		return m_listArcane.Contains(acData.Arcane_ID);
	}

	public void UpdateMyGuildInfo(JsonData js)
	{
		// The guild id is kept when the key is absent, while pos, point and checkin_time fall back
		// to 0.
		if (GameUtil.JsonDataContainsKey(js, "guild_id"))
			MyGuildId = int.Parse(js["guild_id"].ToString());
		MyGuildPos = GameUtil.JsonDataContainsKey(js, "pos") ? int.Parse(js["pos"].ToString()) : 0;
		MyGuildPoint = GameUtil.JsonDataContainsKey(js, "point") ? int.Parse(js["point"].ToString()) : 0;
		MyGuildCheckinTime = GameUtil.JsonDataContainsKey(js, "checkin_time") ? int.Parse(js["checkin_time"].ToString()) : 0;
	}

	public void ResetMyGuildInfo()
	{
		MyGuildId = 0;
		MyGuildPos = 0;
		MyGuildPoint = 0;
		MyGuildCheckinTime = 0;
	}

	/// <summary>
	/// A missing table row gives false, 0 or an empty array instead of null.
	/// </summary>
	public bool GuildHasNextLv(int nLv) { return GuildLv.Get(nLv + 1) != null; }
	public int GuildPointToNextLv(int nLv) { return GuildLv.Get(nLv + 1) == null ? 0 : GuildLv.Get(nLv + 1).Point; }
	public string[] GuildUpgradeItemId(int nLv) { return GuildLv.Get(nLv + 1) == null ? new string[0] : GuildLv.Get(nLv + 1).ItemId; }
	public int[] GuildUpgradeItemCon(int nLv) { return GuildLv.Get(nLv + 1) == null ? new int[0] : GuildLv.Get(nLv + 1).ItemNum; }
	public string[] GuildTaxItemId(int nLv) { return GuildTax.Get(nLv) == null ? new string[0] : GuildTax.Get(nLv).ItemId; }
	public int[] GuildTaxItemCon(int nLv) { return GuildTax.Get(nLv) == null ? new int[0] : GuildTax.Get(nLv).ItemNum; }
}
