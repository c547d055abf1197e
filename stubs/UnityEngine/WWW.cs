// Stand-in for UnityEngine.WWW: file:// reads the file, http:// goes through one HttpClient
// whose proxy is the http_proxy environment variable.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static HttpClient client;
		static string clientProxy;

		readonly string url;
		readonly Task request;
		volatile bool done;
		byte[] data = new byte[0];

		public string error { get; private set; }
		public bool isDone { get { return done; } }
		public byte[] bytes { get { return data; } }
		public int size { get { return data.Length; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString (data); } }

		public Texture2D texture {
			get {
				var tex = new Texture2D (2, 2);
				LoadImageIntoTexture (tex);
				return tex;
			}
		}

		// A frame waiting on the request holds until it completes (at most 10 s), so runs do not
		// depend on how fast frames are stepped.
		public override bool keepWaiting {
			get {
				if (!done)
					request.Wait (TimeSpan.FromSeconds (10));
				return !done;
			}
		}

		public WWW (string url)
		{
			this.url = url;
			if (url.StartsWith ("file://")) {
				string path = "/" + url.Substring (7).TrimStart ('/');
				try {
					data = File.ReadAllBytes (path);
				} catch (Exception e) {
					error = "Couldn't open file " + path + ": " + e.Message;
				}
				done = true;
				request = Task.CompletedTask;
			} else
				request = Fetch ();
		}

		async Task Fetch ()
		{
			try {
				using (var response = await Client ().GetAsync (url).ConfigureAwait (false)) {
					data = await response.Content.ReadAsByteArrayAsync ().ConfigureAwait (false);
					if (!response.IsSuccessStatusCode)
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				error = e.Message;
			}
			done = true;
		}

		static HttpClient Client ()
		{
			lock (typeof (WWW)) {
				string proxy = Environment.GetEnvironmentVariable ("http_proxy");
				if (client == null || proxy != clientProxy) {
					var handler = new HttpClientHandler ();
					if (!string.IsNullOrEmpty (proxy))
						handler.Proxy = new WebProxy (proxy);
					// Requests here give up after 10 s, whereas Unity's WWW has no timeout.
					client = new HttpClient (handler) { Timeout = TimeSpan.FromSeconds (10) };
					clientProxy = proxy;
				}
				return client;
			}
		}

		public void LoadImageIntoTexture (Texture2D tex)
		{
			tex.LoadImage (data);
		}

		public void Dispose ()
		{
			// This only empties the data, and a fetch still running goes on and can set data when
			// it completes. Unity's Dispose aborts an in-progress download.
			data = new byte[0];
		}
	}
}
