// Stand-in for the game's server: JSON over HTTP on 127.0.0.1 that keeps what it is sent and answers from it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using MiniJSON;

namespace GameServer
{
	// It starts holding what it kept from its last run (GameServer.json, written after each request, beside the
	// PlayerPrefs) and the documents of documents.json beside this file, by path (an event's "start" and "end" there
	// count seconds from the server's start). A club sync (/api/clubs/sync) that joins places a member without a club
	// in the last club that has room, else in a new one; each sync keeps the member's name, avatar and contribution
	// there and answers their club.
	// A POST or PUT (also sent as a POST with X-HTTP-Method-Override) merges its JSON object into the document kept
	// at its path (a new document gets an "id"), a GET answers that document, a DELETE drops it; every answer also
	// holds "success": true. Social profiles (/api/social/profile) are kept per member and answered as "membership"
	// with the member's wall posts, follows, blocks and donations, which the other social requests add or remove;
	// /api/social/online answers the other members' profiles.
	public static class Server
	{
		const string SocialPath = "/api/social/";
		const string ClubsPath = "/api/clubs/";
		const int ClubSize = 30;
		static readonly string[] socialRequestKeys = { "user_id", "membership_id", "ser", "hsh", "fields" };
		static readonly Dictionary<string, Dictionary<string, object>> documents = new Dictionary<string, Dictionary<string, object>>();
		static readonly List<string> requests = new List<string>();
		static HttpListener listener;
		static int lastId;

		static string SavedPath
		{
			get { return Path.Combine(UnityEngine.PlayerPrefs.Folder, "GameServer.json"); }
		}

