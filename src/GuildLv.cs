using UnityEngine;

public class GuildLv
{
}
