using UnityEngine;

/// <summary>
/// One row of a GameListView; ItemId is its zero-based data index.
/// </summary>
public class GameListItem : MonoBehaviour
{
	public int ItemId = -1;
}
