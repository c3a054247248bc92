/*
 * VIP parses a JSON object whose keys vip_1 to vip_N, N being its entry count, into a list where
 * index i holds level i+1. Each entry is a VIPData with a name, a description, an exp value and
 * its daily offer and VIP bonus arrays. The level helpers read the player's VIPLEVEL and VIPPOINT
 * and treat each entry's exp as the total points at which that level is reached, capped at level
 * 10.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using System;

public class VIP 
{
    List<VIPData> m_listVip;

    public VIP(JsonData js)
    {
        m_listVip = new List<VIPData>();
        int nNumVip = js.Count;
        VIPData vVip;
        int nVipId = 0;
        for(int n = 0; n < nNumVip; n++)
        {
            nVipId = n + 1;
            vVip = new VIPData(js[("vip_"+nVipId)]);
            m_listVip.Add(vVip);
        }
    }
    public VIPData VIPUse(int nId)
    {
        // Ids at or past the list count give null.
        if (nId >= m_listVip.Count)
            return null;

        return m_listVip[nId];
    }

	public string CurrentVipName()
	{
		if(GamePlay.data.Player.VIPLEVEL == 0)
			return GameUtil.TEXT("VIP")+" 0";
		return GetCurrentVipData().Name;
	}
	public VIPData GetCurrentVipData()
	{
		if (GamePlay.data.Player.VIPLEVEL > 0) {
			return m_listVip [GamePlay.data.Player.VIPLEVEL - 1];
		}
		return null;
	}

	public VIPData GetNextVipData()
	{
		// Returns the entry for the next level, e.g. level 3 gives index 3, which is level 4; from
		// level 10 on it stays at index 9.
		if(GamePlay.data.Player.VIPLEVEL >= 10)
			return m_listVip[9];
		return m_listVip[GamePlay.data.Player.VIPLEVEL];
	}
	
	public int GetCurrentExpInCurentLevel()
	{
		if(GamePlay.data.Player.VIPLEVEL >= m_listVip.Count)
		{
			return (int)m_listVip[m_listVip.Count-1].Exp;
		}
		// Points earned since reaching the current level: at level 2 with entry exp 500 and 700
		// points, this gives 200. Level 0 returns all points.
		int nLv = GamePlay.data.Player.VIPLEVEL -1;

		if(nLv < 0)
		{
			return GamePlay.data.Player.VIPPOINT;
		}

		return GamePlay.data.Player.VIPPOINT - (int)m_listVip[nLv].Exp;
	}
	
	public int GetNextExpInCurentLevel()
	{
		if(GamePlay.data.Player.VIPLEVEL >= 10)
			return (int)m_listVip[9].Exp;
		// The span from the current level's exp to the next one's, e.g. 500 and 1200 give 700;
		// level 0 uses the first entry's exp.
		int nLv = GamePlay.data.Player.VIPLEVEL - 1;
		
		if(nLv < 0)
		{
			return (int)m_listVip[0].Exp;
		}

		return (int)(m_listVip[(nLv + 1)].Exp - (int)m_listVip[nLv].Exp);
	}
}


public class VIPData
{
    private string m_strName;
    private string m_strDesc;
    private uint m_nExp;

    JsonData m_jsDailyOffer;
    JsonData m_jsVipBonus;

    public VIPData(JsonData js)
    {
        m_strName = js["name"].ToString();
        m_strDesc = js["desc"].ToString();
        // exp must be a non-negative integer string, or uint.Parse throws.
        m_nExp = uint.Parse(js["exp"].ToString());

        m_jsDailyOffer = js["detail"]["daily_offer"];
        m_jsVipBonus = js["detail"]["vip_bonus"];
    }
    public int NumDailyOffer
    {
        get
        {
            return m_jsDailyOffer.Count;
        }
    }
    public int NumVipBonus
    {
        get
        {
            return m_jsVipBonus.Count;
        }
    }
    public string Name
    {
        get
        {
            return m_strName;
        }
    }
    public string Desc
    {
        get
        {
            return m_strDesc;
        }
    }
    public uint Exp
    {
        get
        {
            return m_nExp;
        }
    }
    public string DailyOfferName(int nId)
    {
        if (nId >= m_jsDailyOffer.Count)
            return string.Empty;

        JsonData jsDat = m_jsDailyOffer[nId];
        return jsDat["item_name"].ToString();
    }
    public string DailyOfferNum(int nId)
    {
        if (nId >= m_jsDailyOffer.Count)
            return string.Empty;

        JsonData jsDat = m_jsDailyOffer[nId];
        return jsDat["num"].ToString();
    }

    public string VipBonusName(int nId)
    {
        if (nId >= m_jsVipBonus.Count)
            return string.Empty;

        JsonData jsDat = m_jsVipBonus[nId];
        return jsDat["item_name"].ToString();
    }
    public string VipBonusNum(int nId)
    {
        if (nId >= m_jsVipBonus.Count)
            return string.Empty;

        JsonData jsDat = m_jsVipBonus[nId];
        return jsDat["num"].ToString();
    }
}
