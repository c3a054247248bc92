// Stand-in for the chat server, which cannot be had: the plainest transport, HTTP on this machine,
// with form parameters in and JSON out. The rooms (rooms.json) and the messages already said
// (messages.json) come from its data folder; a message said is kept and handed to whoever hears
// that room next.
//   POST rooms                      the rooms: [{id, name, type}]
//   POST join   room_id             the room's messages: [{id, room_id, room_type, name, msg, data}]
//   POST say    room_id or room_type, name, msg, data      keeps the message and returns it
//   POST hear   after, room_id, guild_id   the messages after id `after` of the room, and of the
//                                   guild room with id guild_id
//   dotnet run --project stubs/ChatServer -- <data folder> [port, default 8643]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

public static class ChatServer
{
	public static int Main(string[] args)
	{
		return Listener.Main("chat server", args, 8643, Start);
	}

	public static HttpListener Start(string strDataDir, int nPort, TextWriter log)
	{
		JsonArray rooms = JsonNode.Parse(File.ReadAllText(Path.Combine(strDataDir, "rooms.json"))).AsArray();
		List<JsonNode> messages = JsonNode.Parse(File.ReadAllText(Path.Combine(strDataDir, "messages.json"))).AsArray().Select(m => m.DeepClone()).ToList();
		return Listener.Start(nPort, (strAction, form) => {
			JsonNode reply;
			lock (messages)
				reply = Answer(strAction, form, rooms, messages);
			if (strAction != "hear")
				lock (log)
					log.WriteLine("chat " + strAction + " " + string.Join("&", form.Select(kv => kv.Key + "=" + kv.Value)));
			return reply == null ? (404, Encoding.UTF8.GetBytes("{}")) : (200, Encoding.UTF8.GetBytes(reply.ToJsonString()));
		});
	}

	static int Int(Dictionary<string, string> form, string strKey)
	{
		return form.TryGetValue(strKey, out string s) && int.TryParse(s, out int n) ? n : 0;
	}

	static JsonNode Answer(string strAction, Dictionary<string, string> form, JsonArray rooms, List<JsonNode> messages)
	{
		switch (strAction)
		{
			case "rooms":
				return rooms.DeepClone();
			case "join":
				return new JsonArray(messages.Where(m => (int)m["room_id"] == Int(form, "room_id")).Select(m => m.DeepClone()).ToArray());
			case "say":
				JsonNode room = form.ContainsKey("room_id") ? rooms.First(r => (int)r["id"] == Int(form, "room_id"))
					: rooms.First(r => (string)r["type"] == form["room_type"]);
				JsonObject msg = new JsonObject {
					["id"] = messages.Count == 0 ? 1 : messages.Max(m => (int)m["id"]) + 1,
					["room_id"] = (int)room["id"], ["room_type"] = (string)room["type"],
					["name"] = form.GetValueOrDefault("name", string.Empty), ["msg"] = form.GetValueOrDefault("msg", string.Empty),
					["data"] = form.GetValueOrDefault("data", string.Empty) };
				messages.Add(msg);
				return msg.DeepClone();
			case "hear":
				return new JsonArray(messages.Where(m => (int)m["id"] > Int(form, "after")
					&& ((int)m["room_id"] == Int(form, "room_id") || (string)m["room_type"] == "guild" && (int)m["room_id"] == Int(form, "guild_id")))
					.Select(m => m.DeepClone()).ToArray());
		}
		return null;
	}
}
