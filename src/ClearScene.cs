/*
 * Unloads unused assets when this scene starts, then fades to the scene named in strNextScene, and
 * forces a garbage collection when the object is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class ClearScene : MonoBehaviour
{
    public static string strNextScene = string.Empty;
    public static int nNumClear = 2;
    // Start is called before the first frame update
    void Start()
    {
        GameUtil.CorutineUse().StartCoroutine(UnUsed());
    }

    IEnumerator UnUsed()
    {
        AsyncOperation asO = Resources.UnloadUnusedAssets();
        while (!asO.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        nNumClear++;
        asO = null;
        // After the increment, any count above zero is reset to 0 and takes the fade path; only a
        // count of -1 or lower before the increment loads NextScene directly.
        if(nNumClear >0)
        {
            nNumClear = 0;
            SceneManage.SetNextSceneNameFade(strNextScene, false, true);
            yield break;
        } else
            SceneManager.LoadScene("NextScene");

    }
    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnDestroy()
    {
        GC.Collect();
        GC.WaitForPendingFinalizers();
    }
}
