// Stub server standing in for the media host (media.example) and the web API (storyportal.example)
// that the scripts call. Bound to 127.0.0.1; its settings are its arguments: port, the rate in bytes a
// second at which files are sent, and its data folder.
//   GET /api/videos?page=N           a page of the videos in videos.json
//   POST /api/submits|contacts|supports  appends the form's fields as one record to <kind>.jsonl
//   GET any other path               the file at that path in the data folder, at the rate, or 404
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

public static class Server {

	const int pageSize = 2;
	static readonly string[] forms = { "submits", "contacts", "supports" };

	public static void Main (string[] args) {
		start (args.Length > 0 ? int.Parse (args [0]) : 5080, args.Length > 1 ? int.Parse (args [1]) : 2048, args.Length > 2 ? args [2] : "stubs/server/data");
		Thread.Sleep (Timeout.Infinite);
	}

	public static HttpListener start (int port, int bytesPerSecond, string data) {
		var listener = new HttpListener ();
		listener.Prefixes.Add ("http://127.0.0.1:" + port + "/");
		listener.Start ();
		Console.WriteLine ("stub server on http://127.0.0.1:" + port + "/, data in " + Path.GetFullPath (data));
		Task.Run (async () => {
			while (listener.IsListening) {
				HttpListenerContext context = await listener.GetContextAsync ();
				_ = Task.Run (() => serve (context, bytesPerSecond, data));
			}
		});
		return listener;
	}

	static void serve (HttpListenerContext context, int bytesPerSecond, string data) {
		HttpListenerRequest request = context.Request;
		HttpListenerResponse response = context.Response;
		string path = request.Url.AbsolutePath;
		string file = Path.Combine (data, path.TrimStart ('/'));
		string kind = path.StartsWith ("/api/") ? path.Substring (5) : null;
		try {
			if (request.HttpMethod == "POST" && forms.Contains (kind)) {
				var fields = HttpUtility.ParseQueryString (new StreamReader (request.InputStream).ReadToEnd ());
				string record = JsonSerializer.Serialize (fields.AllKeys.ToDictionary (k => k, k => fields [k]));
				lock (forms) File.AppendAllText (Path.Combine (data, kind + ".jsonl"), record + "\n");
				Console.WriteLine (kind + ": " + record);
				send (response, 201, record);
			} else if (request.HttpMethod == "GET" && kind == "videos") {
				JsonElement[] videos = JsonDocument.Parse (File.ReadAllText (Path.Combine (data, "videos.json"))).RootElement.EnumerateArray ().ToArray ();
				int page = int.Parse (request.QueryString ["page"] ?? "1");
				int lastPage = (videos.Length + pageSize - 1) / pageSize;
				send (response, 200, JsonSerializer.Serialize (new {
					data = videos.Skip ((page - 1) * pageSize).Take (pageSize),
					last_page = lastPage,
					next_page_url = page < lastPage ? request.Url.GetLeftPart (UriPartial.Authority) + "/api/videos?page=" + (page + 1) : null
				}));
			} else if (request.HttpMethod == "GET" && File.Exists (file)) {
				byte[] bytes = File.ReadAllBytes (file);
				response.ContentLength64 = bytes.Length;
				int chunk = Math.Max (1, bytesPerSecond / 10);
				for (int i = 0; i < bytes.Length; i += chunk) {
					response.OutputStream.Write (bytes, i, Math.Min (chunk, bytes.Length - i));
					Thread.Sleep (100);
				}
			} else {
				send (response, 404, "not found");
			}
			response.Close ();
		} catch (Exception e) {
			Console.WriteLine (path + ": " + e.Message);
			response.Abort ();
		}
	}

	static void send (HttpListenerResponse response, int status, string body) {
		byte[] bytes = Encoding.UTF8.GetBytes (body);
		response.StatusCode = status;
		response.ContentLength64 = bytes.Length;
		response.OutputStream.Write (bytes, 0, bytes.Length);
	}
}
