// Stand-in for the Facebook SDK (FB, FBResult, Facebook.HttpMethod, Facebook.MiniJSON), a sign-in
// service that is not rebuilt. It keeps one user (FacebookUser) whose login, permissions, friends
// and answers the host sets, and answers Init, Login, API and AppRequest from that state and the
// request, as JSON text, on a later frame as the real SDK does.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Facebook;
using UnityEngine;

public delegate void InitDelegate();
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }

	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}
}

public static class FB
{
	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get { return FacebookUser.LoggedIn; } }

	static void Answer(FacebookDelegate callback, FBResult result)
	{
		Engine.Print("[facebook] answer: " + (result.Error ?? result.Text));
		FacebookAnswers.Queue(() => { if (callback != null) callback(result); });
	}

	static FBResult Json(object value)
	{
		return new FBResult(JsonSerializer.Serialize(value));
	}

	static FBResult Failure(string message)
	{
		return new FBResult(JsonSerializer.Serialize(new { error = new { message = message } }), message);
	}

	public static void Init(InitDelegate onInitComplete)
	{
		Engine.Print("[facebook] init");
		FacebookAnswers.Queue(() =>
		{
			IsInitialized = true;
			onInitComplete();
		});
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		Engine.Print("[facebook] login " + scope);
		if (FacebookUser.RefusesLogin)
		{
			Answer(callback, Json(new { is_logged_in = false, cancelled = true }));
			return;
		}
		FacebookUser.LoggedIn = true;
		foreach (string permission in ("public_profile," + scope).Split(','))
		{
			if (permission.Length > 0 && !FacebookUser.Refused.Contains(permission) && !FacebookUser.Granted.Contains(permission))
			{
				FacebookUser.Granted.Add(permission);
			}
			else if (FacebookUser.Refused.Contains(permission) && !FacebookUser.Declined.Contains(permission))
			{
				FacebookUser.Declined.Add(permission);
			}
		}
		Answer(callback, Json(new { is_logged_in = true, user_id = FacebookUser.Id, granted_permissions = FacebookUser.Granted }));
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, object formData = null)
	{
		Engine.Print("[facebook] " + method + " " + query);
		// This stub answers only the permissions, invitable friends, photos and feed paths. Any
		// other query fails with an unsupported-request error, whereas the real SDK sends it on to
		// the Graph API.
		string path = query.Split('?')[0];
		if (FacebookUser.FailsWith != null) Answer(callback, Failure(FacebookUser.FailsWith));
		else if (!FacebookUser.LoggedIn) Answer(callback, Failure("An active access token must be used to query information about the current user."));
		else if (path == "/me/permissions")
		{
			Answer(callback, Json(new { data = FacebookUser.Granted.Select(p => new { permission = p, status = "granted" })
				.Concat(FacebookUser.Declined.Select(p => new { permission = p, status = "declined" })) }));
		}
		else if (path.EndsWith("/me/invitable_friends") && method == HttpMethod.GET)
		{
			int limit = query.Contains("limit=") ? int.Parse(query.Substring(query.IndexOf("limit=") + 6).Split('&')[0]) : 25;
			Answer(callback, Json(new
			{
				data = FacebookUser.Friends.Take(limit).Select(f => new { id = f.id, name = f.name, picture = new { data = new { url = f.picture } } })
			}));
		}
		else if ((path == "/me/photos" || path == "/me/feed") && method == HttpMethod.POST)
		{
			if (!FacebookUser.Granted.Contains("publish_actions"))
			{
				Answer(callback, Failure("(#200) Requires extended permission: publish_actions"));
				return;
			}
			WWWForm form = formData as WWWForm;
			Dictionary<string, string> fields = form != null ? form.fields : (Dictionary<string, string>)formData;
			string post = path + ": " + fields["message"];
			if (form != null && form.binaryData.ContainsKey("image")) post += " (image, " + form.binaryData["image"].Length + " bytes)";
			FacebookUser.Posts.Add(post);
			string id = FacebookUser.Posts.Count.ToString();
			Engine.Print("[facebook] posted " + post);
			Answer(callback, path == "/me/photos" ? Json(new { id = id, post_id = FacebookUser.Id + "_" + id }) : Json(new { id = FacebookUser.Id + "_" + id }));
		}
		else Answer(callback, Failure("Unsupported request: " + method + " " + query));
	}

	/// <summary>The request dialog: to the ids given, or, with none, the user picks all friends in the selector.</summary>
	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
		int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		string[] recipients = to ?? FacebookUser.Friends.Select(f => f.id).ToArray();
		Engine.Print("[facebook] app request \"" + title + "\" to " + (to == null ? "the friend selector" : string.Join(",", to)));
		if (FacebookUser.FailsWith != null) Answer(callback, Failure(FacebookUser.FailsWith));
		else if (!FacebookUser.LoggedIn) Answer(callback, Failure("User is not logged in"));
		else if (FacebookUser.CancelsDialogs || recipients.Length == 0) Answer(callback, Json(new { cancelled = true }));
		else
		{
			FacebookUser.Requests.Add(recipients);
			Answer(callback, Json(new { request = FacebookUser.Requests.Count.ToString(), to = recipients }));
		}
	}
}

