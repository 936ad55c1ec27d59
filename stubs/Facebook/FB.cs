// Stand-in for the Facebook SDK for Unity: a local sign-in with a fixed test user that records each call in FB.Calls.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET
	}

	public interface IResult
	{
		string Error { get; }
		string RawResult { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
	}

	public interface IAppRequestResult : IResult
	{
	}

	class Result : ILoginResult, IGraphResult, IAppRequestResult
	{
		public string Error { get; set; }
		public string RawResult { get; set; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken;

		public string UserId { get; private set; }

		public AccessToken(string userId)
		{
			UserId = userId;
		}
	}

	public static class FB
	{
		public static string testUserId = "1000";
		public static string testFirstName = "Test";
		public static string testLastName = "Player";
		public static List<string> testFriendIds = new List<string>();
		public static readonly List<string> Calls = new List<string>();
		static int requests;

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		public static void Init(Action onInitComplete, Action<bool> onHideUnity, string appId)
		{
			Calls.Add("Init " + appId);
			// Here onInitComplete runs at once, before Init returns, whereas the Facebook SDK
			// calls it later, once initialization has finished.
			if (onInitComplete != null)
				onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Calls.Add("LogInWithReadPermissions " + string.Join(",", permissions));
			// Every login here succeeds at once as testUserId, with no dialog and whatever
			// permissions are asked, whereas the SDK shows a login dialog and answers later.
			AccessToken.CurrentAccessToken = new AccessToken(testUserId);
			if (callback != null)
				callback(new Result());
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			Calls.Add("API " + method + " " + query);
			string path = query.Split('?')[0];
			var result = new Result();
			if (!IsLoggedIn)
				result.Error = "Not logged in";
			else if (path == "/me")
				result.RawResult = MiniJSON.Json.Serialize(new Dictionary<string, object>
				{
					{ "id", testUserId },
					{ "first_name", testFirstName },
					{ "last_name", testLastName },
					{ "picture", new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "is_silhouette", true } } } } }
				});
			else if (path == "/me/friends" || path == "/me/invitable_friends")
				result.RawResult = MiniJSON.Json.Serialize(new Dictionary<string, object> { { "data", testFriendIds.ConvertAll(id => new Dictionary<string, object> { { "id", id } }) } });
			else
				result.Error = "Unknown path " + path;
			if (callback != null)
				callback(result);
		}

		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			string recipients = string.Join(",", to ?? new string[0]);
			Calls.Add("AppRequest " + message + " to=" + recipients);
			var answer = new Dictionary<string, object> { { "request", (++requests).ToString() } };
			if (recipients.Length > 0)
				answer["to"] = recipients;
			if (callback != null)
				callback(new Result { RawResult = MiniJSON.Json.Serialize(answer) });
		}
	}
}
