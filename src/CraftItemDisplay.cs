using UnityEngine;

/// <summary>
/// Shows an item (or hero) the player got, with its count, over the scene until tapped.
/// </summary>
public class CraftItemDisplay : MonoBehaviour
{
	public string m_strName;
	public string m_strId;
	public int m_nCount;

	public void SetItemData(string strName, string strId, int nCount)
	{
		m_strName = strName;
		m_strId = strId;
		m_nCount = nCount;
		GameItemData gI = HeroDataBase.Item(strId);
		transform.Find("text_name").GetComponent<TypogenicText>().Text = gI != null ? gI.Title : GameUtil.TEXT(strName);
		transform.Find("text_num").GetComponent<TypogenicText>().Text = "X " + nCount;
		GetComponent<HudInput>().SetMouseUpCallback(go => Destroy(gameObject));
	}

	public void ChangeLayers(int nLayer)
	{
		GameUtil.ChangeLayers(nLayer, gameObject);
	}
}
