/*
 * Holds one item set read from a JSON record: names, a title and description per language, four
 * special-value strings, the set's skill effects and the ids of its member items. The constructor
 * reads every field, turns the special values into stat rates through CalIncreaseRate and
 * GetNumFromStringPattern, and sets SkillUp1, so these values are ready before any getter is read.
 * In battle, AddItemSetSkillToHero and UseStartBattleItemSet apply the effects to a character.
 * IsIteamSet and AllStatBuff check a character's equipped slots and total the set's buff stats.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Text;

public class ItemSetData {

    private string m_strID;
    private string m_strName;
    /// <summary>
    /// Title indexes this by OptionSetting.GetCurLanguage(); its length comes from the JSON title
    /// array.
    /// </summary>
    private string[] m_strTitle;
    private string[] m_strDesc;
    private string m_prefab;
    private string m_strRank;
    /// <summary>
    /// The four special-value strings each hold either an exact flag such as skill_lv_up_1 or a
    /// pattern prefix followed by an integer. IsSp and GetNumFromStringPattern read them.
    /// </summary>
    private string m_spValue1;
    private string m_spValue2;
    private string m_spValue3;
    private string m_spValue4;
    private ObscuredString m_strEffectType;
    private SkillEffect[] m_skillEffect;
    /// <summary>
    /// The constructor's CalIncreaseRate call overwrites these initial values, and it resets the
    /// two element rates to 0 rather than 1.
    /// </summary>
    private ObscuredFloat m_fIncreaseDMGRate = 1f;
    private ObscuredFloat m_fIncreaseDEFRate = 1f;
    private ObscuredFloat m_fIncreaseACCRate = 1f;
    private ObscuredFloat m_fIncreaseEVDRate = 1f;
    private ObscuredFloat m_fIncreaseSPRRate = 1f;
    private ObscuredFloat m_fElementAttackRate = 1f;
    private ObscuredFloat m_fElementResistRate = 1f;
    private ObscuredFloat m_fIncreaseSPDRate = 1f;
    /// <summary>
    /// Ids of the member items, in the form read from the items JSON array; IsIteamSet compares
    /// against these strings.
    /// </summary>
    private List<string> m_sIdItemInSet;
    private string m_strUnit;

    public ItemSetData(JsonData jsDat)
    {
        this.m_strID = jsDat["itemset_id"].ToString();
        this.m_strName = jsDat["name"].ToString();
        this.m_strTitle = new string[jsDat["title"].Count];
        for (int i = 0; i < m_strTitle.Length; i++) {
            this.m_strTitle[i] = jsDat["title"][i].ToString();
        }
        // Only indexes 0 and 1 are filled, from desc_en and desc_th; Desc reads the slot for the
        // current language.
        this.m_strDesc = new string[OptionSetting.numLang()];
		this.m_strDesc[0] = jsDat["desc_en"].ToString();
		this.m_strDesc[1] = jsDat["desc_th"].ToString();
        this.m_prefab = jsDat["prefab"].ToString();
        this.m_strRank = jsDat["rank"].ToString();
        this.m_spValue1 = jsDat["sp_v1"].ToString();
        this.m_spValue2 = jsDat["sp_v2"].ToString();
        this.m_spValue3 = jsDat["sp_v3"].ToString();
        this.m_spValue4 = jsDat["sp_v4"].ToString();
        this.m_strUnit = jsDat["unit"].ToString();
        JsonData jsSkillEffects = jsDat["skilleffects"];
        this.m_skillEffect = new SkillEffect[jsDat["skilleffects"].Count];
        for (int i = 0; i < m_skillEffect.Length; i++) {
            // Each JSON entry is a key passed to HeroDataBase.SkillEffectUse, and a new
            // SkillEffect wraps the result.
            this.m_skillEffect[i] = new SkillEffect(HeroDataBase.SkillEffectUse(jsSkillEffects[i].ToString()));
        }
        JsonData jsItems = jsDat["items"];
        this.m_sIdItemInSet = new List<string>();
        for (int i = 0; i < jsItems.Count; i++) {
            this.m_sIdItemInSet.Add(jsItems[i].ToString());
        }
        // Must run after the four sp values are read, because the rates are parsed from them.
        this.CalIncreaseRate();

        this.SkillUp1 = IsSp("skill_lv_up_1");
    }

    public ObscuredString ItemSet_ID {
        get {
            return m_strID;
        }
    }

    public string Name {
        get {
            return this.m_strName;
        }
    }

    public string Title {
        get {
            return this.m_strTitle[OptionSetting.GetCurLanguage()];
        }
    }

    public string Desc {
        get {
            return this.m_strDesc[OptionSetting.GetCurLanguage()];
        }
    }

    public ObscuredFloat DMGRate {
        get {
            return this.m_fIncreaseDMGRate;
        }
    }

    public ObscuredFloat DEFRate {
        get {
            return this.m_fIncreaseDEFRate;
        }
    }

    public ObscuredFloat ACCRate {
        get {
            return this.m_fIncreaseACCRate;
        }
    }

    public ObscuredFloat EVDRate {
        get {
            return this.m_fIncreaseEVDRate;
        }
    }

    public ObscuredFloat SPDRate {
        get {
            return this.m_fIncreaseSPDRate;
        }
    }

    public ObscuredFloat SPRRate {
        get {
            return this.m_fIncreaseSPRRate;
        }
    }

    public ObscuredFloat ELMATKRate {
        get {
            return this.m_fElementAttackRate;
        }
    }

    public ObscuredFloat ELMResistRate {
        get {
            return this.m_fElementResistRate;
        }
    }

    /// <summary>
    /// The constructor sets this to whether any sp slot exactly equals skill_lv_up_1.
    /// </summary>
    public ObscuredBool SkillUp1 { get; set; }

    /// <summary>
    /// Packs the eight rates and SkillUp1 through GameUtil.AddByte in a fixed order, then appends
    /// the ASCII bytes of the set id followed by m_strEffectType. Changing that order or adding a
    /// field changes the resulting byte sequence.
    /// </summary>
    public List<byte> Muskcehc() {
        List<byte> data = new List<byte>();
        string strKCX = string.Empty;

        GameUtil.AddByte(data, this.m_fIncreaseDMGRate);
        GameUtil.AddByte(data, this.m_fIncreaseDEFRate);
        GameUtil.AddByte(data, this.m_fIncreaseACCRate);
        GameUtil.AddByte(data, this.m_fIncreaseEVDRate);
        GameUtil.AddByte(data, this.m_fIncreaseSPRRate);
        GameUtil.AddByte(data, this.m_fElementAttackRate);
        GameUtil.AddByte(data, this.m_fElementResistRate);
        GameUtil.AddByte(data, this.m_fIncreaseSPDRate);
        GameUtil.AddByte(data, this.SkillUp1);
        strKCX = this.ItemSet_ID + this.m_strEffectType;
        byte[] m_Byte = System.Text.Encoding.ASCII.GetBytes(strKCX);
        data.AddRange(m_Byte);
        return data;
    }

    /// <summary>
    /// Exact, case-sensitive match against all four slots; unlike GetNumFromStringPattern, it never
    /// searches for substrings.
    /// </summary>
    public bool IsSp(string strSp) {
        return this.m_spValue1.Equals(strSp) ||
               this.m_spValue2.Equals(strSp) ||
               this.m_spValue3.Equals(strSp) ||
               this.m_spValue4.Equals(strSp);
    }

    /// <summary>
    /// Rebuilds every rate from scratch, so repeated calls do not accumulate. Pass i reads only
    /// slot i. Example: sp_v2 = increase_atk_15 gives DMG 1 + 15/100 = 1.15, and sp_v3 =
    /// increase_def_30 gives DEF 1 - 0.30 = 0.70.
    /// </summary>
    public void CalIncreaseRate() {
        this.m_fIncreaseDMGRate = 1f;
        this.m_fIncreaseDEFRate = 1f;
        this.m_fIncreaseACCRate = 1f;
        this.m_fIncreaseEVDRate = 1f;
        this.m_fIncreaseSPRRate = 1f;
        this.m_fIncreaseSPDRate = 1f;
        this.m_fElementAttackRate = 0f;
        this.m_fElementResistRate = 0f;
        for (int i = 1; i < 5; i++) {
            this.m_fIncreaseDMGRate += this.GetNumFromStringPattern("increase_atk_", i) / 100f;
            // Defense runs the other way: a larger value lowers the rate. The clamp below keeps it
            // from going under 0, so increase_def_120 would give -0.2 and becomes 0.
            this.m_fIncreaseDEFRate -= this.GetNumFromStringPattern("increase_def_", i) / 100f;
            this.m_fIncreaseACCRate += this.GetNumFromStringPattern("increase_acc_", i) / 100f;
            this.m_fIncreaseEVDRate += this.GetNumFromStringPattern("increase_evd_", i) / 100f;
            this.m_fIncreaseSPRRate += this.GetNumFromStringPattern("increase_spr_", i) / 100f;
            this.m_fIncreaseSPDRate += this.GetNumFromStringPattern("increase_spd_", i) / 100f;
            this.m_fElementAttackRate += this.GetNumFromStringPattern("element_attack_", i) / 100f;
            this.m_fElementResistRate += this.GetNumFromStringPattern("element_resist_", i) / 100f;
        }
        // This flag replaces any summed element values, setting both attack and resist to -10000.
        if (this.IsSp("non_element_effect")) {
            m_fElementResistRate = m_fElementAttackRate = -10000;
        }
        if (this.m_fIncreaseDEFRate < 0f) {
            this.m_fIncreaseDEFRate = 0f;
        }
    }

    /// <summary>
    /// A chcekSp of 1 to 4 limits the search to that one slot; 0 scans slots 1 to 4 in order and
    /// returns the first match. The pattern is removed wherever it occurs, and the remainder must
    /// parse as an int or int.Parse throws FormatException. No match returns 0. Example:
    /// increase_spd_20 with the pattern increase_spd_ yields 20.
    /// </summary>
    private int GetNumFromStringPattern(string strPattern, int chcekSp = 0) {
        if (chcekSp == 0 || chcekSp == 1) {
            if (this.m_spValue1.Contains(strPattern)) {
                return int.Parse(this.m_spValue1.Replace(strPattern, string.Empty));
            }
        }
        if (chcekSp == 0 || chcekSp == 2) {
            if (this.m_spValue2.Contains(strPattern)) {
                return int.Parse(this.m_spValue2.Replace(strPattern, string.Empty));
            }
        }
        if (chcekSp == 0 || chcekSp == 3) {
            if (this.m_spValue3.Contains(strPattern)) {
                return int.Parse(this.m_spValue3.Replace(strPattern, string.Empty));
            }
        }
        if (chcekSp == 0 || chcekSp == 4) {
            if (this.m_spValue4.Contains(strPattern)) {
                return int.Parse(this.m_spValue4.Replace(strPattern, string.Empty));
            }
        }
        return 0;
    }

    /// <summary>
    /// Null entries are skipped. Cast and immediate effects go to the character's attack skills,
    /// and buffs and debuffs become stat effects at the character's current level. Effects of any
    /// other kind are not added.
    /// </summary>
    public void AddItemSetSkillToHero(GameCharacter gChar) {
        for (int i = 0; i < m_skillEffect.Length; i++) {
            if (m_skillEffect[i] != null) {
                if (m_skillEffect[i].IsCast() || m_skillEffect[i].IsImmediate()) {
                    gChar.chStat.AddSkillForAttack(m_skillEffect[i], 1);
                }
                else if (m_skillEffect[i].IsBuff() || m_skillEffect[i].IsDebuff()) {
                    // A TURNEFFECT of 999 or more marks the effect as lasting with no turn limit.
                    bool IsEndlessTurn = (int)m_skillEffect[i].TURNEFFECT >= 999;
                    gChar.chStat.AddBuffDebuffStat(m_skillEffect[i], gChar.CurrentLevel, false, false, 1, IsEndlessTurn, false);
                }
            }
        }
    }

    /// <summary>
    /// Uses chcekSp 0, so the first of the four slots holding guard_self_ sets the amount. A value
    /// of 0 or less applies no guard.
    /// </summary>
    public void UseStartBattleItemSet(GameCharacter gChar) {
        int guardSelfPoint = this.GetNumFromStringPattern("guard_self_");
        if (guardSelfPoint > 0) {
            gChar.Guard(guardSelfPoint);
        }
    }

    /// <summary>
    /// Returns true only when every member id of the set is among the character's equipped ids. An
    /// empty set yields true, and one equipped item satisfies a repeated member id. With bFromInvId
    /// the slots hold inventory ids, "0" marks an empty slot, and each id is mapped to its item's
    /// CodeName; otherwise the slot strings are compared directly.
    /// </summary>
    public bool IsIteamSet(CharacterSlot gCharSlot, bool bFromInvId) {
        List<string> equipSlots = new List<string>();
        if (bFromInvId) {
            for (int i = 0; i < gCharSlot.GetEquipSlots().Length; i++) {
                string sInvId = gCharSlot.GetEquipSlot(i);
                if (!sInvId.Equals("0")) {
                    string idIs = GamePlay.data.Player.GetItemSlotFromInvId(sInvId).CodeName;
                    equipSlots.Add(idIs);
                }
            }
        }
        else {
            equipSlots = new List<string>(gCharSlot.GetEquipSlots());
        }
        for (int i = 0; i < this.m_sIdItemInSet.Count; i++) {
            if (!equipSlots.Contains(this.m_sIdItemInSet[i])) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Compares the item's ID as a string, so it must match the form stored from the items array.
    /// </summary>
    public bool IsIteamSet(GameItemData isData) {
        string idIs = isData.ID.ToString();
        return m_sIdItemInSet.Contains(idIs);
    }
    public bool IsIteamSet(string id) {
        return m_sIdItemInSet.Contains(id);
    }

    public int GetNumItemInSet() {
        return m_sIdItemInSet.Count;
    }

    /// <summary>
    /// An out-of-range index returns an empty string instead of throwing.
    /// </summary>
    public string GetItemInsetByIndex(int index) {
        if (index >= 0 && index < m_sIdItemInSet.Count) {
            return m_sIdItemInSet[index];
        }
        return string.Empty;
    }

    /// <summary>
    /// All ten entries follow this order: ATK, DEF, SPEED, ACC, EVD, SPIRIT, HPMAX, CRIRATE, LUCK,
    /// MAG. Only buff effects count. Those with unit % are summed as percentages of the slot's
    /// current stat; the rest are flat amounts added afterward. With no effects array, every entry
    /// stays 0.
    /// </summary>
    public int[] AllStatBuff(CharacterSlot gCharSlot) {
        int statNum = 10;
        int[] buffStat = new int[statNum];
        if (m_skillEffect != null) {
            int[] percentStat = new int[statNum];
            int[] frontStat = new int[statNum];
            for (int i = 0; i < m_skillEffect.Length; i++) {
                SkillEffect sk = m_skillEffect[i];
                if (sk.SKILLTYPE.Equals("buff")) {
                    if (sk.UNIT.Equals("%")) {
                        percentStat[0] += (int)sk.ATK;
                        percentStat[1] += (int)sk.DEF;
                        percentStat[2] += (int)sk.SPEED;
                        percentStat[3] += (int)sk.ACC;
                        percentStat[4] += (int)sk.EVD;
                        percentStat[5] += (int)sk.SPIRIT;
                        percentStat[6] += (int)sk.HPMAX;
                        percentStat[7] += (int)sk.CRIRATE;
                        percentStat[8] += (int)sk.LUCK;
                        percentStat[9] += (int)sk.MAG;
                    }
                    else {
                        frontStat[0] += (int)sk.ATK;
                        frontStat[1] += (int)sk.DEF;
                        frontStat[2] += (int)sk.SPEED;
                        frontStat[3] += (int)sk.ACC;
                        frontStat[4] += (int)sk.EVD;
                        frontStat[5] += (int)sk.SPIRIT;
                        frontStat[6] += (int)sk.HPMAX;
                        frontStat[7] += (int)sk.CRIRATE;
                        frontStat[8] += (int)sk.LUCK;
                        frontStat[9] += (int)sk.MAG;
                    }
                }
            }
            // Each percentage is applied and then truncated toward zero. Example: ATK 250 with 10%
            // + 5% gives (int)(250 * 0.15) = 37, and a flat +20 ATK brings entry 0 to 57.
            buffStat[0] += (int)((int)gCharSlot.ChStat.ATK * (percentStat[0] / (float)100));
            buffStat[1] += (int)((int)gCharSlot.ChStat.DEF * (percentStat[1] / (float)100));
            buffStat[2] += (int)((int)gCharSlot.ChStat.SPEED * (percentStat[2] / (float)100));
            buffStat[3] += (int)((int)gCharSlot.ChStat.ACC * (percentStat[3] / (float)100));
            buffStat[4] += (int)((int)gCharSlot.ChStat.EVD * (percentStat[4] / (float)100));
            buffStat[5] += (int)((int)gCharSlot.ChStat.SPIRIT * (percentStat[5] / (float)100));
            buffStat[6] += (int)((int)gCharSlot.ChStat.HPMAX * (percentStat[6] / (float)100));
            buffStat[7] += (int)((int)gCharSlot.ChStat.CRIRATE * (percentStat[7] / (float)100));
            buffStat[8] += (int)((int)gCharSlot.ChStat.LUCK * (percentStat[8] / (float)100));
            buffStat[9] += (int)((int)gCharSlot.ChStat.MAG * (percentStat[9] / (float)100));
            for (int i = 0; i < buffStat.Length; i++) {
                buffStat[i] += frontStat[i];
            }
        }
        return buffStat;
    }

    /// <summary>
    /// Uses the same index order as AllStatBuff, but sums only buff effects whose unit equals
    /// sUnit. The totals are not scaled by any character stat, so they are raw amounts in that
    /// unit.
    /// </summary>
    public int[] AllStatBuffText(string sUnit) {
        int statNum = 10;
        int[] buffStat = new int[statNum];
        if (m_skillEffect != null) {
            int[] frontStat = new int[statNum];
            for (int i = 0; i < m_skillEffect.Length; i++) {
                SkillEffect sk = m_skillEffect[i];
                if (sk.SKILLTYPE.Equals("buff") && sk.UNIT.Equals(sUnit)) {
                    frontStat[0] += (int)sk.ATK;
                    frontStat[1] += (int)sk.DEF;
                    frontStat[2] += (int)sk.SPEED;
                    frontStat[3] += (int)sk.ACC;
                    frontStat[4] += (int)sk.EVD;
                    frontStat[5] += (int)sk.SPIRIT;
                    frontStat[6] += (int)sk.HPMAX;
                    frontStat[7] += (int)sk.CRIRATE;
                    frontStat[8] += (int)sk.LUCK;
                    frontStat[9] += (int)sk.MAG;
                }
            }
            for (int i = 0; i < buffStat.Length; i++) {
                buffStat[i] += frontStat[i];
            }
        }
        return buffStat;
    }
}
