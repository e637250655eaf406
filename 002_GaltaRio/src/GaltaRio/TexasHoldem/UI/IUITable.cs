/*
 * Table view contract holding the pot as text and as a long, the seat slots, community cards
 * addressed by index, and a hand-strength value for the local player.
 */
using GaltaRio.ToolBox.CardUtils;
namespace GaltaRio.TexasHoldem.UI
{
    /// <summary>
    /// Poker Game - Table/Stage
    /// </summary>
    public interface IUITable
    {
        string Name { get; set; }

        string PotAmountText { get; set; }
        long PotAmount { get; set; }

        // List of Table slots to seat players
        IUISlot[] Slots { get; }
        /// <summary>
        /// TableSlots values are the seat counts 9, 7 and 5, so setting this picks one of those
        /// sizes.
        /// </summary>
        TableSlots TableSlotCount { get; set; }
        void CloseAllSlots(bool a_bShowInviteIcon);
        IUISlot GetSlotByIndex(int iUISlotIndex);

        void ShowTableCard(GaltaRio.ToolBox.CardUtils.Card a_Card, int a_iIndex);
        void RaiseUpTableCard(int a_iIndex, bool a_bRaiseUp, bool a_bDarkAnim = false);
        void HideTableCards();
        string TableMessageText { get; set; }

        bool IsTableCardShown(int a_iIndex);

        void ShowCardDistribution(float a_fDuration, params IUIPlayer[] a_players);

        float LocalPlayerHandStrength { get; set; }
    }
}
