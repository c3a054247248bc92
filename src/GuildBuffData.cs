using UnityEngine;

public class GuildBuffData
{
}
