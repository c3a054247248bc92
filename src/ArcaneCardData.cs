/*
 * Parses one arcane card from a JSON record and exposes its stat multipliers, special flags,
 * unlock cost and team conditions. The constructor reads the raw fields and builds the
 * ConditionSlot, BuffEffectTarget and Unlock helpers. It then derives rates and totals from the
 * four sp_v strings through GetNumFromStringPattern, so those strings must be set before
 * CalIncreaseRate runs. Team checks turn a team or rival line-up into a list of characters and
 * match it against the condition slots according to the ctype code. Muskcehc on the card and on
 * each helper appends fixed-order bytes of the parsed values into one list.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;

public class ArcaneCardData
{
	string m_strID;
	string m_strName;
	/// <summary>
	/// One title per entry of the JSON title array, picked by the current language index in Title.
	/// </summary>
	string [] m_strTitle;
	/// <summary>
	/// Sized to OptionSetting.numLang(), but only indexes 0 and 1 are filled, from desc_en and
	/// desc_th.
	/// </summary>
	string [] m_strDesc;
	string m_prefab;
	string m_strRank;
	/// <summary>
	/// The four sp_v strings hold keywords. Some are exact flags read by IsSp. Others are a prefix
	/// followed by an integer, such as increase_atk_15, read by GetNumFromStringPattern.
	/// </summary>
	string m_spValue1;
	string m_spValue2;
	string m_spValue3;
	string m_spValue4;
	string m_strTarget;
	ObscuredString m_strEffectType;
	/// <summary>
	/// Stays empty when the JSON has no ctype key, and in that case IsTeamCanUse and IsRivalCanUse
	/// return false.
	/// </summary>
	string m_strConditionType;
	
	/// <summary>
	/// Unlock cost: parallel arrays of required item ids and counts, plus a diamond amount.
	/// </summary>
	private class Unlock{
		internal string[] m_arItemUnlockId;
		internal int[] m_arItemUnlockNum;
		internal int m_nDimond;

		/// <summary>
		/// Expects js to hold an item array whose entries have id and value, and a diamond field.
		/// int.Parse throws if value or diamond is not integer text.
		/// </summary>
		public Unlock (JsonData js)
		{
			JsonData dItem = js["item"];
			int iSize = dItem.Count;
			m_arItemUnlockId = new string[iSize];
			m_arItemUnlockNum = new int[iSize];
			for (int i = 0; i < iSize; i++) {
				m_arItemUnlockId[i] = dItem[i]["id"].ToString();
				m_arItemUnlockNum[i] = int.Parse(dItem[i]["value"].ToString());
			}
			m_nDimond = int.Parse(js["diamond"].ToString());
		}

		/// <summary>
		/// The bytes are the diamond amount, then every item count in order, then the ASCII bytes
		/// of all item ids joined with no separator. Under Encoding.ASCII, non-ASCII characters
		/// become question marks.
		/// </summary>
		public List<byte> Muskcehc(){
			List<byte> listByte = new List<byte>();
			
			string strTest = string.Empty;
			GameUtil.AddByte(listByte, m_nDimond);
			for (int i = 0; i < m_arItemUnlockId.Length; i++) {
				strTest += m_arItemUnlockId[i];
			} 
			for (int i = 0; i < m_arItemUnlockNum.Length; i++) {
				GameUtil.AddByte(listByte, m_arItemUnlockNum[i]);
			} 

			var encoder = System.Text.Encoding.ASCII;
			byte[] arbyte = encoder.GetBytes(strTest);
			listByte.AddRange(arbyte);

			return listByte;
		}

		/// <summary>
		/// Compares only item counts with the player's inventory, not diamonds. The first item that
		/// falls short returns false, and an empty item list returns true.
		/// </summary>
		public bool IsCanUnlock(){
			for (int i = 0; i < m_arItemUnlockId.Length; i++) {
				int ownItem = GamePlay.data.Player.GetNumItem(m_arItemUnlockId[i]);
				if(ownItem < m_arItemUnlockNum[i]){
					return false;
				}
			}
			return true;
		}
	}

	Unlock m_Unlock;

	/// <summary>
	/// One team requirement: a type keyword and the value a character must have for that keyword.
	/// </summary>
	private class ConditionSlot{
		string m_strType;
		string m_strCondition;

		public ConditionSlot(JsonData js){
			m_strType = js["type"].ToString();
			m_strCondition = js["target"].ToString();
		}

		/// <summary>
		/// The bytes are the ASCII of the type text followed by the target text.
		/// </summary>
		public List<byte> Muskcehc(){
			List<byte> listByte = new List<byte>();
			
			string strTest =  m_strType + m_strCondition;

			var encoder = System.Text.Encoding.ASCII;
			byte[] arbyte = encoder.GetBytes(strTest);
			listByte.AddRange(arbyte);
			
			return listByte;
		}

		/// <summary>
		/// Types are matched by substring in the order below, and only the first matching branch
		/// runs. A hero_id target must parse as an integer. Types not listed here, such as element,
		/// give an empty list.
		/// </summary>
		public List<int> GetHeroIDFromCondition(){
			List<int> listHeroIDReturn = new List<int>();
			if(m_strType.Contains("hero_id")){
				listHeroIDReturn.Add(int.Parse(m_strCondition));
			}else if(m_strType.Contains("rank")){
				listHeroIDReturn.AddRange(HeroDataBase.GetAllHeroesIdByRank(m_strCondition));
			}else if(m_strType.Contains("gender")){
				listHeroIDReturn.AddRange(HeroDataBase.GetAllHeroesIdByGender(m_strCondition));
			}else if(m_strType.Contains("attacktype")){
				listHeroIDReturn.AddRange(HeroDataBase.GetAllHeroesIdByAtkType(m_strCondition));
			}else if(m_strType.Contains("race")){
				listHeroIDReturn.AddRange(HeroDataBase.GetAllHeroesIdByRace(m_strCondition));
			}else if(m_strType.Contains("hero_name")){
				// The literal target ALL HERO expands to every usable hero instead of a name
				// lookup.
				if(m_strCondition.Equals("ALL HERO")){
					listHeroIDReturn.AddRange(HeroDataBase.GetAllUsableHeroesId());
				}else{
					listHeroIDReturn.AddRange(HeroDataBase.GetAllHeroesIdByName(m_strCondition));
				}
			}
			return listHeroIDReturn;
		}

		/// <summary>
		/// Only the first keyword found in the type is tested. A false result there does not fall
		/// through to later keywords.
		/// </summary>
		public bool IsCharMatchCondition(CharacterSlot cSlot){
			if(m_strType.Contains("hero_id")){
				if(cSlot.CharData.HeroID == int.Parse(m_strCondition)){
					return true;
				}
			}else if(m_strType.Contains("element")){
				if(cSlot.Element.Equals(m_strCondition)){
					return true;
				}
			}else if(m_strType.Contains("rank")){
				if(cSlot.Rank.Equals(m_strCondition)){
					return true;
				}
			}else if(m_strType.Contains("gender")){
				if(cSlot.CharData.Gender.Equals(m_strCondition)){
					return true;
				}
			}else if(m_strType.Contains("attacktype")){
				if(cSlot.CharData.AtkType.Equals(m_strCondition)){
					return true;
				}
			}else if(m_strType.Contains("race")){
				if(cSlot.CharData.Race.Equals(m_strCondition)){
					return true;
				}
			}else if(m_strType.Contains("hero_name")){
				// ALL HERO matches any character, so hero_name with that target is always met.
				if(m_strCondition.Equals("ALL HERO")){
					return true;
				}
				if(cSlot.CharData.Name.Equals(m_strCondition)){
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Unlike the matching methods, these are separate ifs, so when a type contains several
		/// keywords the last matching check picks the template. Apart from the hero_name case, %d
		/// is replaced by the localized text of the condition target.
		/// </summary>
		public string TextCondition(){
			string strText = "- %d";
			if(m_strType.Contains("all")){
				strText = GameUtil.TEXT("ALL");
			}if(m_strType.Contains("hero_id")){
				strText = GameUtil.TEXT("arcane_condition_hero_id");
			}if(m_strType.Contains("element")){
				strText = GameUtil.TEXT("arcane_condition_hero_element");
			}if(m_strType.Contains("rank")){
				strText = GameUtil.TEXT("arcane_condition_hero_rank");
			}if(m_strType.Contains("gender")){
				strText = GameUtil.TEXT("arcane_condition_hero_gender");
			}if(m_strType.Contains("attacktype")){
				strText = GameUtil.TEXT("arcane_condition_hero_atktype");
			}if(m_strType.Contains("race")){
				strText = GameUtil.TEXT("arcane_condition_hero_race");
			}if(m_strType.Contains("hero_name")){
				// ALL HERO returns its fixed text with no substitution.
				if(m_strCondition.Equals("ALL HERO")){
					return strText = GameUtil.TEXT("arcane_condition_any_hero");
				}
				strText = GameUtil.TEXT("arcane_condition_hero_name");
				// hero_name fills %d with the hero title found by name rather than with a
				// localized key.
				string strName = HeroDataBase.GetHeroesTitleByName(m_strCondition);
				return strText.Replace("%d",strName);
			}
			return strText.Replace("%d",GameUtil.TEXT(m_strCondition));
		}

		/// <summary>
		/// Text used when a group of four slots renders the same condition. The template keys carry
		/// the _same suffix.
		/// </summary>
		public string TextConditionSameAll(){
			string strText = "- %d";
			if(m_strType.Contains("all")){
				strText = GameUtil.TEXT("ALL");
			}if(m_strType.Contains("hero_id")){
				strText = GameUtil.TEXT("arcane_condition_hero_id_same");
			}if(m_strType.Contains("element")){
				strText = GameUtil.TEXT("arcane_condition_hero_element_same");
			}if(m_strType.Contains("rank")){
				strText = GameUtil.TEXT("arcane_condition_hero_rank_same");
			}if(m_strType.Contains("gender")){
				strText = GameUtil.TEXT("arcane_condition_hero_gender_same");
			}if(m_strType.Contains("attacktype")){
				strText = GameUtil.TEXT("arcane_condition_hero_atktype_same");
			}if(m_strType.Contains("race")){
				strText = GameUtil.TEXT("arcane_condition_hero_race_same");
			}if(m_strType.Contains("hero_name")){
				if(m_strCondition.Equals("ALL HERO")){
					return strText = GameUtil.TEXT("arcane_condition_any_hero");
				}
				strText = GameUtil.TEXT("arcane_condition_hero_name_same");
				string strName = HeroDataBase.GetHeroesTitleByName(m_strCondition);
				return strText.Replace("%d",strName);
			}
			return strText.Replace("%d",GameUtil.TEXT(m_strCondition));
		}

		/// <summary>
		/// Text for a group of nNum identical slots: %n becomes the count and %d the target. For
		/// example, nNum 2 turns %n into 2.
		/// </summary>
		public string TextConditionSameNum(int nNum){
			string strText = "- %d";
			if(m_strType.Contains("all")){
				strText = GameUtil.TEXT("ALL");
			}if(m_strType.Contains("hero_id")){
				strText = GameUtil.TEXT("arcane_condition_hero_id_num");
			}if(m_strType.Contains("element")){
				strText = GameUtil.TEXT("arcane_condition_hero_element_num");
			}if(m_strType.Contains("rank")){
				strText = GameUtil.TEXT("arcane_condition_hero_rank_num");
			}if(m_strType.Contains("gender")){
				strText = GameUtil.TEXT("arcane_condition_hero_gender_num");
			}if(m_strType.Contains("attacktype")){
				strText = GameUtil.TEXT("arcane_condition_hero_atktype_num");
			}if(m_strType.Contains("race")){
				strText = GameUtil.TEXT("arcane_condition_hero_race_num");
			}if(m_strType.Contains("hero_name")){
				if(m_strCondition.Equals("ALL HERO")){
					return strText = GameUtil.TEXT("arcane_condition_any_hero");
				}
				strText = GameUtil.TEXT("arcane_condition_hero_name_num");
				strText = strText.Replace("%n",""+nNum);
				string strName = HeroDataBase.GetHeroesTitleByName(m_strCondition);
				return strText.Replace("%d",strName);
			}
			strText = strText.Replace("%n",""+nNum);
			return strText.Replace("%d",GameUtil.TEXT(m_strCondition));
		}
	}

	/// <summary>
	/// Buff entry: a type keyword and target that select which characters receive the listed skill
	/// effects.
	/// </summary>
	private class BuffEffectTarget{
		string m_strType;
		string m_strTarget;
		SkillEffect[] m_skillEffect;

		public BuffEffectTarget(JsonData js){
			m_strType = js["type"].ToString();
			m_strTarget = js["target"].ToString();

			JsonData jdSkillEffects = js["skilleffects"];	
			// Each skilleffects entry is resolved through HeroDataBase.SkillEffectUse before it is
			// wrapped in a SkillEffect.
			m_skillEffect = new SkillEffect[js["skilleffects"].Count];
			for (int i=0; i<m_skillEffect.Length; i++) {
				m_skillEffect[i] = new SkillEffect(HeroDataBase.SkillEffectUse(jdSkillEffects[i].ToString()));
			}
		}

		public string TYPE{
			get{ return m_strType; }
		}

		public string TARGET{
			get{ return m_strTarget; }
		}

		public SkillEffect[] SKILLEFFECT{
			get{ return m_skillEffect; }
		}

		/// <summary>
		/// The bytes are the ASCII of the type followed by the target. The skill effects are not
		/// included.
		/// </summary>
		public List<byte> Muskcehc(){
			List<byte> listByte = new List<byte>();
			
			string strTest =  m_strType + m_strTarget;

			var encoder = System.Text.Encoding.ASCII;
			byte[] arbyte = encoder.GetBytes(strTest);
			listByte.AddRange(arbyte);
			
			return listByte;
		}

		/// <summary>
		/// The all keyword is tested first and matches every character. Otherwise the first keyword
		/// found decides, and hero_id needs an integer target.
		/// </summary>
		public bool IsCharMatchEffectCondition(CharacterSlot cSlot){

			if(m_strType.Contains("all")){
				return true;
			}else if(m_strType.Contains("hero_id")){
				if(cSlot.CharData.HeroID == int.Parse(m_strTarget)){
					return true;
				}
			}else if(m_strType.Contains("element")){
				if(cSlot.Element.Equals(m_strTarget)){
					return true;
				}
			}else if(m_strType.Contains("rank")){
				if(cSlot.Rank.Equals(m_strTarget)){
					return true;
				}
			}else if(m_strType.Contains("gender")){
				if(cSlot.CharData.Gender.Equals(m_strTarget)){
					return true;
				}
			}else if(m_strType.Contains("attacktype")){
				if(cSlot.CharData.AtkType.Equals(m_strTarget)){
					return true;
				}
			}else if(m_strType.Contains("race")){
				if(cSlot.CharData.Race.Equals(m_strTarget)){
					return true;
				}
			}else if(m_strType.Contains("hero_name")){
				if(cSlot.CharData.Name.Equals(m_strTarget)){
					return true;
				}
			}
			return false;
		}
	}


	/// <summary>
	/// CalIncreaseRate overwrites all of these in the constructor except BurstMultiply, which keeps
	/// 1 unless a burst_x value above zero is found.
	/// </summary>
	ObscuredFloat m_fIncreaseDMGRate = 1.0f;
	ObscuredFloat m_fIncreaseDEFRate = 1.0f;
	ObscuredFloat m_fIncreaseACCRate = 1.0f;
	ObscuredFloat m_fIncreaseEVDRate = 1.0f;
	ObscuredFloat m_fIncreaseSPRRate = 1.0f;
	ObscuredFloat m_fElementAttackRate = 1.0f;
	ObscuredFloat m_fElementResistRate = 1.0f;
	ObscuredFloat m_fIncreaseSPDRate = 1.0f;
	ObscuredFloat m_fBurstMax = 300f;
	ObscuredFloat m_fBurstStart = 300f;
	ObscuredFloat m_fBurstMultiply = 1f;
	/// <summary>
	/// These three totals are summed over the sp slots at the end of the constructor.
	/// </summary>
	ObscuredInt m_iALLDef_Percent = 0;
	ObscuredInt m_iReduceHp = 0;
	ObscuredInt m_iItemUseAdditionX = 0;

	/// <summary>
	/// The condition array is always created, possibly empty. The buff array stays null when
	/// buffeffect_target is empty.
	/// </summary>
	ConditionSlot[] m_conditionSlot;
	BuffEffectTarget[] m_buffEffectTarget;

	/// <summary>
	/// Only ctype is checked for presence before it is read. The derived values at the end depend
	/// on the sp_v strings read earlier in this constructor.
	/// </summary>
	public ArcaneCardData (JsonData jsDat)
	{
		m_strID = jsDat["arcanecard_id"].ToString();
		m_strName = jsDat["name"].ToString();
		m_strConditionType = string.Empty;
		if(GameUtil.JsonDataContainsKey (jsDat, "ctype")){
			m_strConditionType = jsDat["ctype"].ToString();
		}

		m_strTitle = new string[jsDat["title"].Count];
		for (int i = 0; i < m_strTitle.Length; i++) {
			m_strTitle[i] = jsDat["title"][i].ToString();
		}
		m_strDesc = new string[OptionSetting.numLang()];
		m_strDesc[0] = jsDat["desc_en"].ToString();
		m_strDesc[1] = jsDat["desc_th"].ToString();
		m_prefab = jsDat["prefab"].ToString();
		m_strRank = jsDat["rank"].ToString();
		m_spValue1 = jsDat["sp_v1"].ToString();
		m_spValue2 = jsDat["sp_v2"].ToString();
		m_spValue3 = jsDat["sp_v3"].ToString();
		m_spValue4 = jsDat["sp_v4"].ToString();
		m_strTarget = jsDat["target"].ToString();
		m_strEffectType = jsDat["effect_type"].ToString();

		JsonData jdCondition = jsDat["condition"];
		m_conditionSlot = new ConditionSlot[jdCondition.Count];
		for (int i=0; i<m_conditionSlot.Length; i++) {
			m_conditionSlot[i] = new ConditionSlot(jdCondition[i]);
		}

		JsonData jdBuffeffectTarget = jsDat["buffeffect_target"];
		// An empty array leaves m_buffEffectTarget null, and both Muskcehc and AddBuffToHero test
		// for that.
		if(jdBuffeffectTarget.Count > 0){
			m_buffEffectTarget = new BuffEffectTarget[jdBuffeffectTarget.Count];
			for (int i=0; i<jdBuffeffectTarget.Count; i++) {
				m_buffEffectTarget[i] = new BuffEffectTarget(jdBuffeffectTarget[i]);
			}
		}

		m_Unlock = new Unlock(jsDat["unlock"]);

		CalIncreaseRate();
		FirstStrike = IsSp("first_strike");
		SkillUp1 = IsSp("skill_lv_up_1");
		// Each pass checks only sp slot i, so the same prefix in several slots adds up. For
		// example, all_def_10 in sp_v1 and all_def_5 in sp_v3 give 15.
		for (int i = 1; i < 5; i++) {
			m_iALLDef_Percent += GetNumFromStringPattern("all_def_", i);
			m_iReduceHp += GetNumFromStringPattern("damage_all_", i);
			m_iItemUseAdditionX += GetNumFromStringPattern("item_use_x", i);
		}
	}

	/// <summary>
	/// The stored plain string is converted implicitly to ObscuredString on return.
	/// </summary>
	public ObscuredString Arcane_ID {
		get{ return m_strID; }
	}
	
	public string Name{
		get{ return m_strName; }
	}

	/// <summary>
	/// Indexes by the current language number, so a language index beyond the title array throws.
	/// </summary>
	public string Title{
		get{ return m_strTitle[OptionSetting.GetCurLanguage()]; }
	}
	
	public string Desc{
		get{ return m_strDesc[OptionSetting.GetCurLanguage()]; }
	}

	public string Target{
		get{ return m_strTarget; }
	}

	public ObscuredFloat DMGRate{
		get{ return m_fIncreaseDMGRate; }
	}

	public ObscuredFloat DEFRate{
		get{ return m_fIncreaseDEFRate; }
	}

	public ObscuredFloat ACCRate{
		get{ return m_fIncreaseACCRate; }
	}

	public ObscuredFloat EVDRate{
		get{ return m_fIncreaseEVDRate; }
	}

	public ObscuredFloat SPDRate{
		get{ return m_fIncreaseSPDRate; }
	}

	public ObscuredFloat SPRRate{
		get{ return m_fIncreaseSPRRate; }
	}

	public ObscuredFloat ELMATKRate{
		get{ return m_fElementAttackRate; }
	}

	public ObscuredFloat ELMResistRate{
		get{ return m_fElementResistRate; }
	}

	public ObscuredFloat BurstStart{
		get{ return m_fBurstStart; }
	}

	public ObscuredFloat BurstMax{
		get{ return m_fBurstMax; }
	}

	public ObscuredFloat BurstMultiply{
		get{ return m_fBurstMultiply; }
	}

	/// <summary>
	/// Set in the constructor from an exact sp keyword match. The public setter lets other code
	/// change the value after parsing.
	/// </summary>
	public ObscuredBool FirstStrike{
		get; set;
	}

	public ObscuredBool SkillUp1{
		get; set;
	}

	public ObscuredInt ALLDef_Percent{
		get{ return m_iALLDef_Percent; }
	}

	public ObscuredInt ReduceHp{
		get{ return m_iReduceHp; }
	}
	
	public ObscuredInt ItemUseAdditionX{
		get{ return m_iItemUseAdditionX; }
	}

	/// <summary>
	/// Appends, in fixed order, the eleven float rates and burst values, the three integer totals,
	/// the two flags, the Unlock bytes, each condition slot's bytes, each buff target's bytes when
	/// present, and finally the ASCII of the card ID joined with the effect type. Reordering or
	/// adding a field changes the bytes produced.
	/// </summary>
	public List<byte> Muskcehc(){
		List<byte> listByte = new List<byte>();
		string strTest = string.Empty;

		GameUtil.AddByte(listByte,(float)m_fIncreaseDMGRate);
		GameUtil.AddByte(listByte,(float)m_fIncreaseDEFRate);
		GameUtil.AddByte(listByte,(float)m_fIncreaseACCRate);
		GameUtil.AddByte(listByte,(float)m_fIncreaseEVDRate);
		GameUtil.AddByte(listByte,(float)m_fIncreaseSPRRate);
		GameUtil.AddByte(listByte,(float)m_fElementAttackRate);
		GameUtil.AddByte(listByte,(float)m_fElementResistRate);
		GameUtil.AddByte(listByte,(float)m_fIncreaseSPDRate);
		GameUtil.AddByte(listByte,(float)m_fBurstMax);
		GameUtil.AddByte(listByte,(float)m_fBurstStart);
		GameUtil.AddByte(listByte,(float)m_fBurstMultiply);
		GameUtil.AddByte(listByte,(int)m_iALLDef_Percent);
		GameUtil.AddByte(listByte,(int)m_iReduceHp);
		GameUtil.AddByte(listByte,(int)m_iItemUseAdditionX);
		GameUtil.AddByte(listByte,(bool)FirstStrike);
		GameUtil.AddByte(listByte,(bool)SkillUp1);

		listByte.AddRange(m_Unlock.Muskcehc());

		for (int i = 0; i < m_conditionSlot.Length; i++) {
			listByte.AddRange(m_conditionSlot[i].Muskcehc());
		}

		if(m_buffEffectTarget != null){
			for (int i = 0; i < m_buffEffectTarget.Length; i++) {
				listByte.AddRange(m_buffEffectTarget[i].Muskcehc());
			}
		}

		strTest = Arcane_ID + m_strEffectType;

		var encoder = System.Text.Encoding.ASCII;
		byte[] arbyte = encoder.GetBytes(strTest);
		listByte.AddRange(arbyte);

		return listByte;
	}

	/// <summary>
	/// Exact, case-sensitive equality against each of the four sp strings. A keyword that carries a
	/// number suffix does not match.
	/// </summary>
	public bool IsSp(string strSp){
		return m_spValue1.Equals(strSp) || m_spValue2.Equals(strSp) || m_spValue3.Equals(strSp) || m_spValue4.Equals(strSp);
	}

	/// <summary>
	/// Stat rates start at 1 and element rates at 0. Each sp slot adds its percentage divided by
	/// 100, so increase_atk_15 in one slot and increase_atk_10 in another give DMGRate 1.25. DEF
	/// goes the other way: increase_def_20 lowers DEFRate to 0.8.
	/// </summary>
	public void CalIncreaseRate(){
		m_fIncreaseDMGRate = 1.0f;
		m_fIncreaseDEFRate = 1.0f;
		m_fIncreaseACCRate = 1.0f;
		m_fIncreaseEVDRate = 1.0f;
		m_fIncreaseSPRRate = 1.0f;
		m_fIncreaseSPDRate = 1.0f;
		m_fElementAttackRate = 0.0f;
		m_fElementResistRate = 0.0f;
		for (int i = 1; i < 5; i++) {
			m_fIncreaseDMGRate += (float)GetNumFromStringPattern("increase_atk_", i)/100f;
			m_fIncreaseDEFRate -= (float)GetNumFromStringPattern("increase_def_", i)/100f;
			m_fIncreaseACCRate += (float)GetNumFromStringPattern("increase_acc_", i)/100f;
			m_fIncreaseEVDRate += (float)GetNumFromStringPattern("increase_evd_", i)/100f;
			m_fIncreaseSPRRate += (float)GetNumFromStringPattern("increase_spr_", i)/100f;
			m_fIncreaseSPDRate += (float)GetNumFromStringPattern("increase_spd_", i)/100f;
			m_fElementAttackRate += (float)GetNumFromStringPattern("element_attack_", i)/100f;
			m_fElementResistRate += (float)GetNumFromStringPattern("element_resist_", i)/100f;
		}
		// non_element_effect replaces any element percentages with a large negative value.
		if(IsSp("non_element_effect")){
			m_fElementResistRate = -10000f;
			m_fElementAttackRate = -10000f;
		}
		// Keeps DEFRate from going negative. For example, increase_def_120 would give -0.2, which
		// becomes 0.
		if(m_fIncreaseDEFRate < 0f){
			m_fIncreaseDEFRate = 0f;
		}
		// Without chcekSp, the first sp slot containing the prefix is used. If no slot contains
		// it, the value becomes 0, replacing the 300 initializer.
		m_fBurstMax = (float)GetNumFromStringPattern("burst_max_");
		m_fBurstStart = (float)GetNumFromStringPattern("burst_start_");
		// A burst_x of 0, or none at all, leaves the current multiplier unchanged.
		int num = GetNumFromStringPattern("burst_x");
		if(num > 0){
			m_fBurstMultiply = (float)num;
		}
	}

	/// <summary>
	/// chcekSp 0 scans slots 1 to 4 and returns the first match, while 1 to 4 checks only that
	/// slot. The number is what remains after the prefix is removed, so increase_atk_15 with prefix
	/// increase_atk_ gives 15. int.Parse throws if the remainder is not an integer, and no match
	/// returns 0.
	/// </summary>
	int GetNumFromStringPattern(string strPattern, int chcekSp = 0){
		if(chcekSp == 0 || chcekSp == 1){
			if(m_spValue1.Contains(strPattern)){
				return int.Parse(m_spValue1.Replace(strPattern,string.Empty));
			}
		}
		if(chcekSp == 0 || chcekSp == 2){
			if(m_spValue2.Contains(strPattern)){
				return int.Parse(m_spValue2.Replace(strPattern,string.Empty));
			}
		}
		if(chcekSp == 0 || chcekSp == 3){
			if(m_spValue3.Contains(strPattern)){
				return int.Parse(m_spValue3.Replace(strPattern,string.Empty));
			}
		}
		if(chcekSp == 0 || chcekSp == 4){
			if(m_spValue4.Contains(strPattern)){
				return int.Parse(m_spValue4.Replace(strPattern,string.Empty));
			}
		}
		return 0;
	}

	/// <summary>
	/// The ctype code is appended to condition_type to form the text key.
	/// </summary>
	public string GetConditionTypeText(){
		return GameUtil.TEXT("condition_type"+m_strConditionType);
	}

	/// <summary>
	/// First builds one line per slot while counting identical texts. When there are at most four
	/// distinct texts, the result is rebuilt with one grouped line per text, taken from the first
	/// slot that produced it. A count of 4 uses TextConditionSameAll, and any other count uses
	/// TextConditionSameNum. For example, slots rendering A, A, B give A with count 2 and B with
	/// count 1. More than four distinct texts keep the per-slot list.
	/// </summary>
	public string GetConditionText(){
		string strText = string.Empty;
		Dictionary<string,int> dictConDisplay = new Dictionary<string, int>();
		for (int i = 0; i < m_conditionSlot.Length; i++) {
			string strTextCondition = m_conditionSlot[i].TextCondition();
			if(!dictConDisplay.ContainsKey(strTextCondition)){
				dictConDisplay.Add(strTextCondition,1);
			}else{
				dictConDisplay[strTextCondition] += 1;
			}
			strText += strTextCondition +"\n";
		}
		if(dictConDisplay.Count <= 4){
			strText = string.Empty;
			// Enumerates through the non-generic IDictionary, so keys and counts come back as
			// objects and are cast.
			foreach (DictionaryEntry item in (IDictionary)dictConDisplay) {
				string strKey = (string)item.Key;
				for (int i = 0; i < m_conditionSlot.Length; i++) {
					if(m_conditionSlot[i].TextCondition().Equals(strKey)){
						if((int)item.Value == 4){
							// The all-same text gets no trailing newline, unlike the counted
							// lines.
							strText += m_conditionSlot[i].TextConditionSameAll();
						}else{
							strText += m_conditionSlot[i].TextConditionSameNum((int)item.Value) +"\n";
						}
						break;
					}
				}
			}
		}
		return strText;
	}

	/// <summary>
	/// ctype 0 requires every condition slot to be filled, and 1 to 3 require at least that many.
	/// Any other code, including an empty one, returns false.
	/// </summary>
	public bool IsTeamCanUse(TeamSlot tSlot){
		if(m_strConditionType.Equals("0")){
			return IsTeamCanUseAllcondition(TeamSlotToListChar(tSlot));
		}else if(m_strConditionType.Equals("1")){
			return IsTeamCanUseAtLeastCondition(TeamSlotToListChar(tSlot),1);
		}else if(m_strConditionType.Equals("2")){
			return IsTeamCanUseAtLeastCondition(TeamSlotToListChar(tSlot),2);
		}else if(m_strConditionType.Equals("3")){
			return IsTeamCanUseAtLeastCondition(TeamSlotToListChar(tSlot),3);
		}
		return false;
	}

	/// <summary>
	/// Checks team positions 0 to 3 and drops the empty ones.
	/// </summary>
	public List<CharacterSlot> TeamSlotToListChar(TeamSlot tSlot){
		List<CharacterSlot> listCharSlotUse = new List<CharacterSlot>();
		for (int i = 0; i < 4; i++) {
			if(tSlot.Character(i) != null){
				listCharSlotUse.Add(tSlot.Character(i));
			}
		}
		return listCharSlotUse;
	}

	/// <summary>
	/// Assigns characters greedily. For each slot in array order, the first remaining character
	/// that matches is removed from the list, so one character fills at most one slot and the list
	/// passed in is changed. There is no reassignment afterwards. With no condition slots, the
	/// result is true.
	/// </summary>
	public bool IsTeamCanUseAllcondition(List<CharacterSlot> listCharCheck){
		bool [] arAssignCondition = new bool [m_conditionSlot.Length];
		for (int i=0; i<m_conditionSlot.Length; i++) {
			arAssignCondition[i] = false;
			for (int j = 0; j < listCharCheck.Count; j++) {
				if(m_conditionSlot[i].IsCharMatchCondition(listCharCheck[j])){
					listCharCheck.RemoveAt(j);
					arAssignCondition[i] = true;
					break;
				}
			}
		}
		for (int i=0; i<arAssignCondition.Length; i++) {
			if(!arAssignCondition[i]){
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Uses the same greedy removal as IsTeamCanUseAllcondition but counts the filled slots. With
	/// three slots of which two find a character, minRequest 2 passes and 3 fails. With no slots
	/// the count is 0, which fails any positive minimum.
	/// </summary>
	public bool IsTeamCanUseAtLeastCondition(List<CharacterSlot> listCharCheck, int minRequest){
		bool [] arAssignCondition = new bool [m_conditionSlot.Length];
		for (int i=0; i<m_conditionSlot.Length; i++) {
			arAssignCondition[i] = false;
			for (int j = 0; j < listCharCheck.Count; j++) {
				if(m_conditionSlot[i].IsCharMatchCondition(listCharCheck[j])){
					listCharCheck.RemoveAt(j);
					arAssignCondition[i] = true;
					break;
				}
			}
		}
		int numSatisfied = 0;
		for (int i=0; i<arAssignCondition.Length; i++) {
			if(arAssignCondition[i]){
				numSatisfied ++;
			}
		}
		return numSatisfied >= minRequest;
	}

	/// <summary>
	/// Merges hero IDs from all slots, skipping duplicates and any ID not in
	/// PlayerData.s_LibHeroEnable. The order follows slot order, then each slot's own list.
	/// </summary>
	public int[] GetHeroIDFromCondition(){
		List<int> listHeroIDReturn = new List<int>();
		for (int i=0; i<m_conditionSlot.Length; i++) {
			List<int> listHeroIDCondition = m_conditionSlot[i].GetHeroIDFromCondition();
			foreach (int item in listHeroIDCondition) {
				if(!listHeroIDReturn.Contains(item)){
					if(PlayerData.s_LibHeroEnable.Contains(item)){
						listHeroIDReturn.Add(item);
					}
				}
			}
		}
		return listHeroIDReturn.ToArray();
	}

	/// <summary>
	/// Drops entries whose CharID is the text 0, treating them as empty places.
	/// </summary>
	public List<CharacterSlot> arrCharToListChar(CharacterSlot[] arrCharCheck){
		List<CharacterSlot> listReturn = new List<CharacterSlot>();
		for (int i = 0; i < arrCharCheck.Length; i++) {
			if(!arrCharCheck[i].CharID.Equals("0")){
				listReturn.Add(arrCharCheck[i]);
			}
		}
		return listReturn;
	}

	/// <summary>
	/// Same ctype rules as IsTeamCanUse, applied to a rival line-up given as an array.
	/// </summary>
	public bool IsRivalCanUse(CharacterSlot[] arrCharCheck){
		if(m_strConditionType.Equals("0")){
			return IsTeamCanUseAllcondition(arrCharToListChar(arrCharCheck));
		}else if(m_strConditionType.Equals("1")){
			return IsTeamCanUseAtLeastCondition(arrCharToListChar(arrCharCheck),1);
		}else if(m_strConditionType.Equals("2")){
			return IsTeamCanUseAtLeastCondition(arrCharToListChar(arrCharCheck),2);
		}else if(m_strConditionType.Equals("3")){
			return IsTeamCanUseAtLeastCondition(arrCharToListChar(arrCharCheck),3);
		}
		return false;
	}

	public bool IsPlayerUnlocked(){
		return GamePlay.data.Player.IsArcaneUnlocked(this);
	}

	/// <summary>
	/// The diamond cost returned as text.
	/// </summary>
	public string DiamondsUnlock(){
		return "" + m_Unlock.m_nDimond;
	}

	/// <summary>
	/// nId indexes the unlock item arrays, so an index outside them throws.
	/// </summary>
	public GameItemData ItemUnlock(int nId){
		return HeroDataBase.Item(m_Unlock.m_arItemUnlockId[nId]);
	}

	public int ItemUnlockNumUse(int nId){
		return m_Unlock.m_arItemUnlockNum[nId];
	}

	public bool IsCanUnlockWithMat(){
		return m_Unlock.IsCanUnlock();
	}

	/// <summary>
	/// Loads the prefab name as a Sprite from the arcane asset group through ABLoader. Returns null
	/// when ABLoader reports that asset group missing.
	/// </summary>
	public Sprite SpriteUse(){
		if(ABLoader.IsHaveAsset ("arcane"))
		{
			return (Sprite)ABLoader.Load("arcane", m_prefab, typeof(Sprite));
		}
		return null;
	}

	/// <summary>
	/// For each buff target whose condition matches the character's slot, applies every one of its
	/// skill effects at the character's current level. Effects with a turn count of 999 or more are
	/// passed with bIsSP true.
	/// </summary>
	public void AddBuffToHero(GameCharacter gChar){
		if(m_buffEffectTarget != null){
			for (int i = 0; i < m_buffEffectTarget.Length; i++) {
				bool bCanAddBuff = m_buffEffectTarget[i].IsCharMatchEffectCondition(gChar.m_CharacterSlotUse);
				if(bCanAddBuff){
					SkillEffect[] seFFect = m_buffEffectTarget[i].SKILLEFFECT;
					for (int j = 0; j < seFFect.Length; j++) {
						bool bIsSP = ((int)seFFect[j].TURNEFFECT >= 999);
						gChar.chStat.AddBuffDebuffStat(seFFect[j], gChar.CurrentLevel , false , false , 1 , bIsSP, false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Reads the first guard_all_ number from any sp slot and, when it is above zero, calls Guard
	/// with that value.
	/// </summary>
	public void UseStartBattleArcane(GameCharacter gChar){
		int iGuardTurn = GetNumFromStringPattern("guard_all_");
		Debug.Log("iGuardTurn = "+ iGuardTurn);
		if(iGuardTurn > 0){
			gChar.Guard(iGuardTurn);
		}
	}
}
