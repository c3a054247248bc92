using UnityEngine;

public class SceneGuild
{
}
