/*
 * Declares RankS with no members, so it holds and does nothing.
 */
using UnityEngine;

public class RankS
{
}
