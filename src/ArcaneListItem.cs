using UnityEngine;

/// <summary>
/// An arcane card: its picture and title, greyed when it cannot be used.
/// </summary>
public class ArcaneListItem : MonoBehaviour
{
	public ArcaneCardData m_arcane;

	public void SetData(ArcaneCardData acData, bool bCanUse, bool bShowTitle, bool bShowLock)
	{
		m_arcane = acData;
		gameObject.SetActive(acData != null);
		if (acData == null)
			return;
		transform.Find("text_title").GetComponent<TypogenicText>().Text = bShowTitle ? acData.Title : string.Empty;
		transform.Find("lock").gameObject.SetActive(bShowLock);
		GameUtil.UpdateBtnSelected(gameObject, bCanUse ? GameUtil.colorEnable : GameUtil.colorDisable, false);
	}
}
