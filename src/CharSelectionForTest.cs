/*
 * Lets a tester pick a character from a paged grid of 25 buttons and reports the chosen HeroID
 * through m_acOnClose. Open binds the buttons, builds the filtered list with FilterHero and draws
 * a page with UpdateHeroPage. OnNPButton changes pages and OnHeroButton maps a clicked slot back
 * into the list. These share m_arHeroesData and m_nPage, so Open must run before any button
 * handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharSelectionForTest : MonoBehaviour
{
    private Button[] m_btHero;
    private List<GameCharacterData> m_arHeroesData;
    /// <summary>
    /// Starts at -1 so the first Open call with mode 0 or above always builds the list.
    /// </summary>
    private int m_nMode = -1;
    private int m_nPage = 0;
    private int m_nMaxPage = 0;
    public System.Action<int> m_acOnClose;
    // Start is called before the first frame update
    void Start()
    {
        if (!ABLoader.IsReady())
            return;

    }

    public void Open(int nMode)
    {
        this.gameObject.SetActive(true);
        // Buttons are looked up and rebound on every Open, before the same-mode check, so each
        // listener is replaced rather than stacked.
        m_btHero = new Button[25];
        for(int i=0;i<m_btHero.Length;i++)
        {
            int nId = i;
            m_btHero[i] = transform.Find("hero_group/bt_"+i).GetComponent<Button>();
            m_btHero[i].onClick.RemoveAllListeners();
            m_btHero[i].onClick.AddListener(()=> { OnHeroButton(nId); });
        }
        // Reopening in the same mode keeps the existing list and page without redrawing them.
        if (nMode == m_nMode)
            return;
        m_nPage = 0;
        m_nMode = nMode;
        if (m_nMode == 0)
            FilterHero("he");
        else
            FilterHero("mo");
        UpdateHeroPage();
    }

    private void UpdateHeroPage()
    {
        for (int k = 0; k < m_btHero.Length; k++)
        {
            // Maps a slot to a list index: on page 1, slot 3 shows entry 28.
            int nId = k + m_nPage * 25;
            if(nId < m_arHeroesData.Count)
            {
                m_btHero[k].gameObject.SetActive(true);
                m_btHero[k].GetComponent<Image>().sprite = m_arHeroesData[nId].GetCharIcon();
                m_btHero[k].GetComponentInChildren<Text>().text = m_arHeroesData[nId].HeroID + "\n" + m_arHeroesData[nId].Prefab;
            } else
            {
                m_btHero[k].gameObject.SetActive(false);
                m_btHero[k].GetComponentInChildren<Text>().text = string.Empty;
            }
        }
    }

    private void FilterHero(string strPrefix)
    {
        m_arHeroesData = new List<GameCharacterData>();
        int nNumHero = HeroDataBase.NumCharacter();
        for (int cou = 0; cou < nNumHero; cou++)
        {
            GameCharacterData cd = HeroDataBase.CharData(cou);
            // Contains matches the text anywhere in the prefab name, not only at its start.
            if (!cd.Prefab.Contains(strPrefix))
                continue;
            if(strPrefix=="he")
            {
                
                if( PlayerData.s_LibHeroEnable.Contains(cd.HeroID))
                    m_arHeroesData.Add(cd);
            } else
                m_arHeroesData.Add(cd);
        }
        // Rounds up so a partial page counts: 26 entries give 2 pages, an empty list gives 0.
        m_nMaxPage = Mathf.CeilToInt((float)m_arHeroesData.Count / 25);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnHeroButton(int nId)
    {
        if (m_acOnClose != null)
            m_acOnClose(m_arHeroesData[nId + 25 * m_nPage].HeroID);
        this.gameObject.SetActive(false);
    }

    public void OnNPButton(int nId)
    {
        // A positive id moves forward, a negative one moves back, and zero closes the panel.
        if (nId > 0)
        {
            m_nPage++;
            if (m_nPage >= m_nMaxPage)
                m_nPage = Mathf.Max(m_nMaxPage - 1, 0);
            UpdateHeroPage();
        }
        else if (nId < 0)
        {
            m_nPage--;
            if (m_nPage < 0)
                m_nPage = 0;
            UpdateHeroPage();
        } else
            this.gameObject.SetActive(false);
    }
}
