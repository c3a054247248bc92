using UnityEngine;

/// <summary>
/// One chat line: the sender's name and the message.
/// </summary>
public class ChatUIListItem : MonoBehaviour
{
	public void UpdateMsg(Smsg msg)
	{
		transform.Find("text_name").GetComponent<TypogenicText>().Text = msg.name;
		transform.Find("text_msg").GetComponent<TypogenicText>().Text = msg.msg;
	}
}
