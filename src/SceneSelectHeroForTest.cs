/*
 * Lets a tester fill five hero slots and five enemy slots and set a map and levels before loading
 * SceneBattleS. The picks are kept in static members of SceneBattleS, so they outlive this scene
 * and are read back each time it starts. Every slot button opens the shared CharSelectionForTest
 * panel, with its close callback aimed at the hero or enemy handler, which stores the chosen id
 * and redraws that slot. OnButtonGo parses the fields and turns the one-based levels shown into
 * zero-based stored values.
 */
using System.Xml.XPath;
using UnityEngine;
using UnityEngine.UI;
using LitJson;


public class SceneSelectHeroForTest : SceneManage
{
	CharSelectionForTest m_charSelect;
	Button[] m_btHero;
	Button[] m_btEnemy;
	/// <summary>
	/// Character data for each slot, looked up from the slot's key; null when the lookup finds no
	/// character.
	/// </summary>
	GameCharacterData[] m_gcHeroData = new GameCharacterData[5];
	GameCharacterData[] m_gcEnemyData = new GameCharacterData[5];
	
	int m_nHeroSelect;
	int m_nEnemySelect;
	
	InputField ipMap;
	InputField ipHLV;
	InputField ipELV;
	
	public override void Start () 
	{
		base.Start();
		
		if(!ABLoader.IsReady())
			return;
		
		
		m_charSelect = GetComponentInChildren<CharSelectionForTest>(true);
		m_charSelect.gameObject.SetActive(false);
		
		m_btHero = new Button[5];
		m_btEnemy = new Button[5];
		ipMap = transform.Find("Canvas/InputField").GetComponentInChildren<InputField>();
		ipHLV = transform.Find("Canvas/InputFieldHLV").GetComponentInChildren<InputField>();
		ipELV = transform.Find("Canvas/InputFieldELV").GetComponentInChildren<InputField>();
		
		
		for(int i=0; i<m_btHero.Length; ++i)
		{
			// A copy of i, so that each lambda captures its own slot index and not the final loop
			// value.
			int nId = i;
			m_btHero[i] = transform.Find("Canvas/hero_group/Button_h"+(i+1)).GetComponent<Button>();
			m_btEnemy[i] = transform.Find("Canvas/enemy_group/Button_h"+(i+1)).GetComponent<Button>();
			
			m_btHero[i].onClick.AddListener(()=>{
				OnHeroButton(nId);
			});
			m_btEnemy[i].onClick.AddListener(()=>{
				OnEnemyButton(nId);
			});
			
			// Builds each slot from the selections already stored.
			UpdateHeroButton(i, "he");
			UpdateHeroButton(i, "mo");
			
			Button btClose = transform.Find("Canvas/hero_close/Button_h"+(i+1)).GetComponent<Button>();
			btClose.onClick.AddListener(()=>{
				// The slot's close button sets its id to 0 and redraws it.
				SceneBattleS.m_heroSelected[nId] = 0;
				UpdateHeroButton(nId, "he");
			});
			
			Button btCloseEnemy = transform.Find("Canvas/enemy_close/Button_h"+(i+1)).GetComponent<Button>();
			btCloseEnemy.onClick.AddListener(()=>{
				SceneBattleS.m_EnemySelected[nId] = 0;
				UpdateHeroButton(nId, "mo");
			});
		}
		// Levels are shown as the stored value plus one; for example, s_nHeroLV 0 shows "1".
		ipHLV.text = string.Empty+(SceneBattleS.s_nHeroLV+1);
		ipELV.text = string.Empty+(SceneBattleS.s_nEnemyLV+1);
	}
	
