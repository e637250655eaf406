namespace GaltaRio.TexasHoldem
{
	/// <summary>
	/// A player seated at a table.
	/// </summary>
	public interface ITHPlayer
	{
	}
}
