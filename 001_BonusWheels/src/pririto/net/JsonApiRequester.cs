using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MiniJSON;
using UnityEngine;

namespace pririto.net
{
	/// <summary>
	/// JSON over HTTP to one host through the engine's WWW. Each request runs as a coroutine and answers its
	/// callback on a later frame with the path it was given and the server's decoded JSON object, or null when no
	/// answer came (an error, no server, or the time-out passed). GET sends its parameters in the query string;
	/// POST, PUT and DELETE send them as a JSON body, PUT and DELETE as a POST with X-HTTP-Method-Override, as WWW
	/// only posts.
	/// </summary>
	public class JsonApiRequester
	{
		public const int DefaultTimeOutSec = 30;

		private class Runner : MonoBehaviour
		{
		}

		private static Runner runner;
		private readonly string host;
		private readonly bool debug;
		private bool reachable = true;

		/// <summary>
		/// host: "http://name:port", to which request paths are appended; debug logs each request and answer.
		/// </summary>
		public JsonApiRequester(string host, bool debug)
		{
			this.host = host.TrimEnd('/');
			this.debug = debug;
		}

		/// <summary>
		/// False once a request got no answer, until one does.
		/// </summary>
		public bool Reachable()
		{
			return reachable;
		}

		/// <summary>
		/// noCache adds a changing parameter so that no cache answers; absoluteUrl takes path as the whole URL.
		/// </summary>
		public void DoGet(string path, Action<string, Dictionary<string, object>> callback, bool noCache = false, bool absoluteUrl = false, Dictionary<string, object> reqParams = null, int requestTimeOutSec = DefaultTimeOutSec)
		{
			Dictionary<string, object> query = reqParams == null ? new Dictionary<string, object>() : new Dictionary<string, object>(reqParams);
			if (noCache)
			{
				query["_"] = DateTime.UtcNow.Ticks;
			}
			string url = absoluteUrl ? path : host + path;
			if (query.Count > 0)
			{
				url += (url.Contains("?") ? "&" : "?") + string.Join("&", query.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value as string ?? Json.Serialize(p.Value))).ToArray());
			}
			Send(path, "GET", url, null, callback, requestTimeOutSec);
		}

		public void DoPost(string path, Dictionary<string, object> reqParams, Action<string, Dictionary<string, object>> callback, int requestTimeOutSec = DefaultTimeOutSec)
		{
			Send(path, "POST", host + path, reqParams, callback, requestTimeOutSec);
		}

		public void DoPut(string path, Dictionary<string, object> reqParams, Action<string, Dictionary<string, object>> callback, int requestTimeOutSec = DefaultTimeOutSec)
		{
			Send(path, "PUT", host + path, reqParams, callback, requestTimeOutSec);
		}

		public void DoDelete(string path, Action<string, Dictionary<string, object>> callback, int requestTimeOutSec = DefaultTimeOutSec, Dictionary<string, object> reqParams = null)
		{
			Send(path, "DELETE", host + path, reqParams, callback, requestTimeOutSec);
		}

		private void Send(string path, string method, string url, Dictionary<string, object> reqParams, Action<string, Dictionary<string, object>> callback, int timeOutSec)
		{
			if (runner == null)
			{
				GameObject go = new GameObject("JsonApiRequester");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<Runner>();
			}
			runner.StartCoroutine(Request(path, method, url, reqParams, callback, timeOutSec));
		}

		private IEnumerator Request(string path, string method, string url, Dictionary<string, object> reqParams, Action<string, Dictionary<string, object>> callback, int timeOutSec)
		{
			WWW www;
			if (method == "GET")
			{
				www = new WWW(url);
			}
			else
			{
				Dictionary<string, string> headers = new Dictionary<string, string> { { "Content-Type", "application/json" } };
				if (method != "POST")
				{
					headers["X-HTTP-Method-Override"] = method;
				}
				www = new WWW(url, Encoding.UTF8.GetBytes(Json.Serialize(reqParams ?? new Dictionary<string, object>())), headers);
			}
			float sent = Time.realtimeSinceStartup;
			do
			{
				yield return null;
			}
			while (!www.isDone && Time.realtimeSinceStartup - sent < timeOutSec);

			Dictionary<string, object> answer = www.isDone && www.error == null ? Json.Deserialize(www.text) as Dictionary<string, object> : null;
			reachable = answer != null;
			if (debug)
			{
				Debug.Log("JsonApiRequester: " + method + " " + url + " -> " + (answer != null ? www.text : www.isDone ? www.error : "timed out"));
			}
			if (callback != null)
			{
				callback(path, answer);
			}
		}
	}
}
