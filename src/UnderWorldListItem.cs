/*
 * One stage row: SetData finds its child parts on first use, then shows the stage's last boss,
 * level, energy cost and up to three drops, and sets the fight button enabled or disabled with the
 * matching color. SetTimeOut only writes text once SetData has run, since the countdown text is
 * found there. Releasing the fight button reports this row's ItemId to the callback given to
 * SetSelectionCallBack.
 */
using UnityEngine;
using System;

public class UnderWorldListItem : GameListItem
{
    GameObject m_TextTime = null;
    TypogenicText m_TextTimeOut = null;
    TypogenicText m_TextBossName = null;
    TypogenicText m_TextBossLV = null;
    SpriteRenderer m_sprEnemy;
    HudInput m_btFight;
    TypogenicText m_TextStamina = null;
    private Action<int> m_cbOnSelectItem = null;
    StarShow[] m_stars = new StarShow[3];
    SpriteRenderer[] m_sprItemReceive = new SpriteRenderer[3];
    internal void SetSelectionCallBack(Action<int> ac)
    {
        m_cbOnSelectItem = ac;
    }
    // Use this for initialization
    void Start()
    {
    }

    void Update()
    {
    }
    void OnClick(GameObject go) 
    {
        if (m_cbOnSelectItem != null)
            m_cbOnSelectItem(ItemId);
	}
	public void SetTimeOut(string strTime, Color cl)
	{
		if(m_TextTimeOut != null)
		{
			m_TextTimeOut.ColorBottomLeft = cl;
			m_TextTimeOut.Text = strTime;
		}
	}
	public void SetData(string strMapId, int mode, bool bEnable)
	{
		// m_TextTimeOut marks the lookup as done, so the children are found and the button
		// callback is registered only once per row object, even when the row is rebound.
		if(m_TextTimeOut == null)
		{
			m_TextTimeOut = transform.Find("text_time/text_timecount").GetComponent<TypogenicText>();
            m_TextBossName = transform.Find("player_info/text_name").GetComponent<TypogenicText>();
            m_TextBossLV = transform.Find("player_info/text_level").GetComponent<TypogenicText>();
            m_sprEnemy = transform.Find("player_info/icon").GetComponent<SpriteRenderer>();
            m_sprItemReceive[0] = transform.Find("gain_item/icon_1").GetComponent<SpriteRenderer>();
            m_sprItemReceive[1] = transform.Find("gain_item/icon_2").GetComponent<SpriteRenderer>();
            m_sprItemReceive[2] = transform.Find("gain_item/icon_3").GetComponent<SpriteRenderer>();
			
            m_stars[0] = transform.Find("gain_item/icon_1/star").GetComponent<StarShow>();
            m_stars[1] = transform.Find("gain_item/icon_2/star").GetComponent<StarShow>();
            m_stars[2] = transform.Find("gain_item/icon_3/star").GetComponent<StarShow>();
			
			m_TextTime = transform.Find("text_time").gameObject;
			m_btFight = transform.Find("bt_fight").GetComponent<HudInput>();
			m_TextStamina = transform.Find("bt_fight/text_energy").GetComponent<TypogenicText>();
			m_btFight.SetMouseUpCallback(OnClick);
		}

        // The button is renamed on every bind because rows are reused for other ids, e.g. ItemId 4
        // gives bt_fight_4.
        m_btFight.name = "bt_fight_" + ItemId;

		if(bEnable)
		{
			m_btFight.m_bEnable = true;
			GameUtil.UpdateBtnSelected(m_btFight, GameUtil.colorEnable);
		}
		else
		{
			m_btFight.m_bEnable = false;
			GameUtil.UpdateBtnSelected(m_btFight, GameUtil.colorDisable);
		}

		if(mode == 0)
		{			
			m_TextTime.SetActive(false);
		}
		else
		{
			m_TextTime.SetActive(true);
		}
		
		GameStage stgUse = HeroDataBase.Stage(strMapId);
        // An unknown stage logs the id and returns, leaving the boss and drop fields as they were
        // from the row's last binding.
        if(stgUse == null)
        {
            Debug.Log("strMapId:"+strMapId);
            return;
        }
		GameCharacterData charEnemy = stgUse.GetLastBoss();
		if(charEnemy != null)
		{
			m_sprEnemy.sprite = charEnemy.GetCharEnemyIcon();
			m_TextBossName.Text = stgUse.Title;
			m_TextBossLV.Text = GameUtil.TEXT("Level")+" "+stgUse.GetLastBossLV();
			m_TextStamina.Text = string.Empty+ stgUse.EnergyUSe;

			GameItemData[] itemsDrop = stgUse.GetItemsDrop(true, GamePlay.E_ITEM_TYPE.NONE);
			// Each of the three slots shows a drop or is hidden; with two drops, slots 0 and 1 are
			// shown and slot 2 is hidden.
			for(int n = 0; n < 3; n++)
			{
				if(n < itemsDrop.Length)
				{
					m_stars[n].ShowStar(itemsDrop[n].Star());
					m_sprItemReceive[n].gameObject.SetActive(true);
					m_sprItemReceive[n].sprite = itemsDrop[n].GetItemSprite();
				}
				else
				{
					m_sprItemReceive[n].gameObject.SetActive(false);
				}
			}
		}
	}
}
