/*
 * Chooses a command and a target for a computer-controlled character in battle. The constructor
 * stores the self, ally and enemy arrays. It rolls random weights that set the order of Attack,
 * Buff and Heal, then loads this character's scripted skill conditions from the shared JSON table
 * in SkillCondition, keyed by its prefab ID. Decision tries those conditions first, then a
 * finishing attack when one enemy remains, then the weighted action list, and returns targets as
 * indices into the enemy array. SkillCondition tests HP, turn counters and BattleKnowledge flags,
 * and BattleKnowledge holds those per-character facts, whose hurt flags are cleared whenever a
 * scripted skill fires.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class GameAI
{
    /// <summary>
    /// Targeting methods return positions in this array counting dead slots, not positions among
    /// the living enemies only.
    /// </summary>
    GameCharacter[] m_ally;
    GameCharacter[] m_enemy;
    GameCharacter m_self;
    enum AIType
    {
        WISELY = 0,
        HEALER = 1,
        SUPPORT = 2,
        DEBUFF = 3
    }
    int m_nHealPrio;
    int m_nBuffPrio;
    int m_nDebuffPrio;
    int m_nAttackPrio;
    int m_nTurn;
    /// <summary>
    /// Pairs an action name with its rolled weight; Decision compares sType against the literal
    /// strings "Attack", "Buff" and "Heal", so any name used here has to match one of those to have
    /// an effect.
    /// </summary>
    class AIPrior
    {
        internal string sType;
        internal int nVal;
        internal AIPrior(string t, int v)
        {
            sType = t;
            nVal = v;
        }
    }
    /// <summary>
    /// Sorted once in the constructor with the highest weight first, and walked in that order by
    /// Decision.
    /// </summary>
    List<AIPrior> m_decisionPriority;
    /// <summary>
    /// Null when the shared table is not loaded or has no entry for this prefab; otherwise kept in
    /// JSON order, which decides which matching condition wins.
    /// </summary>
    List<SkillCondition> m_listSkillCondition;

    public GameAI(GameCharacter chSelf, GameCharacter[] ally, GameCharacter[] enemy)
    {
        // SetData has to run before LoadSkillCondition, which reads m_self's prefab ID.
        SetData(chSelf, ally, enemy);

        // Integer Random.Range excludes the upper bound, so Heal rolls 0–19, Buff 0–9 and Attack
        // 0–4, which makes Heal the most likely to come first.
        m_nHealPrio = Random.Range(0, 20);
        m_nBuffPrio = Random.Range(0, 10);
        m_nAttackPrio = Random.Range(0, 5);
        m_nDebuffPrio = Random.Range(0, 40);

        m_decisionPriority = new List<AIPrior>();
        m_decisionPriority.Add(new AIPrior("Attack", m_nAttackPrio));
        m_decisionPriority.Add(new AIPrior("Buff", m_nBuffPrio));
        m_decisionPriority.Add(new AIPrior("Heal", m_nHealPrio));
        // Descending sort: with Attack 3, Buff 7 and Heal 12 the order becomes Heal, Buff, Attack;
        // ties have no guaranteed order because List.Sort is not stable.
        m_decisionPriority.Sort(delegate(AIPrior a, AIPrior b) { return b.nVal - a.nVal; });

        LoadSkillCondition();
    }

    private void LoadSkillCondition()
    {
        m_listSkillCondition = null;

        if (SkillCondition.m_jsAllAI != null)
        {
            string sBattlePrefabID = m_self.GetStaticCharData().Prefab;

            // Keyed by prefab ID, so every character sharing a prefab gets the same scripted
            // rules, each loaded into its own SkillCondition objects.
            if (GameUtil.JsonDataContainsKey(SkillCondition.m_jsAllAI, sBattlePrefabID))
            {
                JsonData jsData = SkillCondition.m_jsAllAI[sBattlePrefabID];
                m_listSkillCondition = new List<SkillCondition>();

                // Each array element becomes one SkillCondition, and the order is kept because
                // DecisionBySkillCondition takes the first one that passes.
                for (int i = 0; i < jsData.Count; i++)
                {
                    SkillCondition sKC = new SkillCondition();
                    sKC.LoadCondition(jsData[i]);
                    m_listSkillCondition.Add(sKC);
                }
            }
        }
    }

    /// <summary>
    /// Replaces the references only; the skill conditions loaded in the constructor are not
    /// reloaded for a different self.
    /// </summary>
    public void SetData(GameCharacter chSelf, GameCharacter[] ally, GameCharacter[] enemy)
    {
        m_self = chSelf;
        m_ally = ally;
        m_enemy = enemy;
    }

    /// <summary>
    /// Returns true with nCommand set to the skill ID of the first passing condition; nTarget is
    /// always left at 0 here and is chosen by the caller.
    /// </summary>
    bool DecisionBySkillCondition(out int nTarget, out int nCommand)
    {
        nCommand = 0;
        nTarget = 0;
        if (m_listSkillCondition != null && m_listSkillCondition.Count > 0)
        {
            for (int i = 0; i < m_listSkillCondition.Count; i++)
            {
                // IsInCondition rolls its chance on every call, so each condition examined uses an
                // independent random draw.
                if (m_listSkillCondition[i].IsInCondition(m_self))
                {
                    // A silenced character skips every match, so the loop ends, false is returned,
                    // and Decision moves on to its generic choices.
                    if (!m_self.chStat.IsSilent())
                    {
                        nCommand = m_listSkillCondition[i].SKILLID;
                        // Clears the hurt and enemy-heal flags so hurt-triggered conditions wait
                        // for a fresh hit before firing again; turn counters are kept.
                        m_self.m_BattleKnowledge.UseCondition();
                        return true; //found if no one silence
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Picks a random living enemy, but the first living enemy under provoke overrides the roll and
    /// is tinted red. Example: with m_enemy = [dead A, B, C] the living list is [B, C], and a roll
    /// of 1 picks C and returns 2, its index in m_enemy.
    /// </summary>
    internal int GetRandomID()
    {
        List<GameCharacter> gTarget = GetListCharAlive();
        int nRandomUse = Random.Range(0, gTarget.Count);
        for (int i = 0; i < gTarget.Count; i++)
        {
            if (gTarget[i].chStat.IsProvoke() == true)
            {
                gTarget[i].ChangeColorState(1, Color.red);
                nRandomUse = i;
                break;
            }
        }
        return FindCharID(gTarget[nRandomUse]);
    }

    /// <summary>
    /// Outputs a command (a skill ID) and a target index into m_enemy. Buff and heal results leave
    /// nTarget at 0, and if nothing qualifies both outputs stay 0.
    /// </summary>
    public void Decision(out int nTarget, out int nCommand)
    {
        nCommand = 0;
        nTarget = 0;

        if (DecisionBySkillCondition(out nTarget, out nCommand))
        {
            // Scripted skills always get a random living target, with provoke taken into account.
            nTarget = GetRandomID();
            return;
        }

        //condition off, random run

        if (GetNumEnemyAlive() < 2 && GetNumAllyAlive() > 1)
        {
            // Reached only when at most one enemy and at least two allies are alive; -1 means no
            // attack command exists, and the weighted list runs instead.
            int nSkillAttack = m_self.GetBestATKCmdId();
            if (nSkillAttack > -1)
            {
                nCommand = nSkillAttack;
                nTarget = GetTargetId();
                return;
            }
        }

        // Walks the actions highest weight first; an action that cannot be used falls through to
        // the next one.
        for (int nTurn = 0; nTurn < m_decisionPriority.Count; nTurn++)
        {
            if (m_decisionPriority[nTurn].sType == "Attack")
            {
                int nSkillId = m_self.GetRandomATKCmdId();
                if (nSkillId > -1)
                {
                    nCommand = nSkillId;
                    nTarget = GetTargetId();
                    return;
                }
            }
            else if (m_decisionPriority[nTurn].sType == "Buff")
            {
                int nSkillId = m_self.GetBuffSkillId();
                // nSkillId indexes m_self.gSkill directly, and the buff is chosen only if
                // NeedToBuff agrees.
                if (nSkillId > -1 && NeedToBuff(m_self.gSkill[nSkillId]))
                {
                    nCommand = nSkillId;
                    return;
                }
            }
            else if (m_decisionPriority[nTurn].sType == "Heal")
            {
                int nSkillId = m_self.GetHealSkillId();
                if (nSkillId > -1 && NeedToHeal(nSkillId))
                {
                    nCommand = nSkillId;
                    return;
                }
            }
        }
    }

    int GetNumEnemyAlive()
    {
        return GetListCharAlive().Count;
    }

    int GetNumAllyAlive()
    {
        return GetListCharAlive(true).Count;
    }

    /// <summary>
    /// Applies a random gate scaled by the level gap, then returns true if any living ally lacks
    /// any effect of the skill.
    /// </summary>
    bool NeedToBuff(GameSkill gSk)
    {
        float nAverageEnemyLevel = 0;
        // Averages only living enemies; with none alive the average stays 0.
        float bAlives = 0;//no length because enemy may be dead
        for (int i = 0; i < m_enemy.Length; i++)
        {
            if (m_enemy[i].IsAlive())
            {
                nAverageEnemyLevel += m_enemy[i].CurrentLevel;
                bAlives += 1;
            }
        }
        if (bAlives > 0)
            nAverageEnemyLevel /= bAlives;

        // The chance of refusing is 1 minus this factor. Self level 20 against an average of 10
        // gives 0.7, about 30% refusal; equal levels give 1.7, never refusing; 17 or more levels
        // above gives 0 or less, almost always refusing.
        float fLevelFactor = 1.7f - ((m_self.CurrentLevel - nAverageEnemyLevel) / 10);
        if (Random.Range(0f, 1f) > fLevelFactor)
        {
            return false;
        }

        // One missing effect on one living ally is enough; allies that already carry every effect
        // do not block the others.
        for (int i = 0; i < m_ally.Length; i++)
        {
            if (m_ally[i] != null && m_ally[i].IsAlive() && gSk.SKILLEFFECT != null)
            {
                for (int j = 0; j < gSk.SKILLEFFECT.Length; j++)
                {
                    SkillEffect fx = gSk.SKILLEFFECT[j];
                    if (m_ally[i].chStat.IsHasBuffDebuffAlready(fx) == false)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The chance is 0.7 minus the HP fraction: at 20% HP it is 0.5, and at 70% or more it never
    /// triggers. Skills that target self test only m_self.
    /// </summary>
    bool NeedToHeal(int nHealSkillId)
    {
        if (m_self.gSkill[nHealSkillId].target == GameSkill.TARGET._SELF)
        {
            float fHpRatio = 0.7f - ((float)m_self.chStat.HP / (float)m_self.chStat.HPMAX);

            if (Random.Range(0f, 1f) < fHpRatio)
            {
                return true;
            }
        }
        else
        {
            // Otherwise each living ally rolls separately and one success is enough, so several
            // wounded allies raise the overall chance.
            for (int i = 0; i < m_ally.Length; i++)
            {
                if (m_ally[i] != null && m_ally[i].IsAlive())
                {
                    float fHpRatio = 0.7f - ((float)m_ally[i].chStat.HP / (float)m_ally[i].chStat.HPMAX);

                    if (Random.Range(0f, 1f) < fHpRatio)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Builds a new list of living members in array order; the default false selects enemies.
    /// </summary>
    List<GameCharacter> GetListCharAlive(bool bAlly = false)
    {
        List<GameCharacter> getList = new List<GameCharacter>();
        if (bAlly == true)
        {
            for (int i = 0; i < m_ally.Length; i++)
            {
                if (m_ally[i].IsAlive())
                {
                    getList.Add(m_ally[i]);
                }
            }
        }
        else
        {
            for (int i = 0; i < m_enemy.Length; i++)
            {
                if (m_enemy[i].IsAlive())
                {
                    getList.Add(m_enemy[i]);
                }
            }
        }

        return getList;
    }

    /// <summary>
    /// Sorts living enemies by HP truncated to int, ascending, and returns the first one's index in
    /// m_enemy.
    /// </summary>
    int GetTargetIdLowestHP()
    {
        List<GameCharacter> getList = GetListCharAlive();
        getList.Sort(delegate(GameCharacter x, GameCharacter y)
        {
            return (int)x.chStat.HP - (int)y.chStat.HP;
        });
        return FindCharID(getList[0]);
    }

    /// <summary>
    /// Same as GetTargetIdLowestHP with the order reversed, so the living enemy with the most HP is
    /// chosen.
    /// </summary>
    int GetTargetIdHighestHP()
    {
        List<GameCharacter> getList = GetListCharAlive();
        getList.Sort(delegate(GameCharacter x, GameCharacter y)
        {
            return (int)y.chStat.HP - (int)x.chStat.HP;
        });
        return FindCharID(getList[0]);
    }

    /// <summary>
    /// Enemies weak to gcAtacker sort first, then by ascending HP within each group. Example: a
    /// weak A with 500 HP is picked over a non-weak B with 100 HP.
    /// </summary>
    int GetTargetIdLowestHpWeak(GameCharacter gcAtacker)
    {
        List<GameCharacter> getList = GetListCharAlive();
        getList.Sort(delegate(GameCharacter x, GameCharacter y)
        {
            bool xWeak = x.IsWeak(gcAtacker);
            bool yWeak = y.IsWeak(gcAtacker);
            int xnum = 0;
            if (xWeak) xnum = 1;
            int ynum = 0;
            if (yWeak) ynum = 1;

            if (xWeak == yWeak)
            {
                return (int)x.chStat.HP - (int)y.chStat.HP;
            }
            else
            {
                return ynum - xnum;
            }
        });
        return FindCharID(getList[0]);
    }

    /// <summary>
    /// Weak enemies come first as in GetTargetIdLowestHpWeak, but within each group the highest HP
    /// comes first.
    /// </summary>
    int GetTargetIdHighestHPWeak(GameCharacter gcAtacker)
    {
        List<GameCharacter> getList = GetListCharAlive();
        getList.Sort(delegate(GameCharacter x, GameCharacter y)
        {
            bool xWeak = x.IsWeak(gcAtacker);
            bool yWeak = y.IsWeak(gcAtacker);
            int xnum = 0;
            if (xWeak) xnum = 1;
            int ynum = 0;
            if (yWeak) ynum = 1;

            if (xWeak == yWeak)
            {
                return (int)y.chStat.HP - (int)x.chStat.HP;
            }
            else
            {
                return ynum - xnum;
            }
        });
        return FindCharID(getList[0]);
    }

    int GetTargetIdLowestHpStrong(GameCharacter gcAtacker)
    {
        return -1;
    }

    int GetTargetIdHighestHpStrong(GameCharacter gcAtacker)
    {
        return -1;
    }

    int GetTargetIdHighestDamageFromATK(GameCharacter gcAtacker)
    {
        return -1;
    }

    int GetTargetIdHighestDamageFromMAG(GameCharacter gcAtacker)
    {
        return -1;
    }

    /// <summary>
    /// Maps a character back to its slot index by equality, so dead slots are counted; returns -1
    /// when gch is null or not found.
    /// </summary>
    int FindCharID(GameCharacter gch, bool bFromAlly = false)
    {
        if (bFromAlly == true)
        {
            for (int i = 0; i < m_ally.Length; i++)
            {
                if (gch != null && m_ally[i] != null && gch == m_ally[i])
                {
                    return i;
                }
            }
        }
        else
        {
            for (int i = 0; i < m_enemy.Length; i++)
            {
                if (gch != null && m_enemy[i] != null && gch == m_enemy[i])
                {
                    return i;
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// GetRandomID runs for every caller, so provoke tinting happens even for the two listed prefab
    /// IDs, which then switch to the living enemy with the highest HP.
    /// </summary>
    int GetTargetId()
    {
        int nRet = GetRandomID();
        string sBattlePrefabID = m_self.GetStaticCharData().Prefab;
        if (sBattlePrefabID == "mo0069kai" || sBattlePrefabID == "mo0063mnk")
        {
            return GetTargetIdHighestHP();
        }

        return nRet;
    }
}

/// <summary>
/// One scripted rule from the JSON table. A threshold left at -1 or a flag left false is ignored,
/// and every active check must pass for IsInCondition to return true.
/// </summary>
public class SkillCondition
{
    /// <summary>
    /// Shared by every GameAI. It has to be filled by LoadALLAIResources or LoadALLAI before a
    /// GameAI is constructed, because the constructor reads it once.
    /// </summary>
    internal static JsonData m_jsAllAI = null;

    int m_nHpLessThanCondition = -1;
    int m_nHpMoreThanCondition = -1;
    int m_nOwnTurnCondition = -1;
    int m_nBattleTurnCondition = -1;

    int m_nEveryOwnTurnCondition = -1;
    int m_nEveryBattleTurnCondition = -1;

    bool m_bHurtByAttack;
    bool m_bHurtByMagic;
    bool m_bHurtByBurst;
    bool m_bEnemyHeal;

    int m_nSkillID = -1;
    /// <summary>
    /// Stays -1 when the JSON has no "chance" key, and since the roll is 0–100, such a condition
    /// never passes.
    /// </summary>
    int m_nChance = -1;
    public SkillCondition()
    {
        m_nHpLessThanCondition = -1;
        m_nHpMoreThanCondition = -1;
        m_nOwnTurnCondition = -1;
        m_nBattleTurnCondition = -1;
    }
    internal int SKILLID { get { return m_nSkillID; } }
    public bool IsInCondition(GameCharacter gcSelf)
    {
        // The roll is 0–100 inclusive and fails when above m_nChance: chance 100 always passes,
        // and chance 0 passes only on a roll of 0, which is 1 in 101.
        if (Random.Range(0, 101) > m_nChance)
        {
            return false;
        }
        // A percentage of GetAllHPMAX, truncated before comparison: 249 of 1000 gives 24, which
        // passes both hpless 25 and hpless 24, since the bounds are inclusive.
        float fHpRatio = (float)gcSelf.chStat.HP / (float)gcSelf.chStat.GetAllHPMAX() * 100;
        if (m_nHpLessThanCondition > -1 && (int)fHpRatio > m_nHpLessThanCondition)
        {
            return false;
        }
        if (m_nHpMoreThanCondition > -1 && (int)fHpRatio < m_nHpMoreThanCondition)
        {
            return false;
        }

        // A requested hurt flag passes only while BattleKnowledge still has it set; UseCondition
        // clears these after any scripted skill fires.
        if (m_bHurtByAttack && gcSelf.m_BattleKnowledge.m_bHurtByAttack == false)
        {
            return false;
        }
        if (m_bHurtByMagic && gcSelf.m_BattleKnowledge.m_bHurtByMagic == false)
        {
            return false;
        }
        if (m_bHurtByBurst && gcSelf.m_BattleKnowledge.m_bHurtByBurst == false)
        {
            return false;
        }
        if (m_bEnemyHeal && gcSelf.m_BattleKnowledge.m_bEnemyHeal == false)
        {
            return false;
        }

        // The else branch runs whenever the first check does not return, so both exact-turn
        // conditions are checked when they are active.
        if (m_nOwnTurnCondition > -1 && gcSelf.m_BattleKnowledge.m_CurrentOwnTurn != m_nOwnTurnCondition)
        {
            return false;
        }
        else if (m_nBattleTurnCondition > -1 && gcSelf.m_BattleKnowledge.m_CurrentBattleTurn != m_nBattleTurnCondition)
        {
            return false;
        }
        // Every-N checks use the remainder, so ev_ownturn 3 passes on own turns 0, 3, 6 and so on.
        if (m_nEveryOwnTurnCondition > -1 && gcSelf.m_BattleKnowledge.m_CurrentOwnTurn % m_nEveryOwnTurnCondition != 0)
        {
            return false;
        }
        else if (m_nEveryBattleTurnCondition > -1 && gcSelf.m_BattleKnowledge.m_CurrentBattleTurn % m_nEveryBattleTurnCondition != 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Only keys that are present overwrite the defaults; absent keys keep -1 or false.
    /// </summary>
    public void LoadCondition(JsonData jsDat)
    {
        if (GameUtil.JsonDataContainsKey(jsDat, "hpless"))
        {
            m_nHpLessThanCondition = (int)jsDat["hpless"];
        }
        if (GameUtil.JsonDataContainsKey(jsDat, "hpmore"))
        {
            m_nHpMoreThanCondition = (int)jsDat["hpmore"];
        }
        if (GameUtil.JsonDataContainsKey(jsDat, "ownturn"))
        {
            m_nOwnTurnCondition = (int)jsDat["ownturn"];
        }
        if (GameUtil.JsonDataContainsKey(jsDat, "batturn"))
        {
            m_nBattleTurnCondition = (int)jsDat["batturn"];
        }
        if (GameUtil.JsonDataContainsKey(jsDat, "ev_ownturn"))
        {
            m_nEveryOwnTurnCondition = (int)jsDat["ev_ownturn"];
        }
        if (GameUtil.JsonDataContainsKey(jsDat, "ev_batturn"))
        {
            m_nEveryBattleTurnCondition = (int)jsDat["ev_batturn"];
        }
        if (GameUtil.JsonDataContainsKey(jsDat, "hurt_from_attack"))
        {
            m_bHurtByAttack = (bool)jsDat["hurt_from_attack"];
        }
        if (GameUtil.JsonDataContainsKey(jsDat, "hurt_from_magic"))
        {
            m_bHurtByMagic = (bool)jsDat["hurt_from_magic"];
        }
        if (GameUtil.JsonDataContainsKey(jsDat, "hurt_from_burst"))
        {
            m_bHurtByBurst = (bool)jsDat["hurt_from_burst"];
        }
        if (GameUtil.JsonDataContainsKey(jsDat, "enemy_heal"))
        {
            m_bEnemyHeal = (bool)jsDat["enemy_heal"];
        }
        if (GameUtil.JsonDataContainsKey(jsDat, "skill_id"))
        {
            m_nSkillID = (int)jsDat["skill_id"];
        }
        if (GameUtil.JsonDataContainsKey(jsDat, "chance"))
        {
            m_nChance = (int)jsDat["chance"];
        }
    }

    /// <summary>
    /// Reads the table from the "enemy_ai" resource; LoadALLAI instead installs a table that is
    /// already parsed.
    /// </summary>
    public static void LoadALLAIResources()
    {
        m_jsAllAI = GameUtil.GetJsonFromFileResources("enemy_ai");
    }

    public static void LoadALLAI(JsonData js)
    {
        m_jsAllAI = js;
    }
}


/// <summary>
/// Per-character battle facts that SkillCondition.IsInCondition reads.
/// </summary>
public class BattleKnowledge
{
    //hurt from what
    internal bool m_bHurtByAttack;
    internal bool m_bHurtByMagic;
    internal bool m_bEnemyHeal;
    internal bool m_bHurtByBurst;
    internal int m_CurrentBattleTurn;
    internal int m_CurrentOwnTurn;
    public BattleKnowledge()
    {
        m_CurrentBattleTurn = 0;
        m_CurrentOwnTurn = 0;
    }

    /// <summary>
    /// Clears every flag and both turn counters.
    /// </summary>
    public void Reset()
    {
        m_bHurtByAttack = false;
        m_bHurtByMagic = false;
        m_bEnemyHeal = false;
        m_bHurtByBurst = false;
        m_CurrentBattleTurn = 0;
        m_CurrentOwnTurn = 0;
    }


    /// <summary>
    /// Clears the hurt and enemy-heal flags but not the turn counters, so turn-based conditions
    /// keep counting.
    /// </summary>
    public void UseCondition()
    {
        //force used
        m_bHurtByAttack = false;
        m_bHurtByMagic = false;
        m_bEnemyHeal = false;
        m_bHurtByBurst = false;
    }
}
