namespace GaltaRio.TexasHoldem.Localization
{
	/// <summary>
	/// The localized text of a key.
	/// </summary>
	public static class LocalizationManager
	{
		public static string Get(string a_key)
		{
			return LocalizationBase<string, TextData>.Get(a_key);
		}
	}
}
