using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// Runs the start (host) as the README does, on a fresh data folder, with the game server
/// stand-in answering from the shipped replies (stubs/GameServer/replies) and those a test writes.
/// </summary>
public sealed class Host : IDisposable
{
	public readonly string Dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
	public readonly StringWriter ServerLog = new StringWriter();
	readonly HttpListener m_server;
	readonly int m_nPort = FreePort();

	public Host()
	{
		Directory.CreateDirectory(Path.Combine(Dir, "replies"));
		string strShipped = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/GameServer/replies"));
		foreach (string f in Directory.GetFiles(strShipped))
			File.Copy(f, Path.Combine(Dir, "replies", Path.GetFileName(f)));
		m_server = GameServer.Start(Path.Combine(Dir, "replies"), m_nPort, ServerLog);
	}

	/// <summary>The game server stand-in's address.</summary>
	public string Url { get { return "http://127.0.0.1:" + m_nPort + "/"; } }

	public static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int n = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return n;
	}

	public void Reply(string strRequest, string strJson)
	{
		File.WriteAllText(Path.Combine(Dir, "replies", strRequest + ".json"), strJson);
	}

	/// <summary>
	/// Takes a request's reply away, so the server answers it with an error.
	/// </summary>
	public void NoReply(string strRequest)
	{
		File.Delete(Path.Combine(Dir, "replies", strRequest + ".json"));
	}

	public string UserFile(string strName)
	{
		return File.ReadAllText(Path.Combine(Dir, "user", strName));
	}

	/// <summary>
	/// Runs the scene with the commands, one a line, and returns what it printed; it fails on a
	/// crash.
	/// </summary>
	public string Run(string strScene, string strCommands, string strChatHost = null)
	{
		ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "host.dll") + "\" " + strScene)
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
			WorkingDirectory = Dir,
		};
		psi.Environment["GAME_DATA_PATH"] = Path.Combine(Dir, "user");
		psi.Environment["GAME_SERVER"] = Url;
		psi.Environment["AVATAR_HOST"] = Url;
		psi.Environment["CHAT_HOST"] = strChatHost ?? "http://127.0.0.1:" + FreePort() + "/";
		using (Process p = Process.Start(psi))
		{
			p.StandardInput.Write(strCommands.Replace("\r", string.Empty) + "\nquit\n");
			p.StandardInput.Close();
			System.Threading.Tasks.Task<string> err = p.StandardError.ReadToEndAsync();
			string strOut = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			string strErr = err.Result;
			if (p.ExitCode != 0)
				throw new Exception("host exited " + p.ExitCode + "\n" + strOut + strErr);
			return strOut;
		}
	}

	/// <summary>
	/// Stops the game server, so requests from then on are not answered.
	/// </summary>
	public void Dispose()
	{
		m_server.Stop();
		try { Directory.Delete(Dir, true); } catch (IOException) { }
	}
}
