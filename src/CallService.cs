/*
 * Wraps server calls in a single shared instance. Each public method names a server action and
 * passes its parameters as name/value pairs to Send. Send builds a form with the player's token,
 * sets the loading flag and starts Request as a coroutine. Request posts to ServerUrl plus the
 * action name, clears the flag when the reply arrives and calls back with success and the text.
 * Callers check IsLoading first so that only one request is in flight.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Calls to the game server. Each request posts its name and parameters to the server address
/// (setting GAME_SERVER) with the player's token, one request at a time, and hands the callback
/// whether the server was reached and the reply text.
/// </summary>
public class CallService
{
	public static string m_strServer = "local";
	static CallService s_use;
	/// <summary>
	/// Null until first read, so GAME_SERVER is read once. A set value is used from then on.
	/// </summary>
	static string s_strUrl;
	MonoBehaviour m_owner;
	bool m_bLoading;

	public static string ServerUrl
	{
		get
		{
			if (s_strUrl == null)
				s_strUrl = Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:8642/";
			return s_strUrl;
		}
		set { s_strUrl = value; }
	}

	/// <summary>
	/// The shared service, its requests run by mb's coroutines; Use(null) keeps the owner it has.
	/// </summary>
	public static CallService Use(MonoBehaviour mb)
	{
		if (s_use == null)
			s_use = new CallService();
		if (mb != null)
			s_use.m_owner = mb;
		return s_use;
	}

	/// <summary>
	/// Send does not check this flag. Callers such as DialogBuy test it before sending.
	/// </summary>
	public bool IsLoading()
	{
		return m_bLoading;
	}

	void Send(string strAction, Action<bool, string> acDone, params object[] kv)
	{
		WWWForm form = new WWWForm();
		form.AddField("token", GamePlay.data.Player.StrToken);
		// kv alternates names and values, so a trailing name with no value is dropped. For
		// example, ("guild_id", 5, "message", null) posts guild_id=5 and message as empty.
		for (int i = 0; i + 1 < kv.Length; i += 2)
			form.AddField(kv[i].ToString(), kv[i + 1] == null ? string.Empty : kv[i + 1].ToString());
		// Set before the coroutine starts and cleared in Request whether the reply succeeds or
		// fails.
		m_bLoading = true;
		// The owner is optional. With none, the coroutine runs on the object from
		// GameUtil.CorutineUse.
		MonoBehaviour mb = m_owner != null ? m_owner : GameUtil.CorutineUse();
		mb.StartCoroutine(Request(strAction, form, acDone));
	}

	IEnumerator Request(string strAction, WWWForm form, Action<bool, string> acDone)
	{
		UnityWebRequest req = UnityWebRequest.Post(ServerUrl + strAction, form);
		yield return req.SendWebRequest();
		m_bLoading = false;
		// On failure the callback gets false and the error text instead of the body.
		if (req.error != null)
			Debug.Log("CallService " + strAction + ": " + req.error);
		if (acDone != null)
			acDone(req.error == null, req.error == null ? req.downloadHandler.text : req.error);
	}

	public void ArenaRank(Action<bool, string> ac) { Send("ArenaRank", ac); }
	public void GuildArenaRank(Action<bool, string> ac) { Send("GuildArenaRank", ac); }
	public void Matching(Action<bool, string> ac) { Send("Matching", ac); }
	public void ArenaHistory(Action<bool, string> ac) { Send("ArenaHistory", ac); }
	public void ArenaReward(Action<bool, string> ac) { Send("ArenaReward", ac); }
	public void GuildArenaReward(Action<bool, string> ac) { Send("GuildArenaReward", ac); }
	public void ClaimArenaBonus(Action<bool, string> ac) { Send("ClaimArenaBonus", ac); }
	/// <summary>
	/// Parameter order differs from the form: nMode comes last and is sent as "mode".
	/// </summary>
	public void ArenaBattle(string strRivalId, int nBattlePower, Action<bool, string> ac, int nMode) { Send("ArenaBattle", ac, "rival_id", strRivalId, "battle_power", nBattlePower, "mode", nMode); }
	public void GetGuildInfo(Action<bool, string> ac, int nGuildId) { Send("GetGuildInfo", ac, "guild_id", nGuildId); }
	public void GuildHome(Action<bool, string> ac) { Send("GuildHome", ac); }
	public void EditGuildMessage(Action<bool, string> ac, int nGuildId, string strMessage) { Send("EditGuildMessage", ac, "guild_id", nGuildId, "message", strMessage); }
	public void GuildCheckIn(Action<bool, string> ac) { Send("GuildCheckIn", ac); }
	public void SetGuildEmblem(Action<bool, string> ac, int nGuildId, int nEmblem) { Send("SetGuildEmblem", ac, "guild_id", nGuildId, "emblem", nEmblem); }
	public void LeaveGuild(Action<bool, string> ac, int nGuildId) { Send("LeaveGuild", ac, "guild_id", nGuildId); }
	public void GetGuildUpgradeInfo(Action<bool, string> ac, int nGuildId) { Send("GetGuildUpgradeInfo", ac, "guild_id", nGuildId); }
	public void UpgradeGuild(Action<bool, string> ac, int nGuildId) { Send("UpgradeGuild", ac, "guild_id", nGuildId); }
	public void GuildShop(Action<bool, string> ac) { Send("GuildShop", ac); }
	public void BuyItem(Action<bool, string> ac, string strItemId, string strShop) { Send("BuyItem", ac, "item_id", strItemId, "shop", strShop); }
	public void BuyGold(Action<bool, string> ac, string strShopId) { Send("BuyGold", ac, "shop_id", strShopId); }
	public void PurchaseDiamond(Action<bool, string> ac, string strProduct) { Send("PurchaseDiamond", ac, "product", strProduct); }
	public void Summon(Action<bool, string> ac, string strSummonId, int nType) { Send("Summon", ac, "summon_id", strSummonId, "type", nType); }
	public void UnderWorldAreaList(Action<bool, string> ac) { Send("UnderWorldAreaList", ac); }
	public void UnderWorldStageList(Action<bool, string> ac, string strAreaId, int nConfirm) { Send("UnderWorldStageList", ac, "area_id", strAreaId, "confirm", nConfirm); }
}
