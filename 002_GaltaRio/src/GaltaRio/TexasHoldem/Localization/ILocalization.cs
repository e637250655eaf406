namespace GaltaRio.TexasHoldem.Localization
{
	/// <summary>
	/// Marks a localization source.
	/// </summary>
	public interface ILocalization
	{
	}
}
