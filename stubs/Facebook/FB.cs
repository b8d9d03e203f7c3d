// Stand-in for the Facebook SDK for Unity (Facebook.Unity): signs in one local user from settings and answers the Graph queries about that user.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
	}

	public interface IAppLinkResult : IResult
	{
		string Url { get; }
	}

	class Result : ILoginResult, IGraphResult, IAppLinkResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string RawResult { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; }
		public string Url { get; set; }

		public Result(Dictionary<string, object> dict, string error = null)
		{
			ResultDictionary = dict;
			Error = error;
			RawResult = error ?? JsonSerializer.Serialize(dict);
		}
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; internal set; }
		public string TokenString { get; internal set; }
		public IEnumerable<string> Permissions { get; internal set; }
	}

	public static class Utilities
	{
		/// <summary>The value under key when the dictionary has one of type T.</summary>
		public static bool TryGetValue<T>(IDictionary<string, object> dictionary, string key, out T value)
		{
			object o;
			if (dictionary != null && dictionary.TryGetValue(key, out o) && o is T)
			{
				value = (T)o;
				return true;
			}
			value = default(T);
			return false;
		}
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		static string Setting(string name, string fallback)
		{
			string v = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(v) ? fallback : v;
		}

		static string UserId { get { return Setting("FB_USER_ID", "100000000000001"); } }
		static string UserName { get { return Setting("FB_USER_NAME", "Local Player"); } }

		/// <summary>FB_FRIENDS: comma list of id:name.</summary>
		static List<object> Friends()
		{
			return Setting("FB_FRIENDS", "100000000000002:Friend One,100000000000003:Friend Two")
				.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(f => f.Split(new[] { ':' }, 2))
				.Select(p => (object)new Dictionary<string, object> { { "id", p[0].Trim() }, { "name", p.Length > 1 ? p[1].Trim() : p[0].Trim() } })
				.ToList();
		}

		/// <summary>
		/// Sets IsInitialized and calls onInitComplete at once. onHideUnity is never called, unlike
		/// the SDK, which calls it when its own UI covers or leaves the game.
		/// </summary>
		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			LogIn(permissions, callback);
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			LogIn(permissions, callback);
		}

		/// <summary>
		/// No dialog and no cancel: read and publish logins both land here and complete inside the
		/// call for the FB_USER_ID user. The SDK, by contrast, shows a login dialog and answers
		/// later, possibly with a cancel.
		/// </summary>
		static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			// A user keeps what was granted before; another user starts afresh.
			List<string> granted = (AccessToken.CurrentAccessToken == null || AccessToken.CurrentAccessToken.UserId != UserId ? new List<string>() : AccessToken.CurrentAccessToken.Permissions.ToList());
			// FB_DECLINED: comma list of permissions the user declines in the login dialog.
			granted.AddRange(permissions.Except(granted).Except(Setting("FB_DECLINED", "").Split(',')));
			AccessToken.CurrentAccessToken = new AccessToken { UserId = UserId, TokenString = "local-token-" + UserId, Permissions = granted };
			UnityEngine.Debug.Log("FB: logged in as " + UserId + " (" + UserName + ")");
			if (callback != null) callback(new Result(new Dictionary<string, object> { { "user_id", UserId }, { "access_token", AccessToken.CurrentAccessToken.TokenString }, { "permissions", string.Join(",", granted) } }));
		}

		/// <summary>Answers "me?fields=..." (id, name, picture..., friends...) for the signed-in user.</summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			// The method argument is ignored and only the me path is answered; any other path
			// gives an error result, where the Graph API would serve it.
			string[] parts = query.Split(new[] { '?' }, 2);
			Result r;
			if (!IsLoggedIn)
			{
				r = new Result(null, "not logged in");
			}
			else if (parts[0].Trim('/') != "me")
			{
				r = new Result(null, "unsupported Graph path: " + parts[0]);
			}
			else
			{
				Dictionary<string, object> me = new Dictionary<string, object>();
				string fields = parts.Length > 1 ? parts[1].Replace("fields=", "") : "id,name";
				foreach (string field in TopLevel(fields))
				{
					string name = field.Split('.', '(')[0];
					if (name == "id") me["id"] = UserId;
					else if (name == "name") me["name"] = UserName;
					else if (name == "picture") me["picture"] = new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", Server() + "/fb/" + UserId + "/picture.png" }, { "is_silhouette", false } } } };
					else if (name == "friends" && AccessToken.CurrentAccessToken.Permissions.Contains("user_friends"))
					{
						List<object> friends = Friends();
						me["friends"] = new Dictionary<string, object> { { "data", friends }, { "summary", new Dictionary<string, object> { { "total_count", friends.Count } } } };
					}
				}
				if (!me.ContainsKey("id")) me["id"] = UserId;
				r = new Result(me);
			}
			if (callback != null) callback(r);
		}

		static IEnumerable<string> TopLevel(string fields)
		{
			int depth = 0, start = 0;
			for (int i = 0; i <= fields.Length; i++)
			{
				if (i == fields.Length || (fields[i] == ',' && depth == 0))
				{
					yield return fields.Substring(start, i - start).Trim();
					start = i + 1;
				}
				else if (fields[i] == '(') depth++;
				else if (fields[i] == ')') depth--;
			}
		}

		static string Server()
		{
			return Setting("GAME_SERVER", "http://127.0.0.1:4567").TrimEnd('/');
		}

		/// <summary>No deep link: calls back at once with an empty Url.</summary>
		public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
		{
			Result r = new Result(new Dictionary<string, object>());
			r.Url = string.Empty;
			if (callback != null) callback(r);
		}

		public static class Mobile
		{
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null)
			{
				// Only logs; the SDK opens an invite dialog.
				UnityEngine.Debug.Log("FB: app invite " + appLinkUrl + " " + previewImageUrl);
			}
		}
	}
}
