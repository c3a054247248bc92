/*
 * Fills the pre-battle arena screen with the player's name, level and team icons and the rival's
 * name, level and team icons. SetRival must be called before Start runs, since Start reads m_rival
 * for the rival icons, and GamePlay.m_jsRival must already hold the rival's dn and lv. Each filled
 * icon is set to white, while images left unset keep their prefab color. End destroys the screen.
 */
using UnityEngine;

public class ArenaStart : MonoBehaviour
{
	UnityEngine.UI.Text m_text_lv; 
	UnityEngine.UI.Text m_text_name; 

	UnityEngine.UI.Image m_char_1; 
	UnityEngine.UI.Image m_char_2; 
	UnityEngine.UI.Image m_char_3; 
	UnityEngine.UI.Image m_char_4; 


	// RIVAL
	UnityEngine.UI.Text m_text_r_lv; 
	UnityEngine.UI.Text m_text_r_name; 
	UnityEngine.UI.Image m_char_r_4; 
	UnityEngine.UI.Image m_char_r_3; 
	UnityEngine.UI.Image m_char_r_2; 
	UnityEngine.UI.Image m_char_r_1; 
	GameCharacter[] m_rival;

	// Use this for initialization
	void Start ()
	{
		// PLAYER
		m_text_lv = transform.Find("border_player/text_lv").GetComponent<UnityEngine.UI.Text>(); 
		m_text_name = transform.Find("border_player/text_name").GetComponent<UnityEngine.UI.Text>(); 

		m_char_1 = transform.Find("border_player/char_1").GetComponent<UnityEngine.UI.Image>(); 
		m_char_2 = transform.Find("border_player/char_2").GetComponent<UnityEngine.UI.Image>(); 
		m_char_3 = transform.Find("border_player/char_3").GetComponent<UnityEngine.UI.Image>(); 
		m_char_4 = transform.Find("border_player/char_4").GetComponent<UnityEngine.UI.Image>(); 

		// RIVAL
		m_text_r_lv = transform.Find("border_rival/text_r_lv").GetComponent<UnityEngine.UI.Text>(); 
		m_text_r_name = transform.Find("border_rival/text_r_name").GetComponent<UnityEngine.UI.Text>(); 
		m_char_r_4 = transform.Find("border_rival/char_r_4").GetComponent<UnityEngine.UI.Image>(); 
		m_char_r_3 = transform.Find("border_rival/char_r_3").GetComponent<UnityEngine.UI.Image>(); 
		m_char_r_2 = transform.Find("border_rival/char_r_2").GetComponent<UnityEngine.UI.Image>(); 
		m_char_r_1 = transform.Find("border_rival/char_r_1").GetComponent<UnityEngine.UI.Image>(); 


		m_text_name.text = UserDetails.get().display_name;
		m_text_lv.text = GameUtil.TEXT("LV.") + GamePlay.data.Player.CurrentLevel();
		int n = 0;
		// The player's team is read from team slot 9, and filled slots are packed into the images
		// in order: with slot 0 empty and slot 1 filled, slot 1's icon goes into char_1.
		for(int i=0;i<4;i++) {
			CharacterSlot cs = GamePlay.GetTeam(9).Character(i);
			if (cs != null) {
				Sprite iconB = cs.CharData.GetCharIcon();
				if (n == 0) {
					m_char_1.sprite = iconB;
					m_char_1.color = Color.white;
				} else  if (n == 1) {
					m_char_2.sprite = iconB;
					m_char_2.color = Color.white;
				} else  if (n == 2) {
					m_char_3.sprite = iconB;
					m_char_3.color = Color.white;
				} else  if (n == 3) {
					m_char_4.sprite = iconB;
					m_char_4.color = Color.white;
				}
				n++;
			}
		}

		m_text_r_name.text = GamePlay.m_jsRival["dn"].ToString();
		m_text_r_lv.text = GameUtil.TEXT("LV.") + GamePlay.m_jsRival["lv"].ToString();
		// Rival icons use the array index directly, so only the first four entries appear and an
		// array shorter than four leaves the remaining images unset.
		for (int i=0;i<m_rival.Length;i++) {
			Sprite iconB = m_rival[i].GetStaticCharData().GetCharIcon();
			if (i == 0) {
				m_char_r_1.sprite = iconB;
				m_char_r_1.color = Color.white;
			} else  if (i == 1) {
				m_char_r_2.sprite = iconB;
				m_char_r_2.color = Color.white;
			} else  if (i == 2) {
				m_char_r_3.sprite = iconB;
				m_char_r_3.color = Color.white;
			} else  if (i == 3) {
				m_char_r_4.sprite = iconB;
				m_char_r_4.color = Color.white;
			}
			n++;
		}
	}

	
	// Update is called once per frame
	void Update ()
	{
		
	}

	/// <summary>
	/// Stores the array as given; call it right after instantiating so it is set before Start reads
	/// it.
	/// </summary>
	public void SetRival(GameCharacter[] arrRival)
	{
		m_rival = arrRival;
	}

	public void End()
	{
		Destroy(this.gameObject);
	}
}
