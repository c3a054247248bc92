using UnityEngine;
using LitJson;

/// <summary>
/// The guild scene: whether the player has a guild and the guild data it was opened with.
/// </summary>
public class SceneGuild : SceneManage
{
	public static bool m_bHaveGuild = false;
	public static JsonData m_jsdata;

	/// <summary>
	/// Reply of a guild request that decides which guild dialog the scene lands on.
	/// </summary>
	public static void CBSeclectLandingDialog(bool bAccess, string strResult)
	{
		if (!bAccess)
			return;
		JsonData js = JsonMapper.ToObject(strResult);
		if (js["status"].ToString() == "1")
		{
			m_jsdata = js["data"];
			m_bHaveGuild = GameUtil.JsonDataContainsKey(m_jsdata, "guild_info");
		}
	}
}
