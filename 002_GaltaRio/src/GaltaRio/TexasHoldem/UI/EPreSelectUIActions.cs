/*
 * Lists pre-selected actions with explicit values 0 to 7, with PreSelectNone as zero.
 */
namespace GaltaRio.TexasHoldem.UI
{
	public enum EPreSelectUIActions
	{
		PreSelectNone 	= 0,
		PreSelectFold = 1,
		PreSelectCheckFold	=2,
		PreSelctCheck = 3,
		PreSelectCallAny	=4,
		PreSelectCall =5,
		PreSelectAllIn =6,
		PreSelectAll=7
	}
}
