using UnityEngine;
using LitJson;

/// <summary>
/// The rank-up or rank-down dialog: the new rank and the bonus it brings; m_ItemShow is the
/// display of that bonus.
/// </summary>
public class RankShowDialog : MonoBehaviour
{
	public GameObject m_ItemShow;

	public void SetData(JsonData js)
	{
		transform.Find("text_rank").GetComponent<TypogenicText>().Text = js["rank"].ToString();
		m_ItemShow = transform.Find("item_show").gameObject;
		transform.Find("bt_ok").GetComponent<HudInput>().SetMouseUpCallback(go => Destroy(gameObject));
	}
}
