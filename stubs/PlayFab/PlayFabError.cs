// Stands in for the PlayFab SDK's PlayFabError and PlayFabErrorCode: the error a call hands to its error callback.
using System.Collections.Generic;

namespace PlayFab
{
	public enum PlayFabErrorCode
	{
		Success = 0,
		InvalidParams,
		NotAuthenticated,
		InvalidSessionTicket,
		AccountNotFound,
		InvalidFacebookToken,
		InvalidPlatform,
		InvalidUsername,
		UserisNotValid,
		CatalogNotFound,
		CloudScriptNotFound,
		InvalidReceipt
	}

	public class PlayFabError
	{
		public int HttpCode;
		public string HttpStatus;
		public PlayFabErrorCode Error;
		public string ErrorMessage;
		public Dictionary<string, List<string>> ErrorDetails;

		public PlayFabError(PlayFabErrorCode a_code, string a_message)
		{
			Error = a_code;
			ErrorMessage = a_message;
			// Derived from the code alone, 401 or 400; the SDK copies the HTTP reply's status.
			HttpCode = a_code == PlayFabErrorCode.NotAuthenticated || a_code == PlayFabErrorCode.InvalidSessionTicket ? 401 : 400;
			HttpStatus = HttpCode == 401 ? "Unauthorized" : "BadRequest";
		}

		public override string ToString()
		{
			return Error + ": " + ErrorMessage;
		}
	}
}
