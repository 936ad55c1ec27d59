// Stand-in for the Unity engine: WWW over HttpClient (bundles of a cached version from the cache), and asset bundles as JSON objects of named text assets.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<HttpResponseMessage> request;
		readonly string url;
		readonly int version = -1;
		byte[] body;
		string failure;
		AssetBundle bundle;

		public WWW(string url)
		{
			this.url = url;
			request = client.GetAsync(url);
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			var message = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(postData) };
			foreach (KeyValuePair<string, string> header in headers)
				if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
					message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
			request = client.SendAsync(message);
		}

		WWW(string url, int version)
		{
			this.url = url;
			this.version = version;
			body = Caching.Load(url, version);
			if (body == null)
				request = client.GetAsync(url);
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url, version);
		}

		void Finish()
		{
			if (body != null || failure != null)
				return;
			try
			{
				HttpResponseMessage response = request.GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode)
					failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				else
				{
					body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (version >= 0)
						Caching.Keep(url, version, body);
				}
			}
			catch (Exception e)
			{
				failure = e.GetBaseException().Message;
			}
		}

		/// <summary>
		/// Reading isDone here waits for the request to finish and always gives true, unlike Unity,
		/// where it returns at once and is false while the download runs.
		/// </summary>
		public bool isDone
		{
			get
			{
				Finish();
				return true;
			}
		}

		public float progress { get { return isDone ? 1f : 0f; } }

		public string error
		{
			get
			{
				Finish();
				return failure;
			}
		}

		public byte[] bytes
		{
			get
			{
				Finish();
				return body ?? new byte[0];
			}
		}

		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture
		{
			// The texture is a placeholder named after the URL, whatever the bytes hold, unlike
			// Unity, which decodes the downloaded image.
			get { return error == null ? (Texture2D)Resources.Placeholder(typeof(Texture2D), url) : null; }
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && error == null)
					bundle = AssetBundle.FromJson(text);
				return bundle;
			}
		}

		public void Dispose()
		{
		}
	}

	public sealed class AssetBundle : Object
	{
		Dictionary<string, string> assets;

		internal static AssetBundle FromJson(string json)
		{
			try
			{
				return new AssetBundle { assets = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(json) };
			}
			catch (System.Text.Json.JsonException)
			{
				return null;
			}
		}

		public Object LoadAsset(string name)
		{
			return LoadAsset(name, typeof(TextAsset));
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return LoadAsset(name, typeof(T)) as T;
		}

		public Object LoadAsset(string name, Type type)
		{
			string text;
			if (!assets.TryGetValue(name, out text))
				return null;
			return type == typeof(TextAsset) || type == typeof(Object) ? new TextAsset(text) { name = name } : Resources.Placeholder(type, name);
		}
	}
}