	/// <summary>
	/// Builds the lookup key from the prefix and the stored id, so "he" with id 12 gives "he12".
	/// "he" uses the hero arrays and any other prefix uses the enemy arrays. A found character sets
	/// the icon and "HeroID newline Prefab"; otherwise both are cleared.
	/// </summary>
	void UpdateHeroButton(int btId, string prefix)
    {
        string str = string.Empty;
        if (prefix == "he")
        {
            str = prefix + SceneBattleS.m_heroSelected[btId];
            m_gcHeroData[btId] = HeroDataBase.CharData(str);
            if (m_gcHeroData[btId] != null)
            {
               	m_btHero[btId].GetComponent<Image>().sprite = m_gcHeroData[btId].GetCharIcon();
				m_btHero[btId].GetComponentInChildren<Text>().text = m_gcHeroData[btId].HeroID + "\n"
																	+ m_gcHeroData[btId].Prefab;
            }
            else
            {
                m_btHero[btId].GetComponent<Image>().sprite = null;
				m_btHero[btId].GetComponentInChildren<Text>().text = string.Empty;
            }
        }
        else
        {
            str = prefix + SceneBattleS.m_EnemySelected[btId];
            m_gcEnemyData[btId] = HeroDataBase.CharData(str);
            if (m_gcEnemyData[btId] != null)
            {
               	m_btEnemy[btId].GetComponent<Image>().sprite = m_gcEnemyData[btId].GetCharIcon();
				m_btEnemy[btId].GetComponentInChildren<Text>().text = m_gcEnemyData[btId].HeroID + "\n"
																	+ m_gcEnemyData[btId].Prefab;
            }
            else
            {
                m_btEnemy[btId].GetComponent<Image>().sprite = null;
				m_btEnemy[btId].GetComponentInChildren<Text>().text = string.Empty;
            }
        }
    }
	
	public void OnHeroButton(int n)
	{
		m_nHeroSelect = n;
		
		// Hero and enemy picks share one panel. The callback set just before Open decides which
		// array receives the chosen id; heroes open it with 0 and enemies with 1.
		m_charSelect.m_acOnClose = OnChangeCharacter;
		m_charSelect.Open(0);
	}
	
	public void OnEnemyButton(int n)
	{
		m_nEnemySelect = n;
		
		m_charSelect.m_acOnClose = OnChangeEnemy;
		m_charSelect.Open(1);
	}
	
	public void OnSelectCharButton(int n)
	{
		m_charSelect.gameObject.SetActive(false);
	}
	
	protected override void Update()
	{
		base.Update();
		
		if(!ABLoader.IsReady())
			return;
	}
	
	void OnChangeCharacter(int nId)
	{
		SceneBattleS.m_heroSelected[m_nHeroSelect] = nId;
		UpdateHeroButton(m_nHeroSelect, "he");
	}
	
	void OnChangeEnemy(int nId)
	{
		SceneBattleS.m_EnemySelected[m_nEnemySelect] = nId;
		UpdateHeroButton(m_nEnemySelect, "mo");
	}
	
	public void OnButtonGo()
	{
		int n = -1;
		// The map is applied only when its field parses as an integer.
		if(int.TryParse(ipMap.text, out n))
			HeroDataBase.CalZoneIDMapIDStageIDFromMapID(n);
		
		if(int.TryParse(ipHLV.text, out n))
		{
			// Typed level 1 is stored as 0, and 0 or negative input is clamped to 0. Unparsable
			// text keeps the old value, and both fields are then rewritten to show what was
			// stored.
			SceneBattleS.s_nHeroLV = n-1;
			if(SceneBattleS.s_nHeroLV<0)
				SceneBattleS.s_nHeroLV = 0;
		}
		if(int.TryParse(ipELV.text, out n))
		{
			SceneBattleS.s_nEnemyLV = n-1;
			if(SceneBattleS.s_nEnemyLV<0)
				SceneBattleS.s_nEnemyLV = 0;
		}
		ipHLV.text = string.Empty+(SceneBattleS.s_nHeroLV+1);
		ipELV.text = string.Empty+(SceneBattleS.s_nEnemyLV+1);
		
		SetNextSceneNameFade("SceneBattleS", false, false);
	}
}
