/// <summary>
/// SceneShop is a script for buying stone manager
/// </summary>
using UnityEngine;
using LitJson;

public class SceneShop : MonoBehaviour
{
    private void Start()
    {
        Debug.Log("SceneShop Start");
        // Sets the same main-scene flag that SceneSummon sets at the end of its own Start.
        SceneManage.m_bMainSceneInit = true;
    }

    private void Update()
    {
        StoryRuntime.Get().Update();
    }
}
