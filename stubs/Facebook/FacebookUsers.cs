// Stands in for the Facebook accounts behind the Facebook SDK: the users the sign-in stand-in knows, read from a
// setting (GALTARIO_FACEBOOK_USERS: a JSON file, default 002_GaltaRio/data/facebook_users.json; GALTARIO_FACEBOOK_USER:
// the id that signs in, overriding the file's "signin"; an empty id makes the sign-in dialog report a cancel), and the
// access tokens handed out to them.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Facebook.Unity
{
	public static class FacebookUsers
	{
		public class User
		{
			public string id;
			public string first_name = string.Empty;
			public string last_name = string.Empty;
			public string gender = string.Empty;
			public string picture;
			public bool installed = true;
			public List<string> friends = new List<string>();

			public string FullName { get { return (first_name + " " + last_name).Trim(); } }
		}

		private class Settings
		{
			public string signin;
			public List<User> users = new List<User>();
		}

		private static readonly object s_lock = new object();
		private static string s_usersFile;
		private static Settings s_settings;
		private static readonly Dictionary<string, string> s_tokens = new Dictionary<string, string>();

		public static string UsersFile
		{
			get
			{
				if (s_usersFile != null)
					return s_usersFile;
				string path = Environment.GetEnvironmentVariable("GALTARIO_FACEBOOK_USERS");
				return string.IsNullOrEmpty(path) ? Path.Combine(DataDirectory(), "facebook_users.json") : path;
			}
			set
			{
				lock (s_lock)
				{
					s_usersFile = value;
					s_settings = null;
				}
			}
		}

		/// <summary>The user the sign-in dialog signs in; null or empty means the user cancels it.</summary>
		public static string SignInUserId
		{
			get { return Load().signin; }
			set { Load().signin = value; }
		}

		public static User Find(string a_id)
		{
			return a_id == null ? null : Load().users.Find(u => u.id == a_id);
		}

		public static List<User> FriendsOf(string a_id)
		{
			User user = Find(a_id);
			List<User> friends = new List<User>();
			if (user != null)
			{
				foreach (string friendId in user.friends)
				{
					User friend = Find(friendId);
					if (friend != null)
						friends.Add(friend);
				}
			}
			return friends;
		}

		internal static string IssueToken(string a_userId)
		{
			string token = "FBTOKEN" + Guid.NewGuid().ToString("N");
			lock (s_lock)
				s_tokens[token] = a_userId;
			return token;
		}

		/// <summary>Whose access token this is, or null when the stand-in never handed it out.</summary>
		public static string UserIdOfToken(string a_token)
		{
			string id;
			lock (s_lock)
				return a_token != null && s_tokens.TryGetValue(a_token, out id) ? id : null;
		}

		private static Settings Load()
		{
			lock (s_lock)
			{
				if (s_settings == null)
				{
					string file = UsersFile;
					s_settings = File.Exists(file) ? JsonConvert.DeserializeObject<Settings>(File.ReadAllText(file)) : new Settings();
					string signIn = Environment.GetEnvironmentVariable("GALTARIO_FACEBOOK_USER");
					if (signIn != null)
						s_settings.signin = signIn;
				}
				return s_settings;
			}
		}

		private static string DataDirectory()
		{
			string dir = Environment.GetEnvironmentVariable("GALTARIO_DATA");
			return !string.IsNullOrEmpty(dir) ? dir : Path.Combine(UnityEngine.EngineLoop.RepositoryRoot ?? Environment.CurrentDirectory, "002_GaltaRio", "data");
		}
	}
}
