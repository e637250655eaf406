/*
 * Lists seat position markers, with None as the zero default.
 */
namespace GaltaRio.TexasHoldem.UI
{
    public enum ButtonType
    {
        None,
        Dealer,
        SB,
        BB,
        UTG,
    }

}
