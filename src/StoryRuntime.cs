using UnityEngine;

public class StoryRuntime
{
}
