using UnityEngine;

public class GuildBuffBox : MonoBehaviour
{
}
