using UnityEngine;

/// <summary>
/// One row of a GameListView; ItemId is its zero-based data index, the same for every list item
/// component on the row.
/// </summary>
public class GameListItem : MonoBehaviour
{
	int m_nItemId = -1;

	public int ItemId
	{
		get { return GetComponents<GameListItem>()[0].m_nItemId; }
		set { foreach (GameListItem it in GetComponents<GameListItem>()) it.m_nItemId = value; }
	}
}
