using UnityEngine;

public class GuildMaterialBox : MonoBehaviour
{
}
