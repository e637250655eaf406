/*
 * Maps in-game action buttons to icon and colour presets set in the inspector, then drives a
 * LerpAnimator with the chosen preset. A caller passes an action, a target animator and display
 * text to PlayAction. The matching preset receives that text and goes to Animate, which unpacks it
 * into the animator's own Animate call. The static Instance points to the most recently awakened
 * handler.
 */
using UnityEngine;

namespace GaltaRio.TexasHoldem.UI
{
    internal class LerpAnimatorHandler : MonoBehaviour
    {
        [SerializeField] ActionData FoldAction;
        [SerializeField] ActionData CallAction;
        [SerializeField] ActionData RaiseAction;
        [SerializeField] ActionData AllInAction;
        [SerializeField] ActionData CheckAction;
        [SerializeField] ActionData WaitAction;
        [SerializeField] ActionData StandAction;
        [SerializeField] ActionData TipAction;

        /// <summary>
        /// Set in Awake, so a later Awake overwrites it, and it stays null until a handler has
        /// awakened.
        /// </summary>
        public static LerpAnimatorHandler Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        public void PlayAction(EInGameUIActionButtons a_action, LerpAnimator a_target, string a_strDisplayText)
        {
            ActionData l_actionData = null;

            switch (a_action)
            {
                // None, like any value not listed, leaves no preset, and Animate then shows a
                // blank display.
                case EInGameUIActionButtons.None:
                    l_actionData = null;
                    break;
                case EInGameUIActionButtons.Check:
                    l_actionData = CheckAction;
                    break;
                case EInGameUIActionButtons.Fold:
                    l_actionData = FoldAction;
                    break;
                case EInGameUIActionButtons.Call:
                    l_actionData = CallAction;
                    break;
                case EInGameUIActionButtons.Raise:
                    l_actionData = RaiseAction;
                    break;
                case EInGameUIActionButtons.AllIn:
                    l_actionData = AllInAction;
                    break;
                case EInGameUIActionButtons.Wait:
                    l_actionData = WaitAction;
                    break;
                case EInGameUIActionButtons.Stand:
                    l_actionData = StandAction;
                    break;
                // RaiseAllIn reuses the Raise preset, so both show the same icon and colours.
                case EInGameUIActionButtons.RaiseAllIn:
                    l_actionData = RaiseAction;
                    break;
                case EInGameUIActionButtons.Tip:
                    l_actionData = TipAction;
                    break;
                default:
                    break;
            }

            if (l_actionData != null)
            {
                // Writes into the shared serialized preset, so the text stays on it until the next
                // call for the same action.
                l_actionData.m_contentText = a_strDisplayText;
            }

            Animate(a_target, l_actionData);
        }

        private void Animate(LerpAnimator a_target, ActionData a_data)
        {
            if (a_data != null)
            {
                a_target.Animate(a_data.m_headIcon, a_data.m_contentText, a_data.m_headColor, a_data.m_headTextColor, a_data.m_contentTextColor);
            }
            else
            {
                // Fallback clears the icon and the text and sets all three colours to white.
                a_target.Animate(null, string.Empty, Color.white, Color.white, Color.white);
            }
        }

        /// <summary>
        /// Per-action preset edited in the inspector. By default it has a white head with black
        /// head and content text.
        /// </summary>
        [System.Serializable]
        private class ActionData
        {
            [SerializeField] public Sprite m_headIcon;
            [SerializeField] public Color m_headColor = Color.white;
            [SerializeField] public Color m_headTextColor = Color.black;
            [SerializeField] public Color m_contentTextColor = Color.black;
            [SerializeField] public string m_contentText = string.Empty;
        }
    }
}
