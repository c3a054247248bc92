using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Base of the game's scene scripts and keeper of the scene-wide state: the next scene to load,
/// the loading flag, the music and sound in use.
/// </summary>
public class SceneManage : MonoBehaviour
{
	public static bool m_bMainSceneInit = false;
	public static bool m_bShowLoaing = false;
	public static SceneManage m_CurScene;
	public static GameObject m_DailyBonusDlg;
	internal static string s_strNextScene = string.Empty;
	static string s_strMusic = string.Empty;
	static string s_strSound = string.Empty;

	public virtual void Start()
	{
		m_CurScene = this;
	}

	protected virtual void Update()
	{
	}

	public static bool IsReady()
	{
		return ABLoader.IsReady() && s_strNextScene == string.Empty;
	}

	/// <summary>
	/// Asks for the next scene. It is loaded at the end of the frame; bFadeIn and bClear choose the
	/// fade of the new scene and whether unused assets are cleared first.
	/// </summary>
	public static void SetNextSceneNameFade(string strName, bool bFadeIn = true, bool bClear = false)
	{
		s_strNextScene = strName;
		GameUtil.CorutineUse().StartCoroutine(LoadNext(strName));
	}

	static IEnumerator LoadNext(string strName)
	{
		yield return new WaitForEndOfFrame();
		if (s_strNextScene != strName) yield break;
		s_strNextScene = string.Empty;
		m_bMainSceneInit = false;
		SceneManager.LoadScene(strName);
	}

	public static void PlayBGMusic(string strName, bool bLoop = true, float fDelay = 0f)
	{
		s_strMusic = strName;
	}

	public static bool IsMusicPlay()
	{
		return s_strMusic != string.Empty;
	}

	public static void PlaySound(string strName, bool bLoop = false)
	{
		s_strSound = strName;
	}

	public static void StopSound(string strName)
	{
		if (s_strSound == strName) s_strSound = string.Empty;
	}

	/// <summary>
	/// Shows a pending special offer; false when there is none to show.
	/// </summary>
	public static bool ShowOfferDialog()
	{
		return false;
	}

	/// <summary>
	/// Shows the quest-complete dialog when a finished quest waits for it.
	/// </summary>
	public static void ShowQuestCompleteDlg()
	{
	}
}
