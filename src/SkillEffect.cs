using UnityEngine;

public class SkillEffect
{
}
