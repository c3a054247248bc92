using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LitJson;

/// <summary>
/// Shared helpers of the game: texts by language, message boxes, the buy dialog, layers, button
/// looks, files under persistentDataPath and the bytes of the data checksum.
/// </summary>
public class GameUtil
{
	public static Color colorEnable = Color.white;
	public static Color colorDisable = new Color(0.6f, 0.6f, 0.6f, 0.6f);

	/// <summary>
	/// The buy dialog on screen, or null when none is open.
	/// </summary>
	public static DialogBuy gd;

	static JsonData s_jsText;
	static MonoBehaviour s_corutine;

	/// <summary>
	/// The text of strKey in the current language from the "language" resource; a key with no
	/// text is shown as it is.
	/// </summary>
	public static string TEXT(string strKey)
	{
		if (s_jsText == null)
			s_jsText = GetJsonFromFileResources("language") ?? new JsonData();
		if (!JsonDataContainsKey(s_jsText, strKey))
			return strKey;
		JsonData js = s_jsText[strKey];
		if (js.IsArray)
			return js[Math.Min(OptionSetting.GetCurLanguage(), js.Count - 1)].ToString();
		return js.ToString();
	}

	/// <summary>
	/// The text of strKey with {0}, {1}, ... replaced by the values.
	/// </summary>
	public static string TEXT(string strKey, params object[] arValue)
	{
		return string.Format(TEXT(strKey), arValue);
	}

	public static void SetDefaultLang()
	{
		OptionSetting.SetLanguage(1);
	}

	public static bool JsonDataContainsKey(JsonData js, string strKey)
	{
		if (js == null || !js.IsObject)
			return false;
		return ((System.Collections.IDictionary)js).Contains(strKey);
	}

	/// <summary>
	/// Reads a json text asset from Resources; null when there is none.
	/// </summary>
	public static JsonData GetJsonFromFileResources(string strName)
	{
		TextAsset ta = Resources.Load<TextAsset>(strName);
		if (ta == null)
			return null;
		return JsonMapper.ToObject(ta.text);
	}

	/// <summary>
	/// A hidden object that lives across scenes and runs coroutines that no scene object owns.
	/// </summary>
	public static MonoBehaviour CorutineUse()
	{
		if (s_corutine == null)
		{
			GameObject go = new GameObject("CorutineUse");
			UnityEngine.Object.DontDestroyOnLoad(go);
			s_corutine = go.AddComponent<ScriptTag>();
		}
		return s_corutine;
	}

