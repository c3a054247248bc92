// Stand-in for the game server, which cannot be had: an HTTP server on this machine that answers
// each POST /<Request> with the file <Request>.json of its data folder, and prints each request
// with its parameters. It stands in for the players' picture server too: GET /<id>/picture is the
// file pictures/<id>.png of its data folder. A request with no file gets 404.
//   dotnet run --project stubs/GameServer -- <data folder> [port, default 8642]
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

public static class GameServer
{
	public static int Main(string[] args)
	{
		return Listener.Main("game server", args, 8642, Start);
	}

	public static HttpListener Start(string strDataDir, int nPort, TextWriter log)
	{
		return Listener.Start(nPort, (strRequest, form) => {
			lock (log)
				log.WriteLine(strRequest + " " + string.Join("&", form.Select(kv => kv.Key + "=" + kv.Value)));
			string strFile = strRequest.EndsWith("/picture") ? Path.Combine(strDataDir, "pictures", strRequest.Split('/')[0] + ".png")
				: Path.Combine(strDataDir, strRequest + ".json");
			return File.Exists(strFile) ? (200, File.ReadAllBytes(strFile)) : (404, Encoding.UTF8.GetBytes("{}"));
		});
	}
}
