using UnityEngine;

public class GuildUpkeepBox : MonoBehaviour
{
}
