namespace GaltaRio.TexasHoldem.UI
{
	/// <summary>
	/// Connecting screen. Progress is a fraction, e.g. 0.5 when halfway.
	/// </summary>
	public interface IConnectingUI : IUIImplementor
	{
		// text of the tip
		string TipText{get;set;}
		// text for the level of user
		string LevelText {get;set;}
		// progress fraction of the connection progress
		float Progress {get;set;}
		
	}
}
