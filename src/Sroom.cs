using LitJson;

/// <summary>
/// A chat room as the chat server lists it: its id, name and type.
/// </summary>
public class Sroom
{
	public int id;
	public string name;
	public string type;

	public Sroom(JsonData js)
	{
		id = (int)js["id"];
		name = js["name"].ToString();
		type = js["type"].ToString();
	}
}
