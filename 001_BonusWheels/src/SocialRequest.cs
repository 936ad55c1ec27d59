/*
 * Describes one call to the social REST service: an action and an object name that together pick
 * the HTTP verb and the URL under a base address, plus a parameter dictionary. Callers set
 * MemberId before RequestParams, because the RequestParams setter copies the member id in at that
 * moment. Serialize then adds a serializer value and an MD5 checksum, and BuildFieldsParam may add
 * a list of extra fields, which the checksum skips. Execute sends the request, and
 * OnRequestResponse marks it finished and passes the reply to SocialManager.ProcessRequest.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Linq;
using System.Text;

#pragma warning disable 168 // Disable "defined but not used" warning

/// <summary>
/// SocialRequest
/// </summary>
public class SocialRequest
{
	/// <summary>
	/// Keys left out of the checksum: the fields list and the checksum itself.
	/// </summary>
	private static readonly HashSet<string> excludedHashParams = new HashSet<string>() { "fields", "hsh" };
	/// <summary>
	/// Only these objects get a fields parameter in BuildFieldsParam.
	/// </summary>
	private static readonly HashSet<SocialObject> objectsWithFields = new HashSet<SocialObject> { SocialObject.profile, SocialObject.migrate };
	private static readonly HashSet<SocialObject> alwaysAllowedObjects = new HashSet<SocialObject> { SocialObject.reset, SocialObject.migrate };

	private string baseUrl;

	public SocialAction action;
	public SocialObject socialObject;
	public DateTime syncTime = DateTime.UtcNow;

	public bool success;
	/// <summary>
	/// True from construction until OnRequestResponse runs.
	/// </summary>
	public bool pending = true;

	private Player player;
	private string memberId;
	private Dictionary<string, object> requestParams;

	public SocialRequest(Player player, string baseUrl, SocialAction action, SocialObject socialObject)
	{
		if (player == null) throw new Exception("Can't create SocialRequest with null player.");
		if (string.IsNullOrEmpty(baseUrl)) throw new Exception("Can't execute a request with empty base url.");

		this.player = player;
		this.baseUrl = baseUrl;
		this.action = action;
		this.socialObject = socialObject;
	}

	public string MemberId
	{
		get { return memberId; }
        // Null or empty ids are stored as "me", the local player, which BuildFieldsParam checks
        // for.
        set { memberId = (string.IsNullOrEmpty(value) ? "me" : value); }
	}

	public Dictionary<string, object> RequestParams
	{
		get { return requestParams; }
		set
		{
			// A null assignment becomes an empty dictionary, so Serialize and BuildFieldsParam can
			// add keys. The player id and member id are added only if the caller did not supply
			// them.
			requestParams = value ?? new Dictionary<string, object>(); // hashing depends on an empty dictionary
			if (!requestParams.ContainsKey("user_id")) requestParams.Add("user_id", player.id);
			if (!requestParams.ContainsKey("membership_id")) requestParams.Add("membership_id", memberId);
		}
	}

	public string HashParameter
	{
		get
		{
			if (requestParams == null)  return null;
			return requestParams.ContainsKey("hsh") ? requestParams["hsh"].ToString() : null;
		}
	}

	/// <summary>
	/// Exclude online and self create requests
	/// </summary>
	/// <returns><c>true</c>, if serialize request should be called, <c>false</c> otherwise.</returns>
	public bool ShouldSerializeRequest()
	{
		// Online requests and profile creation get no "ser" or "hsh" keys.
		if (socialObject == SocialObject.online) return false;
		if (socialObject == SocialObject.profile && action == SocialAction.CREATE) return false;
		return true;
	}

    public void Serialize(int serializerParam)
	{
		if (!ShouldSerializeRequest()) return;

		// Serialize needs RequestParams set first and must run at most once per request, because a
		// second "hsh" Add would throw on the duplicate key.
		if(!requestParams.ContainsKey("ser"))
			requestParams.Add("ser",serializerParam);

		// Values are hashed in sorted key order and joined with no separator. For user_id "u1",
		// membership_id "me" and ser 3, the hashed text is "me3u1".
		var keysToHash = new List<string>(requestParams.Keys.Where(delegate(string param) { return !excludedHashParams.Contains(param); }));
		keysToHash.Sort();
		
		var strb = new StringBuilder();
		
		foreach (string param in keysToHash)
			strb.Append(requestParams[param].ToString());

		requestParams.Add("hsh", SocialManager.Md5Sum(strb.ToString()));

	}

	public void BuildFieldsParam(bool socialEnabled)
	{
		// Profile and migrate only. Other objects get no fields key.
		if (!objectsWithFields.Contains(socialObject)) return;

		var fields = new List<string>();

        // "ambassador" is asked for whenever this availability check passes, even with social
        // features off.
        if (FD.IsAvailable<AmbassadorManager>())
        {
            fields.Add("ambassador");
        }

		// With social off, the list holds at most the ambassador entry and may be empty.
		if (!socialEnabled)
		{
			requestParams.Add("fields", fields);
			return;
		}
		
		fields.Add("followers");
		fields.Add("following");
		fields.Add("wall_posts");
		fields.Add("donations");
		
		// if player is self fetch the blocked list and blockers lists
		if (memberId == "me")
		{
			fields.Add("blocked");
			fields.Add("blockers");
		}
		
		requestParams.Add("fields", fields);
	}

	/**
	 *  Executes the request over the wire.
	 */
	public void Execute()
	{
		switch (action)
		{
		case SocialAction.GET:
			// The URL is the base address followed directly by the object name, so any separator
			// must already end baseUrl.
			App.ApiRequester.DoGet(string.Format("{0}{1}", baseUrl, socialObject.ToString()), OnRequestResponse, false, false, requestParams);
			break;
		case SocialAction.CREATE:
			App.ApiRequester.DoPost(string.Format("{0}{1}", baseUrl, socialObject.ToString()), requestParams, OnRequestResponse, requestTimeOutSec: 10);
			break;
		case SocialAction.UPDATE:
			// Profile and reset updates use PUT. Updates to any other object are sent as POST.
			if (socialObject == SocialObject.profile || socialObject == SocialObject.reset)
			{
				App.ApiRequester.DoPut(string.Format("{0}{1}", baseUrl, socialObject.ToString()), requestParams, OnRequestResponse, requestTimeOutSec: 10);
			}
			else
			{
				App.ApiRequester.DoPost(string.Format("{0}{1}", baseUrl, socialObject.ToString()), requestParams, OnRequestResponse, requestTimeOutSec: 10);
			}
			break;
		case SocialAction.DELETE:
			// Delete adds the "timestamp" parameter, or 1 when there is none, as the last path
			// segment.
			App.ApiRequester.DoDelete(string.Format("{0}{1}/{2}", baseUrl, socialObject.ToString(), requestParams.ContainsKey("timestamp") ? requestParams["timestamp"] : 1), OnRequestResponse, requestTimeOutSec: 10, reqParams: requestParams);
			break;
		}
	}

	public bool AlwaysAllowed()
	{
		// True only for reset and migrate requests.
		return alwaysAllowedObjects.Contains(socialObject);
	}

	public bool SocialAllowed(bool socialAvailable)
	{
		// Profile requests are allowed even when social features are unavailable.
		return socialAvailable || socialObject == SocialObject.profile;
	}

	public void OnRequestResponse(string method, Dictionary<string, object> responseData)
	{
		// Cleared before processing, so pending is already false while SocialManager handles the
		// reply.
		pending = false;

		SocialManager.Instance.ProcessRequest(this, responseData);
	}

	public override string ToString()
	{
		return string.Format("[SocialRequest action={0} socialObject={1} memberId={2}]", action.ToString(), socialObject.ToString(), memberId);
	}
}