		// A running server keeps listening (a new listener would miss a request that arrives as it starts); its documents
		// start over from the saved ones.
		public static void Start(int port)
		{
			lock (documents)
			{
				documents.Clear();
				requests.Clear();
				lastId = 0;
				if (File.Exists(SavedPath))
				{
					var saved = (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(SavedPath));
					lastId = (int)(long)saved["lastId"];
					foreach (KeyValuePair<string, object> d in (Dictionary<string, object>)saved["documents"])
						documents[d.Key] = (Dictionary<string, object>)d.Value;
				}
				long start = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				foreach (KeyValuePair<string, object> d in (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "GameServer", "documents.json"))))
				{
					documents[d.Key] = (Dictionary<string, object>)d.Value;
					foreach (Dictionary<string, object> e in documents[d.Key].TryGetValue("events", out object events) ? (List<object>)events : new List<object>())
						foreach (string key in new[] { "start", "end" }.Where(e.ContainsKey))
							e[key] = start + (long)e[key];
				}
			}
			string prefix = "http://127.0.0.1:" + port + "/";
			if (listener != null && listener.Prefixes.Contains(prefix))
				return;
			Stop();
			listener = new HttpListener();
			listener.Prefixes.Add(prefix);
			listener.Start();
			HttpListener serving = listener;
			new Thread(() => Serve(serving)) { IsBackground = true }.Start();
		}

		public static void Stop()
		{
			if (listener != null)
				listener.Close();
			listener = null;
		}

		// The document kept at a path (a copy), or null.
		public static Dictionary<string, object> Get(string path)
		{
			lock (documents)
			{
				Dictionary<string, object> document;
				return documents.TryGetValue(path, out document) ? new Dictionary<string, object>(document) : null;
			}
		}

		// Puts a document at a path, as the server's own data (the knobs, the tournaments ...).
		public static void Put(string path, Dictionary<string, object> document)
		{
			lock (documents)
				documents[path] = new Dictionary<string, object>(document);
		}

		public static string[] Paths()
		{
			lock (documents)
				return documents.Keys.ToArray();
		}

		// Every request so far, "METHOD /path {parameters}".
		public static string[] Requests()
		{
			lock (documents)
				return requests.ToArray();
		}

		static void Serve(HttpListener serving)
		{
			while (serving.IsListening)
			{
				try
				{
					Answer(serving.GetContext());
				}
				catch (HttpListenerException)
				{
				}
				catch (System.ObjectDisposedException)
				{
				}
			}
		}

		static void Answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			string method = request.Headers["X-HTTP-Method-Override"] ?? request.HttpMethod;
			string path = request.Url.AbsolutePath;
			var parameters = Json.Deserialize(new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd()) as Dictionary<string, object>
				?? new Dictionary<string, object>();
			foreach (string key in request.QueryString.AllKeys.Where(k => k != null))
				parameters[key] = Json.Deserialize(request.QueryString[key]) ?? request.QueryString[key];
			Dictionary<string, object> answer;
			lock (documents)
			{
				requests.Add(method + " " + path + " " + Json.Serialize(parameters));
				answer = path.StartsWith(SocialPath) ? Social(method, path.Substring(SocialPath.Length), parameters)
					: path == ClubsPath + "sync" ? Club(parameters) : Document(method, path, parameters);
				File.WriteAllText(SavedPath, Json.Serialize(new Dictionary<string, object> { { "lastId", lastId }, { "documents", documents } }));
			}
			byte[] body = Encoding.UTF8.GetBytes(Json.Serialize(answer));
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		static Dictionary<string, object> Document(string method, string path, Dictionary<string, object> parameters)
		{
			Dictionary<string, object> document;
			documents.TryGetValue(path, out document);
			if (method == "DELETE")
			{
				documents.Remove(path);
				document = null;
			}
			else if (method != "GET")
			{
				if (document == null)
					documents[path] = document = new Dictionary<string, object> { { "id", (++lastId).ToString() } };
				foreach (KeyValuePair<string, object> p in parameters)
					document[p.Key] = p.Value;
			}
			var answer = document == null ? new Dictionary<string, object>() : new Dictionary<string, object>(document);
			answer["success"] = true;
			return answer;
		}

		static Dictionary<string, object> Club(Dictionary<string, object> parameters)
		{
			var answer = new Dictionary<string, object> { { "success", true } };
			if (!parameters.TryGetValue("user_id", out object u))
				return answer;
			string user = u.ToString();
			List<Dictionary<string, object>> clubs = documents.Where(d => d.Key.StartsWith(ClubsPath + "club/")).Select(d => d.Value).ToList();
			Dictionary<string, object> club = clubs.FirstOrDefault(c => ((Dictionary<string, object>)c["members"]).ContainsKey(user));
			if (club == null && parameters.ContainsKey("join"))
			{
				club = clubs.LastOrDefault(c => ((Dictionary<string, object>)c["members"]).Count < ClubSize);
				if (club == null)
					documents[ClubsPath + "club/" + (clubs.Count + 1)] = club = new Dictionary<string, object>
						{ { "public_id", (clubs.Count + 1).ToString() }, { "name", "Club " + (clubs.Count + 1) }, { "members", new Dictionary<string, object>() } };
			}
			if (club == null)
				return answer;
			var members = (Dictionary<string, object>)club["members"];
			members[user] = new Dictionary<string, object> { { "m_id", user }, { "name", parameters["name"] }, { "avatar", parameters["avatar"] }, { "contribution", parameters["contribution"] } };
			System.Func<Dictionary<string, object>, decimal> points = c => ((Dictionary<string, object>)c["members"]).Values
				.Sum(m => decimal.Parse(((Dictionary<string, object>)m)["contribution"].ToString(), System.Globalization.CultureInfo.InvariantCulture));
			answer["club"] = new Dictionary<string, object>
			{
				{ "public_id", club["public_id"] }, { "name", club["name"] }, { "points", points(club) }, { "rank", 1 + clubs.Count(c => points(c) > points(club)) },
				{ "members", members.Select(m => (object)new Dictionary<string, object>((Dictionary<string, object>)m.Value) { ["me"] = m.Key == user }).ToList() },
			};
			return answer;
		}

		static Dictionary<string, object> Social(string method, string socialObject, Dictionary<string, object> parameters)
		{
			string user = parameters.TryGetValue("user_id", out object u) ? u.ToString() : "";
			string member = parameters.TryGetValue("membership_id", out object m) && m != null && m.ToString() != "me" ? m.ToString() : user;
			var answer = new Dictionary<string, object> { { "success", true } };
			string what = socialObject.Split('/')[0];
			if (what == "profile")
			{
				string path = SocialPath + "profile/" + member;
				Dictionary<string, object> profile;
				if (!documents.TryGetValue(path, out profile))
				{
					if (method == "GET")
						return new Dictionary<string, object> { { "success", false } };
					documents[path] = profile = new Dictionary<string, object> { { "name", "Player" } };
				}
				if (method != "GET")
					foreach (KeyValuePair<string, object> p in parameters.Where(p => !socialRequestKeys.Contains(p.Key)))
						profile[p.Key] = p.Value;
				answer["membership"] = Membership(profile, member, member == user);
				Relations(answer, user, member);
			}
			else if (what == "online")
				answer["online"] = documents.Where(d => d.Key.StartsWith(SocialPath + "profile/") && d.Key != SocialPath + "profile/" + user)
					.Select(d => (object)Membership(d.Value, d.Key.Substring(SocialPath.Length + 8), false)).ToList();
			else if (what == "wall_posts" && method == "POST")
				List("wall_posts", member).Add(new Dictionary<string, object> { { "poster", user }, { "message", parameters["message"] }, { "timestamp", (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() } });
			else if (what == "donations" && method == "POST")
				List("donations", member).Add(new Dictionary<string, object> { { "donor", user }, { "uncollected", parameters["amount"] } });
			else if (what == "donations" && method == "DELETE")
				List("donations", user).ForEach(d => ((Dictionary<string, object>)d)["collected"] = true);
			else if (what == "follows" || what == "blocks")
			{
				List<object> list = List(what, user);
				list.Remove(member);
				if (method == "POST")
					list.Add(member);
			}
			return answer;
		}

		// A member's relations as the profile answer lists them: ids, with "me" for the asking player's own, and the
		// memberships of every member named.
		static void Relations(Dictionary<string, object> answer, string user, string member)
		{
			var named = new HashSet<string>();
			System.Func<object, object> id = i =>
			{
				named.Add(i.ToString());
				return i.ToString() == user ? "me" : i.ToString();
			};
			List<object> donations = List("donations", member);
			answer["followers"] = documents.Where(d => d.Key.StartsWith(SocialPath + "follows/") && ((List<object>)d.Value["list"]).Contains(member))
				.Select(d => id(d.Key.Substring(SocialPath.Length + 8))).ToList();
			answer["following"] = List("follows", member).Select(f => (object)new Dictionary<string, object> { { "following", id(f) } }).ToList();
			answer["wall_posts"] = List("wall_posts", member).Cast<Dictionary<string, object>>()
				.Select(w => (object)new Dictionary<string, object>(w) { ["poster"] = id(w["poster"]) }).ToList();
			answer["monthly_donors"] = donations.Cast<Dictionary<string, object>>().GroupBy(d => d["donor"].ToString())
				.Select(g => (object)new Dictionary<string, object> { { "donor", id(g.Key) }, { "monthly", g.Sum(d => decimal.Parse(d["uncollected"].ToString())) } }).ToList();
			if (member == user)
			{
				answer["blocked"] = List("blocks", user).Select(id).ToList();
				answer["uncollected_donations"] = donations.Cast<Dictionary<string, object>>().Where(d => !d.ContainsKey("collected"))
					.Select(d => (object)new Dictionary<string, object>(d) { ["donor"] = id(d["donor"]) }).ToList();
			}
			answer["related_memberships"] = named.Where(n => n != user)
				.Select(n => (object)Membership(documents.TryGetValue(SocialPath + "profile/" + n, out var p) ? p : new Dictionary<string, object>(), n, false)).ToList();
		}

		// The list kept for a member under one social object (wall posts on their wall, members they follow or block,
		// donations they received).
		static List<object> List(string socialObject, string member)
		{
			string path = SocialPath + socialObject + "/" + member;
			if (!documents.ContainsKey(path))
				documents[path] = new Dictionary<string, object> { { "list", new List<object>() } };
			return (List<object>)documents[path]["list"];
		}

		static Dictionary<string, object> Membership(Dictionary<string, object> profile, string member, bool me)
		{
			return new Dictionary<string, object>(profile) { ["m_id"] = member, ["me"] = me };
		}
	}
}
