/*
 * Emblem picker: a 7-column grid of 49 emblems, where tapping one previews it in the "guild_pic"
 * emblem, and the back button reports the choice to the caller and destroys the dialog. SetStartUp
 * must run before SubStart, because SubStart copies the starting id into the current one;
 * GuildInfoDialog calls it right after instantiating.
 */
using UnityEngine;
using LitJson;
public class GuildIconDialogList : GameListView{
	HudInput    m_btBack;
	GuildEmblem m_currentGuildIcon;
	private System.Action<int,bool> m_actDoneCallBack;
	private int m_nOldPicId;
	private int m_nCurrentPicId;
	protected override void SubStart ()
	{
		// 49 items at 7 per row gives 7 rows; item indices 0..48 map to emblem ids 1..49.
		m_nDataCount = GuildEmblemData.GetGuildEmblemLength();
		m_nNumColInRow = 7;
		m_fOffsetX = 0.1f;
		m_fOffsetY = 0.3f;
		m_nCurrentPicId = m_nOldPicId;
		transform.Find("guild_back").GetComponent<HudInput>().SetMouseUpCallback(OnBack);
		m_currentGuildIcon = transform.Find("guild_pic").GetComponent<GuildEmblem>();
		InitItem(true);
	}

	public void SetStartUp(int PicId,System.Action<int,bool> doneCallBack){
		m_nOldPicId = PicId;
		m_actDoneCallBack = doneCallBack;
	}

	public override void UpdateListItem (GameListItem goList)
	{
		// Pooled items whose index falls outside 0..48 are hidden instead of drawn.
		if(goList.ItemId >= m_nDataCount || goList.ItemId < 0){
			goList.gameObject.SetActive(false);
			return;
		}else{
			goList.gameObject.SetActive(true);
		}

		goList.GetComponent<HudInput>().m_Drag = m_Drag;
		goList.GetComponent<HudInput>().SetMouseUpCallback(OnIconClick);
		GuildEmblem gitemIcon = goList.GetComponent<GuildEmblem>();
		gitemIcon.m_guildIconId = goList.ItemId + 1;
		gitemIcon.ShowGuildIconPic();
	}

	void OnBack(GameObject go){
		// Reports the last tapped id and whether it differs from the opening one; taps only
		// preview, so nothing is saved until this callback runs.
		bool bChange = m_nOldPicId != m_nCurrentPicId;
		if(m_actDoneCallBack != null)m_actDoneCallBack(m_nCurrentPicId,bChange);
		Destroy(gameObject);
	}

	void OnIconClick(GameObject go){
		GameListItem item = go.GetComponent<GameListItem>();

		m_nCurrentPicId = item.ItemId + 1;
		m_currentGuildIcon.m_guildIconId = m_nCurrentPicId;
		m_currentGuildIcon.ShowGuildIconPic();
	}

	public override GameObject GetListItem ()
	{
		GameObject item = Instantiate((GameObject)Resources.Load("icon/playerIcon/guild_pic_icon"));
		item.transform.localScale = m_Drag.ItemStartScale();
		return item;
	}

	public override void SetLayer (int nLayer)
	{
		GameUtil.ChangeLayers(nLayer,gameObject);
		// Children get the layer one above the dialog root.
		GameUtil.ChangeLayers(nLayer + 1,transform.Find("list").gameObject);
		GameUtil.ChangeLayers(nLayer + 1,transform.Find("bgFrameMask").gameObject);
		GameUtil.ChangeLayers(nLayer + 1,transform.Find("guild_back").gameObject);
		GameUtil.ChangeLayers(nLayer + 1,transform.Find("guild_pic").gameObject);
	}
}
