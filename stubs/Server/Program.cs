// Stands in for the game's data server and analytics event store, on loopback: GET (and HEAD) serves the files of a folder, POST appends each body as a line to a file.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public static class Server
{
	/// <summary>
	/// Starts serving on http://127.0.0.1:port/ in the background; dispose the result to stop.
	/// </summary>
	public static IDisposable Start(int port, string dataDir, string eventsFile)
	{
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		string root = Path.GetFullPath(dataDir) + Path.DirectorySeparatorChar;
		var thread = new Thread(() => {
			while (listener.IsListening) {
				HttpListenerContext context;
				try {
					context = listener.GetContext();
				} catch (Exception) {
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Answer(context, root, eventsFile));
			}
		});
		thread.IsBackground = true;
		thread.Start();
		return listener;
	}

	static readonly object eventsLock = new object();

	static void Answer(HttpListenerContext context, string root, string eventsFile)
	{
		HttpListenerRequest request = context.Request;
		HttpListenerResponse response = context.Response;
		byte[] body = null;
		try {
			if (request.HttpMethod == "POST") {
				string text;
				using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
					text = reader.ReadToEnd();
				lock (eventsLock)
					File.AppendAllText(eventsFile, text.Replace("\r", "").Replace("\n", " ") + "\n");
				response.ContentType = "application/json";
				body = Encoding.UTF8.GetBytes("{\"ok\":true}");
			} else if (request.HttpMethod == "GET" || request.HttpMethod == "HEAD") {
				string path = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/')));
				if (path.StartsWith(root) && File.Exists(path)) {
					response.ContentType = path.EndsWith(".json") ? "application/json" : "application/octet-stream";
					body = File.ReadAllBytes(path);
				} else if (!Directory.Exists(path)) {
					response.StatusCode = 404;
				}
			} else {
				response.StatusCode = 405;
			}
			if (body != null && request.HttpMethod != "HEAD")
				response.OutputStream.Write(body, 0, body.Length);
		} catch (Exception e) {
			Console.WriteLine("Server: " + e.Message);
			response.StatusCode = 500;
		}
		response.Close();
	}

	static int Main(string[] args)
	{
		int port = 8765;
		string dataDir = ".", eventsFile = "events.txt";
		for (int i = 0; i + 1 < args.Length; i += 2) {
			if (args[i] == "--port") port = int.Parse(args[i + 1]);
			else if (args[i] == "--data") dataDir = args[i + 1];
			else if (args[i] == "--events") eventsFile = args[i + 1];
			else {
				Console.WriteLine("usage: Server [--port 8765] [--data DIR] [--events FILE]");
				return 1;
			}
		}
		using (Start(port, dataDir, eventsFile)) {
			Console.WriteLine("Listening on http://127.0.0.1:" + port + "/ serving " + Path.GetFullPath(dataDir) + ", events to " + Path.GetFullPath(eventsFile));
			Thread.Sleep(Timeout.Infinite);
		}
		return 0;
	}
}
