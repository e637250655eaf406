/*
 * Shows the table info panel: heading, message, game speed, stake and buy-in texts, plus an image
 * chosen by game mode. Show activates the element and fades in through a FadingEffectExecuter
 * found in Awake. Hide only starts the fade-out and runs base Hide from the fade's completion
 * callback. SetVisible on the interface switches the GameObject directly, with no fade.
 */
using UnityEngine;
using UnityEngine.UI;

using GaltaRio.ToolBox.UI;

namespace GaltaRio.TexasHoldem.UI
{
    public class UITableInfo : UIElement, IUITableInfo
    {
        [SerializeField] private Image m_Image;
        [SerializeField] private UILabel m_strHeading;
        [SerializeField] private UILabel m_InfoMesssage;
        [SerializeField] private UILabel m_GameSpeed;
        [SerializeField] private UILabel m_StakeTextLable;
        [SerializeField] private UILabel m_BuyInTextLable;
        [SerializeField] private Sprite m_SpriteQuickPlay;
        [SerializeField] private Sprite m_SpriteVIP;
        [SerializeField] private Sprite m_SpriteTournament;
        [SerializeField] private Sprite m_SpriteHoldem;
        private FadingEffectExecuter m_EntryExitEffectExecuter;

        #region IUITableInfo Members

        void IUITableInfo.SetVisible(bool a_bShowFlag)
        {
            gameObject.SetActive(a_bShowFlag);
        }

        void IUITableInfo.setTableInfo(string a_strHeading, string a_strMessage, string a_strGameSpeed
            , string a_strStakeText, string a_strBuyInText, THGame.GameModes a_GameType)
        {
            // A mode without its own sprite gives null, which makes the Image fall back to its
            // regular sprite.
            m_Image.overrideSprite = getSpriteForGameMode(a_GameType);
            m_strHeading.Text = a_strHeading;
            m_InfoMesssage.Text = a_strMessage;

            m_GameSpeed.Text = a_strGameSpeed;
            m_StakeTextLable.Text = a_strStakeText;            
            m_BuyInTextLable.Text = a_strBuyInText;
        }

        void IUITableInfo.setTableInfoMessage(string a_strMessage)
        {
            // Changes only the message and leaves the other labels and the image as they are.
            m_InfoMesssage.Text = a_strMessage;
        }

        #endregion

        private Sprite getSpriteForGameMode(THGame.GameModes a_GameType)
        {
            switch (a_GameType)
            {
                case THGame.GameModes.QuickPlay:
                    return m_SpriteQuickPlay;
                case THGame.GameModes.VIP:
                    return m_SpriteVIP;
                case THGame.GameModes.Tournament:
                    return m_SpriteTournament;
                case THGame.GameModes.Holdem:
                    return m_SpriteHoldem;
                default:
                    return null;
            }
        }

        void Awake()
        {
            // The true argument lets the search include inactive children.
            m_EntryExitEffectExecuter = GetComponentInChildren<FadingEffectExecuter>(true);
        }

        internal void StartFadingOut()
        {
            m_EntryExitEffectExecuter.SetVisible(false, onFadingOutComplete);
        }

        internal void StartFadingIn()
        {
            m_EntryExitEffectExecuter.SetVisible(true, null);
        }

        #region UIElement
        public override void Show()
        {
            base.Show();
            StartFadingIn();
        }

        public override void Hide()
        {
            // The element stays shown until the fade-out completes and onFadingOutComplete calls
            // base Hide.
            StartFadingOut();
        }

        internal void onFadingOutComplete()
        {
            base.Hide();
        }

        #endregion
    }
}
