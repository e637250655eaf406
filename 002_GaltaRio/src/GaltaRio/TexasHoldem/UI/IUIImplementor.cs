/*
 * Base screen contract with show, hide and exclusive-show operations.
 */
namespace GaltaRio.TexasHoldem.UI
{
    public interface IUIImplementor
    {
        void Show();
        void Hide();
        void ShowExclusive();
    }
}
