// Stands in for the Facebook SDK's AccessToken: the token of the signed-in user.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public class AccessToken
	{
		public AccessToken(string tokenString, string userId, IEnumerable<string> permissions)
		{
			TokenString = tokenString;
			UserId = userId;
			Permissions = permissions;
		}

		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; private set; }
		public string UserId { get; private set; }
		public IEnumerable<string> Permissions { get; private set; }
	}
}
