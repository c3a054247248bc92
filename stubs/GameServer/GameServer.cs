// Stand-in for the game server, which cannot be had: an HTTP server on this machine that answers
// each POST /<Request> with the file <Request>.json of its data folder, and prints each request
// with its parameters. A request with no file gets 404.
//   dotnet run --project stubs/GameServer -- <data folder> [port, default 8642]
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public static class GameServer
{
	public static int Main(string[] args)
	{
		Start(args[0], args.Length > 1 ? int.Parse(args[1]) : 8642, Console.Out);
		Console.WriteLine("game server stand-in on port " + (args.Length > 1 ? args[1] : "8642"));
		Task.Delay(-1).Wait();
		return 0;
	}

	public static HttpListener Start(string strDataDir, int nPort, TextWriter log)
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
				string strRequest = ctx.Request.Url.AbsolutePath.Trim('/');
				string strParams = new StreamReader(ctx.Request.InputStream).ReadToEnd();
				lock (log)
					log.WriteLine(strRequest + " " + WebUtility.UrlDecode(strParams));
				string strFile = Path.Combine(strDataDir, strRequest + ".json");
				byte[] reply = File.Exists(strFile) ? File.ReadAllBytes(strFile) : Encoding.UTF8.GetBytes("{}");
				ctx.Response.StatusCode = File.Exists(strFile) ? 200 : 404;
				ctx.Response.ContentType = "application/json";
				ctx.Response.OutputStream.Write(reply, 0, reply.Length);
				ctx.Response.Close();
			}
		});
		return listener;
	}
}
