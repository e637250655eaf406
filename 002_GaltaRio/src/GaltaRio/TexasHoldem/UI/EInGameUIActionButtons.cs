/*
 * Names the in-game action buttons; None is first, so it equals zero.
 */
namespace GaltaRio.TexasHoldem.UI
{
	public enum EInGameUIActionButtons
	{
		None,
		Check,
		Fold,
		Call,
		Raise,
		AllIn,
		Wait,
		Stand,
		RaiseAllIn,
		Tip,
	}
}