	static GameObject ShowBox(string strPrefab, string strHeader, string strDesc, Action acOK, Action acCancel, string strLayer)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/" + strPrefab));
		go.transform.Find("text_header").GetComponent<TypogenicText>().Text = strHeader;
		go.transform.Find("text_desc").GetComponent<TypogenicText>().Text = strDesc;
		if (strLayer != string.Empty && LayerMask.NameToLayer(strLayer) >= 0)
			ChangeLayers(LayerMask.NameToLayer(strLayer), go);
		go.transform.Find("bt_ok").GetComponent<HudInput>().SetMouseUpCallback(g =>
		{
			UnityEngine.Object.Destroy(go);
			if (acOK != null) acOK();
		});
		if (acCancel != null || strPrefab != "messageBox")
			go.transform.Find("bt_cancel").GetComponent<HudInput>().SetMouseUpCallback(g =>
			{
				UnityEngine.Object.Destroy(go);
				if (acCancel != null) acCancel();
			});
		return go;
	}

	public static GameObject ShowMessageBox(string strHeader, string strDesc, Action acOK = null, string strLayer = "")
	{
		return ShowBox("messageBox", strHeader, strDesc, acOK, null, strLayer);
	}

	public static GameObject ShowMessageBoxCANCEL(string strHeader, string strDesc, Action acOK, Action acCancel = null, string strLayer = "")
	{
		return ShowBox("messageBoxCancel", strHeader, strDesc, acOK, acCancel, strLayer);
	}

	/// <summary>
	/// As ShowMessageBoxCANCEL, and the box stays the only thing that takes input until closed.
	/// </summary>
	public static GameObject ShowMessageBoxCANCEL_Lock(string strHeader, string strDesc, Action acOK, Action acCancel = null, string strLayer = "")
	{
		return HudInput.s_goLock = ShowBox("messageBoxCancel", strHeader, strDesc, acOK, acCancel, strLayer);
	}

	public static void ShowBuyDialog()
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/dialogBuy"));
		gd = go.GetComponent<DialogBuy>();
	}

	/// <summary>
	/// Empties the texts of the children of t whose names start with strPrefix: the rows of a
	/// list about to be drawn again.
	/// </summary>
	public static void ClearTexts(Transform t, string strPrefix)
	{
		foreach (Transform c in t)
			if (c.name.StartsWith(strPrefix))
				c.GetComponent<TypogenicText>().Text = string.Empty;
	}

	public static void ChangeLayers(int nLayer, GameObject go)
	{
		go.layer = nLayer;
		foreach (Transform t in go.transform)
			ChangeLayers(nLayer, t.gameObject);
	}

	/// <summary>
	/// Tints a button to show it selected or not: its sprites, and its texts unless bWithText is
	/// off. Whether it takes clicks is left as it is.
	/// </summary>
	public static void UpdateBtnSelected(GameObject go, Color cl, bool bWithText = true)
	{
		foreach (SpriteRenderer sr in go.GetComponentsInChildren<SpriteRenderer>(true))
			sr.color = cl;
		if (bWithText)
			foreach (TypogenicText tt in go.GetComponentsInChildren<TypogenicText>(true))
				tt.ColorTopLeft = tt.ColorTopRight = tt.ColorBottomLeft = tt.ColorBottomRight = cl;
	}

	public static void UpdateBtnSelected(HudInput hi, Color cl, bool bWithText = true)
	{
		UpdateBtnSelected(hi.gameObject, cl, bWithText);
	}

	/// <summary>
	/// Sets the alpha of every sprite and text under go.
	/// </summary>
	public static void UpdateBtnSelected(GameObject go, float fAlpha)
	{
		foreach (SpriteRenderer sr in go.GetComponentsInChildren<SpriteRenderer>(true))
		{
			Color c = sr.color;
			c.a = fAlpha;
			sr.color = c;
		}
		foreach (TypogenicText tt in go.GetComponentsInChildren<TypogenicText>(true))
		{
			Color c = tt.ColorTopLeft;
			c.a = fAlpha;
			tt.ColorTopLeft = tt.ColorTopRight = tt.ColorBottomLeft = tt.ColorBottomRight = c;
		}
	}

	/// <summary>
	/// Thousands separated by commas: 1234567 gives "1,234,567".
	/// </summary>
	public static string COMMA_NUM(int n)
	{
		return n.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Shows the time left as h:mm:ss, or strDone once it has run out.
	/// </summary>
	public static void CountTime(TypogenicText text, TimeSpan left, string strDone)
	{
		if (left.TotalSeconds <= 0)
			text.Text = strDone;
		else
			text.Text = string.Format("{0}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
	}

	/// <summary>
	/// Moves f toward fTarget by fSpeed of the gap each second, but at least fTiny, and stops on
	/// the target.
	/// </summary>
	public static void MoveToLimitForTiny(ref float f, float fTarget, float fSpeed, float fTiny)
	{
		float fStep = Math.Max(Math.Abs(fTarget - f) * fSpeed * Time.deltaTime, fTiny);
		f = Mathf.MoveTowards(f, fTarget, fStep);
	}

	public static bool IsTouchDown()
	{
		return Input.GetMouseButton(0) || Input.GetMouseButtonDown(0) || Input.touchCount > 0;
	}

	static bool IsRatio(float fW, float fH)
	{
		return Math.Abs((float)Screen.width / Screen.height - fW / fH) < 0.05f;
	}

	public static bool IsRatio16_9() { return IsRatio(16f, 9f); }
	public static bool IsRatio4_3() { return IsRatio(4f, 3f); }
	public static bool IsRatio3_2() { return IsRatio(3f, 2f); }

	static string PathOf(string strPath, bool bPersistent)
	{
		return bPersistent ? Path.Combine(Application.persistentDataPath, strPath) : strPath;
	}

	public static bool IsHaveFile(string strPath, bool bPersistent)
	{
		return File.Exists(PathOf(strPath, bPersistent));
	}

	public static void SaveToFile(byte[] data, string strPath, bool bPersistent)
	{
		string s = PathOf(strPath, bPersistent);
		Directory.CreateDirectory(Path.GetDirectoryName(s));
		File.WriteAllBytes(s, data);
	}

	public static void DeleteFolder(string strPath, bool bPersistent)
	{
		string s = PathOf(strPath, bPersistent);
		if (Directory.Exists(s))
			Directory.Delete(s, true);
	}

	public static void AddByte(List<byte> list, int n) { list.AddRange(BitConverter.GetBytes(n)); }
	public static void AddByte(List<byte> list, float f) { list.AddRange(BitConverter.GetBytes(f)); }
	public static void AddByte(List<byte> list, bool b) { list.AddRange(BitConverter.GetBytes(b)); }
	public static void AddByte(List<byte> list, string s) { if (s != null) list.AddRange(System.Text.Encoding.UTF8.GetBytes(s)); }
}
