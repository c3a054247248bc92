using UnityEngine;

public class GuildEmblemData
{
}
