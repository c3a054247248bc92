using UnityEngine;

/// <summary>
/// A guild tier row of the arena rewards; it shows its tier as ArenaRewardBar does.
/// </summary>
public class GuildArenaRewardBar : ArenaRewardBar
{
}
