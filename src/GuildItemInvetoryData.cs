/*
 * Holds a guild's material stock parsed from server JSON and offers static lookups of the items
 * and counts needed to upgrade or pay upkeep at a level. Load rebuilds the slot list from a JSON
 * array of slot objects and reads the slot capacity. getNumItm sums counts across every slot with
 * the same item id, so stacks spread over slots add up. GuildItemSlot keeps each slot's item id,
 * inventory id and count and resolves the item's definition from HeroDataBase for its name, title
 * and other details.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
public class GuildItemInvetoryData
{
    /// <summary>
    /// One entry per inventory slot; the same item id can appear in several.
    /// </summary>
    List<GuildItemSlot> m_listGuildItem;
    int m_nNumSlotMax;


    public GuildItemInvetoryData()
    {
    }

    /// <summary>
    /// The list is cleared rather than replaced, so a list returned by GetGuildInventoryList stays
    /// the same object across reloads and sees the new contents.
    /// </summary>
    public void Load(JsonData jsDat, JsonData jsMaxSlot)
    {
        if (m_listGuildItem != null)
        {
            m_listGuildItem.Clear();
        }
        else
        {
            m_listGuildItem = new List<GuildItemSlot>();
        }

        int nRetData_count = jsDat.Count;
        if (nRetData_count > 0)
        {
            for (int i = 0; i < nRetData_count; i++)
            {
                JsonData jItem = jsDat[i];
                GuildItemSlot gItemSlot = new GuildItemSlot();
                gItemSlot.Load(jItem);
                m_listGuildItem.Add(gItemSlot);
            }
        }
        
        // The capacity is read as text and parsed, so a non-numeric value throws here.
        m_nNumSlotMax = int.Parse(jsMaxSlot.ToString());
    }


    /// <summary>
    /// Slots holding 4 and 6 of the same id give 10; an id not held gives 0.
    /// </summary>
    public int getNumItm(string itmId)
    {
        int nNum = 0;
        foreach (GuildItemSlot item in m_listGuildItem)
        {
            if (item.ItmId.Equals(itmId))
            {
                nNum += item.Count;
            }
        }
        return nNum;
    }

    /// <summary>
    /// Counts occupied slots, not items.
    /// </summary>
    public int getNumItmSlotUse()
    {
        return m_listGuildItem.Count;
    }

    public int getNumItmSlotMax()
    {
        return m_nNumSlotMax;
    }

    public List<GuildItemSlot> GetGuildInventoryList()
    {
        return m_listGuildItem;
    }

    /// <summary>
    /// Returns null when the level has no id list, nId is past its end, or the entry is null,
    /// "null" or "0". UpdateGuildUpgradeSlot hides a slot that gets null.
    /// </summary>
    static public Sprite GetUpgradeItmIcon(int nId, int nCurrentLv)
    {
        string[] itmIds = GamePlay.data.Player.GuildUpgradeItemId(nCurrentLv);
        if (itmIds == null) return null;
        if (itmIds.Length <= nId) return null;
        if (itmIds[nId] == null) return null;
        if (itmIds[nId].Equals("null")) return null;
        if (itmIds[nId].Equals("0")) return null;

        return HeroDataBase.Item(itmIds[nId]).GetItemSprite();
    }

    /// <summary>
    /// Unlike the icon lookup, an entry of "0" is returned as it stands.
    /// </summary>
    static public string GetUpgradeItmUse(int nId, int nCurrentLv)
    {
        string[] itmIds = GamePlay.data.Player.GuildUpgradeItemId(nCurrentLv);
        if (itmIds == null) return string.Empty;
        if (itmIds.Length <= nId) return null;
        if (itmIds[nId] == null) return string.Empty;
        if (itmIds[nId].Equals("null")) return string.Empty;

        return itmIds[nId];
    }

    /// <summary>
    /// Required count at the same position as the item id, or 0 past the end of the array.
    /// </summary>
    static public int GetUpgradeItemIdNumUse(int nId, int nCurrentLv)
    {
        int[] itmIds = GamePlay.data.Player.GuildUpgradeItemCon(nCurrentLv);
        if (itmIds.Length <= nId) return 0;
        return itmIds[nId];
    }

    /// <summary>
    /// The same lookups as the upgrade ones, over the upkeep tables instead.
    /// </summary>
    static public Sprite GetTaxItmIcon(int nId, int nCurrentLv)
    {
        string[] itmIds = GamePlay.data.Player.GuildTaxItemId(nCurrentLv);
        if (itmIds == null) return null;
        if (itmIds.Length <= nId) return null;
        if (itmIds[nId] == null) return null;
        if (itmIds[nId].Equals("null")) return null;
        if (itmIds[nId].Equals("0")) return null;

        return HeroDataBase.Item(itmIds[nId]).GetItemSprite();
    }

    static public string GetTaxItmUse(int nId, int nCurrentLv)
    {
        string[] itmIds = GamePlay.data.Player.GuildTaxItemId(nCurrentLv);
        if (itmIds == null) return string.Empty;
        if (itmIds.Length <= nId) return null;
        if (itmIds[nId] == null) return string.Empty;
        if (itmIds[nId].Equals("null")) return string.Empty;

        return itmIds[nId];
    }

    static public int GetTaxItemIdNumUse(int nId, int nCurrentLv)
    {
        int[] itmIds = GamePlay.data.Player.GuildTaxItemCon(nCurrentLv);        
        if (itmIds.Length <= nId) return 0;
        return itmIds[nId];
    }
}

/// <summary>
/// One inventory slot: server ids and count plus the item definition they resolve to.
/// </summary>
public class GuildItemSlot

{
    /// <summary>
    /// Anti-Cheat Toolkit obscured ints; Count hands the value back as a plain int.
    /// </summary>
    ObscuredInt m_nNum;
    ObscuredInt m_nGuildSellPrice;
    string m_strItmId;
    string m_strInventoryId;

    GameItemData itmUse;
    public string InvId
    {
        get
        {
            return m_strInventoryId;
        }
    }
    public string ItmId
    {
        get
        {
            return m_strItmId;
        }
    }
    public string CodeName
    {
        get
        {
            return m_strItmId;
        }
    }
    public int Count
    {
        get
        {
            return m_nNum;
        }
    }
    public string Name
    {
        get
        {
            // Name and Title return empty when no item definition was resolved.
            if (itmUse == null) return string.Empty;
            return itmUse.Name;
        }
    }
    public string Title
    {
        get
        {
            if (itmUse == null) return string.Empty;
            return itmUse.Title;
        }
    }
    public string Desc
    {
        get
        {
            return itmUse.Desc;
        }
    }
    public string Type
    {
        get
        {
            return itmUse.Type;
        }
    }
    public int SellPrice
    {
        get
        {
            return itmUse.GuildPointSellPrice();
        }
    }
    internal int Star()
    {
        return itmUse.Star();
    }

    internal Sprite GetItemSprite()
    {
        return itmUse.GetItemSprite();
    }

    /// <summary>
    /// Reads "itid", "n" and "ivid"; int.Parse throws if "n" is not numeric.
    /// </summary>
    public void Load(JsonData jsDat)
    {
        m_strItmId = jsDat["itid"].ToString();
	    m_nNum = int.Parse(jsDat["n"].ToString());
        m_strInventoryId = jsDat["ivid"].ToString();
        itmUse = HeroDataBase.Item(m_strItmId);
    }
}
