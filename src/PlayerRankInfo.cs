using UnityEngine;
using LitJson;

/// <summary>
/// The player's own arena panel: rank, points and bonus.
/// </summary>
public class PlayerRankInfo : MonoBehaviour
{
	public void UpdateYourRank(JsonData js)
	{
		transform.Find("text_rank").GetComponent<TypogenicText>().Text = js["rank"].ToString();
		if (GameUtil.JsonDataContainsKey(js, "point"))
			transform.Find("text_point").GetComponent<TypogenicText>().Text = js["point"].ToString();
	}
}
