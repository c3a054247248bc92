// Part of the server stand-ins (game and chat): an HTTP server on this machine that hands each
// request's action (the path) and form parameters to the stand-in's answer and sends back its
// status and body.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

public static class Listener
{
	public static HttpListener Start(int nPort, Func<string, Dictionary<string, string>, (int, byte[])> answer)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + nPort + "/");
		listener.Start();
		Task.Run(async () => {
			while (listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = await listener.GetContextAsync(); }
				catch (Exception) { return; }
				Dictionary<string, string> form = new StreamReader(ctx.Request.InputStream).ReadToEnd().Split('&', StringSplitOptions.RemoveEmptyEntries)
					.Select(kv => kv.Split('=', 2)).ToDictionary(kv => WebUtility.UrlDecode(kv[0]), kv => kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : string.Empty);
				(int nStatus, byte[] bytes) = answer(ctx.Request.Url.AbsolutePath.Trim('/'), form);
				ctx.Response.StatusCode = nStatus;
				ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
				ctx.Response.Close();
			}
		});
		return listener;
	}

	/// <summary>
	/// Runs a stand-in's Start on the command line's data folder and port until stopped.
	/// </summary>
	public static int Main(string strName, string[] args, int nDefaultPort, Func<string, int, TextWriter, HttpListener> start)
	{
		int nPort = args.Length > 1 ? int.Parse(args[1]) : nDefaultPort;
		start(args[0], nPort, Console.Out);
		Console.WriteLine(strName + " stand-in on port " + nPort);
		Task.Delay(-1).Wait();
		return 0;
	}
}
