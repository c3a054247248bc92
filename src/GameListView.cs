using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scrolling list dialog: a subclass sets m_nDataCount and the layout, then InitItem builds one
/// row per data index under "list" through GetListItem and fills it through UpdateListItem.
/// </summary>
public class GameListView : MonoBehaviour
{
	public GameDrag m_Drag;
	protected int m_nDataCount = 0;
	protected int m_nNumColInRow = 1;
	protected float m_fOffsetX = 0f;
	protected float m_fOffsetY = 0f;
	protected List<GameListItem> m_listItemBuffer = new List<GameListItem>();

	void Start()
	{
		m_Drag = transform.Find("list").GetComponent<GameDrag>();
		SubStart();
	}

	protected virtual void SubStart()
	{
	}

	public virtual void UpdateListItem(GameListItem goList)
	{
	}

	public virtual GameObject GetListItem()
	{
		return null;
	}

	public virtual void SetLayer(int nLayer)
	{
		GameUtil.ChangeLayers(nLayer, gameObject);
	}

	/// <summary>
	/// Builds the rows again when bReset is set (or when there are none), else only refills them.
	/// </summary>
	public void InitItem(bool bReset)
	{
		if (m_Drag == null)
			m_Drag = transform.Find("list").GetComponent<GameDrag>();
		if (bReset || m_listItemBuffer.Count == 0)
		{
			foreach (GameListItem it in m_listItemBuffer)
				if (it != null) Destroy(it.gameObject);
			m_listItemBuffer.Clear();
			for (int i = 0; i < m_nDataCount; i++)
			{
				GameObject go = GetListItem();
				if (go == null) break;
				go.transform.SetParent(m_Drag.transform);
				int nCol = m_nNumColInRow < 1 ? 1 : m_nNumColInRow;
				go.transform.localPosition = new Vector3((i % nCol) * (1f + m_fOffsetX), -(i / nCol) * (1f + m_fOffsetY), 0f);
				GameListItem item = go.GetComponent<GameListItem>();
				item.ItemId = i;
				m_listItemBuffer.Add(item);
			}
		}
		foreach (GameListItem it in m_listItemBuffer)
			UpdateListItem(it);
	}

	/// <summary>
	/// Puts the rows under another list object from now on.
	/// </summary>
	public void ChangeList(Transform tfList)
	{
		foreach (GameListItem it in m_listItemBuffer)
			if (it != null) Destroy(it.gameObject);
		m_listItemBuffer.Clear();
		m_Drag = tfList.GetComponent<GameDrag>();
	}
}
