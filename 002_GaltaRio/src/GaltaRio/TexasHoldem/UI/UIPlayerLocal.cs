/*
 * The local player's seat: it behaves like UIPlayer, but showing or hiding its cards also switches
 * the table's hand-strength display, and UIPlayer.IsLocal returns true for it.
 */
namespace GaltaRio.TexasHoldem.UI
{
    using GaltaRio.ToolBox;
    using GaltaRio.ToolBox.UI;
    using GaltaRio.ToolBox.CardUtils;
    using GaltaRio.ToolBox.Utilities;

    using GaltaRio.TexasHoldem;
    using GaltaRio.TexasHoldem.Localization;

    using DG.Tweening;

    using UnityEngine;
    using UnityEngine.UI;

    class UIPlayerLocal : UIPlayer 
    {

        public override void ShowCards(Card a_Card01, Card a_Card02)
        {
            base.ShowCards(a_Card01, a_Card02);
            UISlot.UITable.ShowLocalPlayeHandStrength(true);
        }
        public override void HideCards()
        {
            base.HideCards();
            UISlot.UITable.ShowLocalPlayeHandStrength(false);
        }
    }
}
