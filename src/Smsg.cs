using LitJson;

/// <summary>
/// A chat message as the chat server sends it: its id, its room and the room's type ("public",
/// "guild" or "arena"), the sender's name, the text and any extra data.
/// </summary>
public class Smsg
{
	public int id;
	public int room_id;
	public string room_type;
	public string name;
	public string msg;
	public string data;

	public Smsg(JsonData js)
	{
		id = (int)js["id"];
		room_id = (int)js["room_id"];
		room_type = js["room_type"].ToString();
		name = js["name"].ToString();
		msg = js["msg"].ToString();
		data = GameUtil.JsonDataContainsKey(js, "data") ? js["data"].ToString() : string.Empty;
	}
}
