using UnityEngine;

public class GuildTax
{
}
