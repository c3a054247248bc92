using UnityEngine;

public class GuildJoinedDialog
{
}