/// <summary>Delivers the SDK's answers one frame after they were asked for.</summary>
public class FacebookAnswers : MonoBehaviour
{
	static FacebookAnswers runner;
	readonly List<KeyValuePair<int, System.Action>> pending = new List<KeyValuePair<int, System.Action>>();

	internal static void Queue(System.Action answer)
	{
		if (runner == null)
		{
			GameObject go = new GameObject("[Facebook]");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<FacebookAnswers>();
		}
		runner.pending.Add(new KeyValuePair<int, System.Action>(Time.frameCount, answer));
	}

	void Update()
	{
		foreach (KeyValuePair<int, System.Action> answer in pending.ToArray())
		{
			if (answer.Key >= Time.frameCount) continue;
			pending.Remove(answer);
			answer.Value();
		}
	}
}

namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public class FBAppRequestsFilterGroup
	{
		public string name;
		public List<string> userIds;

		public FBAppRequestsFilterGroup(string name, List<string> userIds)
		{
			this.name = name;
			this.userIds = userIds;
		}
	}

	/// <summary>The signed-in user the stand-in answers for; the host sets it.</summary>
	public static class FacebookUser
	{
		public class Friend
		{
			public string id;
			public string name;
			public string picture;
		}

		public static string Id = "100";
		public static bool LoggedIn;
		public static bool RefusesLogin;
		public static bool CancelsDialogs;
		/// <summary>When set, every request answers with this error.</summary>
		public static string FailsWith;
		public static readonly List<string> Granted = new List<string>();
		/// <summary>Permissions the user refuses when a login asks for them.</summary>
		public static readonly List<string> Refused = new List<string>();
		/// <summary>Refused permissions a login has asked for; the permissions list shows them as declined.</summary>
		public static readonly List<string> Declined = new List<string>();
		public static readonly List<Friend> Friends = new List<Friend>();
		public static readonly List<string> Posts = new List<string>();
		public static readonly List<string[]> Requests = new List<string[]>();

		/// <summary>Friends f1..fN, each with the picture at the URL given.</summary>
		public static void SetFriends(int count, string picture)
		{
			Friends.Clear();
			for (int i = 1; i <= count; i++)
			{
				Friends.Add(new Friend { id = "f" + i, name = "Friend " + i, picture = picture });
			}
		}

		public static void Reset()
		{
			LoggedIn = RefusesLogin = CancelsDialogs = false;
			FailsWith = null;
			Granted.Clear();
			Refused.Clear();
			Declined.Clear();
			Friends.Clear();
			Posts.Clear();
			Requests.Clear();
		}
	}
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		/// <summary>Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, numbers long or double.</summary>
		public static object Deserialize(string json)
		{
			// A null string throws here, whereas MiniJSON's Deserialize returns null for null
			// input.
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				return Convert(doc.RootElement);
			}
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Convert(p.Value);
					return dict;
				case JsonValueKind.Array:
					return e.EnumerateArray().Select(Convert).ToList();
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long l;
					return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
