using UnityEngine;

/// <summary>
/// Player options kept in PlayerPrefs; the language is 0 for English and 1 for Thai.
/// </summary>
public class OptionSetting
{
	static int s_nLanguage = 0;

	public static int numLang()
	{
		return 2;
	}

	public static int GetCurLanguage()
	{
		return s_nLanguage;
	}

	public static void SetLanguage(int nLang)
	{
		if (nLang < 0 || nLang >= numLang())
			nLang = 0;
		s_nLanguage = nLang;
	}
}
