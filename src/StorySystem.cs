using UnityEngine;

public class StorySystem
{
}
