// Stand-in for Unity 4.x's WWW and WWWForm (UnityEngine).
using System;
using System.Collections;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// A real HTTP request (GET, or POST with data) to this machine (loopback). A coroutine that yields it goes on once it is done;
	/// the frame waits for the answer, as frame time is simulated anyway.
	/// </summary>
	public class WWW
	{
		static HttpClient _client = new HttpClient();

		Task _task;
		byte[] _bytes = new byte[0];
		string _error;
		volatile bool _isDone;
		Texture2D _texture;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			// This machine reaches no network but its own: other hosts fail as if offline.
			if (!new Uri(url).IsLoopback)
			{
				_error = "Could not resolve host: " + new Uri(url).Host;
				_isDone = true;
				return;
			}
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
			}
			if (headers != null)
			{
				foreach (DictionaryEntry h in headers)
				{
					string key = h.Key.ToString();
					string value = h.Value == null ? string.Empty : h.Value.ToString();
					if (request.Content != null && key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
					{
						request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(value);
					}
					else if (!request.Headers.TryAddWithoutValidation(key, value) && request.Content != null)
					{
						request.Content.Headers.TryAddWithoutValidation(key, value);
					}
				}
			}
			_task = _client.SendAsync(request).ContinueWith(delegate(Task<HttpResponseMessage> t) { Finish(t); });
		}

		void Finish(Task<HttpResponseMessage> t)
		{
			try
			{
				HttpResponseMessage response = t.Result;
				_bytes = response.Content.ReadAsByteArrayAsync().Result;
				if (!response.IsSuccessStatusCode)
				{
					_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				Exception inner = e is AggregateException && e.InnerException != null ? e.InnerException : e;
				_error = inner.Message;
			}
			_isDone = true;
		}

		internal void WaitDone()
		{
			if (_task != null)
			{
				_task.Wait();
			}
		}

		public bool isDone
		{
			get { return _isDone; }
		}

		/// <summary>Null when the request succeeded.</summary>
		public string error
		{
			get { return _error; }
		}

		public byte[] bytes
		{
			get { return _bytes; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(_bytes); }
		}

		/// <summary>A blank texture: images are not decoded.</summary>
		public Texture2D texture
		{
			get
			{
				if ((object)_texture == null)
				{
					_texture = new Texture2D(1, 1);
				}
				return _texture;
			}
		}
	}

	public class WWWForm
	{
		public Hashtable headers
		{
			get
			{
				Hashtable h = new Hashtable();
				h["Content-Type"] = "application/x-www-form-urlencoded";
				return h;
			}
		}
	}
}
