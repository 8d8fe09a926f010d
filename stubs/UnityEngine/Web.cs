// Plain stand-in of the Unity engine's WWW, WWWForm and JsonUtility: real HTTP through HttpClient.
// When WWW_BASE_URL is set, every request goes to that base with its own path and query, so that the
// addresses in the scripts reach the stub server on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine {

	public class WWWForm {
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>> ();
		public void AddField (string fieldName, string value) { fields.Add (new KeyValuePair<string, string> (fieldName, value)); }
	}

	public class WWW : IDisposable {
		static readonly HttpClient client = new HttpClient ();
		readonly CancellationTokenSource cancel = new CancellationTokenSource ();
		readonly string url;
		long received, length;
		volatile bool done;

		public string error;
		public byte[] bytes = new byte[0];

		public WWW (string url) : this (url, null) { }

		public WWW (string url, WWWForm form) {
			this.url = url;
			Task.Run (() => fetch (form));
		}

		async Task fetch (WWWForm form) {
			try {
				string target = Environment.GetEnvironmentVariable ("WWW_BASE_URL");
				target = target == null ? url : target.TrimEnd ('/') + new Uri (url).PathAndQuery;
				var request = new HttpRequestMessage (form == null ? HttpMethod.Get : HttpMethod.Post, target);
				if (form != null) request.Content = new FormUrlEncodedContent (form.fields);
				using (HttpResponseMessage response = await client.SendAsync (request, HttpCompletionOption.ResponseHeadersRead, cancel.Token)) {
					length = response.Content.Headers.ContentLength ?? 0;
					Stream stream = await response.Content.ReadAsStreamAsync (cancel.Token);
					var body = new MemoryStream ();
					var buffer = new byte[4096];
					for (int n; (n = await stream.ReadAsync (buffer, cancel.Token)) > 0; received += n) body.Write (buffer, 0, n);
					bytes = body.ToArray ();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				error = e.Message;
			}
			done = true;
		}

		public bool isDone { get { return done; } }
		public float progress { get { return length > 0 ? (float)received / length : 0f; } }
		public string text { get { return Encoding.UTF8.GetString (bytes); } }
		public Texture2D texture { get { return new Texture2D { name = url, bytes = bytes }; } }

		public void Dispose () { cancel.Cancel (); }
	}

	public static class JsonUtility {
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		/// <summary>
		/// Also fills properties; Unity's JsonUtility fills serializable fields only.
		/// </summary>
		public static T FromJson<T> (string json) { return JsonSerializer.Deserialize<T> (json, options); }
	}
}
