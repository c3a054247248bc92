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
	/// Lands on the guild info dialog when the player has a guild, or when that is not known yet:
	/// the dialog then asks GuildHome and comes back here with the answer.
	/// </summary>
	public override void Start()
	{
		base.Start();
		if (m_jsdata != null && !m_bHaveGuild)
			return;
		GameObject go = (GameObject)Instantiate(Resources.Load("UI/guild/dialog_guild_info"));
		go.GetComponent<GuildInfoDialog>().CheckUpdateGuildInfo(m_bHaveGuild ? m_jsdata : null);
	}

	/// <summary>
	/// Reply of a guild request that decides which guild dialog the scene lands on, and loads the
	/// scene to land there.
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
			SetNextSceneNameFade("SceneGuild");
		}
	}
}
