using UnityEngine;
using LitJson;

/// <summary>
/// The signed-in user's details from the save's "user" entry; null when the save has none.
/// </summary>
public class UserDetails
{
	public string display_name = string.Empty;
	public string fbid = string.Empty;
	public string Feed = string.Empty;

	public static UserDetails get()
	{
		GamePlay gp = GamePlay.data;
		JsonData js = gp.SaveData;
		if (!GameUtil.JsonDataContainsKey(js, "user"))
			return null;
		UserDetails ud = new UserDetails();
		js = js["user"];
		if (GameUtil.JsonDataContainsKey(js, "display_name")) ud.display_name = js["display_name"].ToString();
		if (GameUtil.JsonDataContainsKey(js, "fbid")) ud.fbid = js["fbid"].ToString();
		if (GameUtil.JsonDataContainsKey(js, "feed")) ud.Feed = js["feed"].ToString();
		return ud;
	}
}
