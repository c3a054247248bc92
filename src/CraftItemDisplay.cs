using UnityEngine;

/// <summary>
/// Shows what the player got, over the scene until tapped: an item or a hero by its id, anything
/// else by its name, with its count (or, with no count, the amount given as the id).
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
		string strTitle = GameUtil.TEXT(strName);
		if (strName == "item" && HeroDataBase.Item(strId) != null)
			strTitle = HeroDataBase.Item(strId).Title;
		else if (strName == "hero" && HeroDataBase.CharData("he" + strId) != null)
			strTitle = HeroDataBase.CharData("he" + strId).Title;
		transform.Find("text_name").GetComponent<TypogenicText>().Text = strTitle;
		transform.Find("text_num").GetComponent<TypogenicText>().Text = "X " + (nCount == 0 && strId != string.Empty ? strId : nCount.ToString());
		GetComponent<HudInput>().SetMouseUpCallback(go => Destroy(gameObject));
	}

	public void ChangeLayers(int nLayer)
	{
		GameUtil.ChangeLayers(nLayer, gameObject);
	}
}
