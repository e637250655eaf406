/*
 * Names the in-game menu buttons, with None as the implicit zero value.
 */
namespace GaltaRio.TexasHoldem.UI
{
	public enum EInGameUIButtons
	{
		None,
		Back,
		BuyChips,
		Chat,
		Social,
        ShowInvite,
        Invite,
		Tip,
        TableInfo
	}
}
