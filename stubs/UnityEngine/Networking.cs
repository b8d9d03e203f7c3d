// Stand-in for Unity's engine (WWW, WWWForm, Experimental.Networking.UnityWebRequest): real HTTP to GAME_SERVER, keeping the path and query the code names.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	// One request on a worker thread; its results are read by the main thread once it is done.
	internal sealed class HttpCall
	{
		private static readonly HttpClient s_Client = new HttpClient();
		private readonly Task m_Task;
		public byte[] Bytes = new byte[0];
		public string Error;            // transport failure or HTTP status
		public bool TransportError;

		public HttpCall(string method, string url, byte[] body, IDictionary<string, string> headers)
		{
			var request = new HttpRequestMessage(new HttpMethod(method), Target(url));
			if (body != null)
				request.Content = new ByteArrayContent(body);
			if (headers != null)
				foreach (KeyValuePair<string, string> h in headers)
					if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
			m_Task = Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage response = await s_Client.SendAsync(request))
					{
						Bytes = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode)
							Error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					Error = e.Message;
					TransportError = true;
				}
			});
		}

		public bool Done { get { return m_Task.IsCompleted; } }

		// GAME_SERVER (default http://127.0.0.1:4567) with the path and query of the given URL.
		internal static string Target(string url)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (string.IsNullOrEmpty(server))
				server = "http://127.0.0.1:4567";
			string path = Uri.TryCreate(url, UriKind.Absolute, out Uri uri) ? uri.PathAndQuery : "/" + url.TrimStart('/');
			return server.TrimEnd('/') + path;
		}
	}

	public sealed class WWW
	{
		private readonly HttpCall m_Call;

		public WWW(string url) : this(url, null, null) { }

		// With post data the request is a POST, else a GET; headers as given.
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			m_Call = new HttpCall(postData != null ? "POST" : "GET", url, postData, headers);
		}

		public string url { get; private set; }
		public bool isDone { get { return m_Call.Done; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(m_Call.Bytes) : ""; } }
		// As in Unity's WWW, a failed connection or an HTTP error status; null after a good download.
		public string error { get { return isDone ? m_Call.Error : null; } }

		// The texture stays a blank placeholder named after the URL, sized as the PNG says (else 8x8, as Unity's error image).
		public void LoadImageIntoTexture(Texture2D tex)
		{
			byte[] b = isDone ? m_Call.Bytes : new byte[0];
			bool png = b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
			tex.SetSize(png ? BigEndian(b, 16) : 8, png ? BigEndian(b, 20) : 8);
			tex.name = url;
		}

		private static int BigEndian(byte[] b, int at)
		{
			return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
		}
	}

	public sealed class WWWForm
	{
		// A new dictionary on each call, which the caller fills and hands to WWW.
		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}
}

namespace UnityEngine.Experimental.Networking
{
	public sealed class UnityWebRequest
	{
		private readonly string m_Method, m_Url;
		private readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
		private HttpCall m_Call;

		private UnityWebRequest(string method, string url)
		{
			m_Method = method;
			m_Url = url;
		}

		public static UnityWebRequest Delete(string url)
		{
			return new UnityWebRequest("DELETE", url);
		}

		public void SetRequestHeader(string name, string value)
		{
			m_Headers[name] = value;
		}

		public AsyncOperation Send()
		{
			m_Call = new HttpCall(m_Method, m_Url, null, m_Headers);
			return new AsyncOperation { m_Poll = () => m_Call.Done };
		}

		public bool isDone { get { return m_Call != null && m_Call.Done; } }

		// As in Unity 5.3, only a failed connection is an error; an HTTP status is not.
		public bool isError { get { return isDone && m_Call.TransportError; } }
		public string error { get { return isError ? m_Call.Error : null; } }
	}
}
