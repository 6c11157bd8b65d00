// Stand-in for the Unity engine's WWW and WWWForm: real HTTP requests (GET, or POST of the form's
// url-encoded fields). isDone waits for the answer, so a request ends within the frame that asks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			m_fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}

		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(string.Join("&", m_fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value)))); }
		}
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task m_task;
		byte[] m_bytes = new byte[0];
		string m_error;
		readonly Dictionary<string, string> m_headers = new Dictionary<string, string>();

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
		{
		}

		public WWW(string url, byte[] postData) : this(url, postData, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
				request.Content = new ByteArrayContent(postData);
			foreach (var h in headers ?? new Dictionary<string, string>())
				if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
					request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
			m_task = Send(request);
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await s_client.SendAsync(request).ConfigureAwait(false))
				{
					m_bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					foreach (var h in response.Headers.Concat(response.Content.Headers))
						m_headers[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
					m_headers["STATUS"] = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
					if (!response.IsSuccessStatusCode)
						m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_error = e.GetBaseException().Message;
			}
		}

		public string url { get; private set; }

		public bool isDone
		{
			get
			{
				// isDone blocks here until the request ends and then returns true, unlike Unity,
				// where it returns at once and stays false while the download is still running.
				m_task.Wait();
				return true;
			}
		}

		public float progress
		{
			get { return isDone ? 1f : 0f; }
		}

		public string error
		{
			get { return isDone ? m_error : null; }
		}

		public byte[] bytes
		{
			get { return isDone ? m_bytes : new byte[0]; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		public Dictionary<string, string> responseHeaders
		{
			get { return isDone ? m_headers : new Dictionary<string, string>(); }
		}

		public Texture2D texture
		{
			// Gives a blank texture named after the URL, whereas Unity decodes the downloaded
			// image into it.
			get { return new Texture2D { name = url }; }
		}

		/// <summary>The downloaded bundle (see AssetBundle: its assets are blank placeholders).</summary>
		public AssetBundle assetBundle
		{
			get { return isDone && m_error == null ? new AssetBundle { name = url } : null; }
		}

		public void LoadImageIntoTexture(Texture2D tex)
		{
			// Only renames tex, whereas Unity loads the downloaded image into it.
			tex.name = url;
		}

		public static string EscapeURL(string s)
		{
			return EscapeURL(s, Encoding.UTF8);
		}

		public static string EscapeURL(string s, Encoding e)
		{
			return System.Web.HttpUtility.UrlEncode(s, e);
		}

		public void Dispose()
		{
		}
	}
}
