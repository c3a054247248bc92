using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The summon result: the last summon's heroes, which the reply put under "summon_result" in the
/// save, one "hero_N" button each with the hero's name and star. A tap on a hero, and the first
/// hero when shown, hands it to m_acOnChangeCharSelect so the stage shows its model.
/// </summary>
public class SummonResultUI : MonoBehaviour
{
	public Action<CharacterSlot> m_acOnChangeCharSelect;
	public SummonStage m_summonStage;
	List<CharacterSlot> m_listChar = new List<CharacterSlot>();

	public void Show(int nNum)
	{
		gameObject.SetActive(true);
		m_listChar.Clear();
		JsonData jsResult = GamePlay.data.SaveData["summon_result"];
		for (int i = 0; i < nNum && i < jsResult.Count; i++)
		{
			CharacterSlot cSlot = new CharacterSlot();
			cSlot.SetJSON(jsResult[i]);
			m_listChar.Add(cSlot);
			Transform tHero = transform.Find("hero_" + (i + 1));
			tHero.Find("text_name").GetComponent<TypogenicText>().Text = cSlot.CharData.Title;
			tHero.Find("star").GetComponent<StarShow>().ShowStar(cSlot.CharData.Stars);
			tHero.GetComponent<HudInput>().SetMouseUpCallback(OnHeroClick);
		}
		if (m_listChar.Count > 0 && m_acOnChangeCharSelect != null)
			m_acOnChangeCharSelect(m_listChar[0]);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	void OnHeroClick(GameObject go)
	{
		int nIndex = int.Parse(go.name.Substring("hero_".Length)) - 1;
		if (m_acOnChangeCharSelect != null)
			m_acOnChangeCharSelect(m_listChar[nIndex]);
	}
}
