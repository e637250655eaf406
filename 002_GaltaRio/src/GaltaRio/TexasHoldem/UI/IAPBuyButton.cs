/*
 * A THButton subtype used as an IAP item's buy button.
 */
namespace GaltaRio.TexasHoldem.UI
{
    class IAPBuyButton : THButton
    {
    }
}
