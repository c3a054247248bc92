using System;
using UnityEngine;

/// <summary>
/// The build's version and the servers it talks to; the chat host comes from the CHAT_HOST
/// setting.
/// </summary>
public class GameVersion
{
	public static GameVersion version = new GameVersion();
	public string chat_host = Environment.GetEnvironmentVariable("CHAT_HOST") ?? "http://127.0.0.1:8643/";
}
