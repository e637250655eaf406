/*
 * Sits between menu logic and a MainMenuUIConnector that drives the visible widgets. Menu values
 * such as player name, coins, level and table info can be set before a connector exists: they are
 * kept in private fields, then copied over in one batch when the connector is assigned. After
 * that, reads and writes go straight to the connector. Button and toggle handling works through
 * private events: callers add handlers with the Set...Callback methods, and the matching On...
 * methods raise them. Most table-options members have no fallback field and dereference the
 * connector directly, so they need it to be attached first.
 */
using System;
using UnityEngine;

namespace GaltaRio.TexasHoldem.UI
{
	/// <summary>
	/// Implements the menu interface by storing state locally or forwarding it to whichever
	/// connector is attached through the explicit ConnectorBearer.Connector property.
	/// </summary>
	internal class MainMenuScreen : FullScreenElement, UIConnectorBase<MainMenuScreen>.ConnectorBearer, IUIImplementor, IMainMenuUI
	{
        /// <summary>
        /// Each Set...Callback method adds to one of these events with +=, so registering the same
        /// handler twice makes it run twice per request. No method here removes handlers. The On...
        /// methods check for null first, so raising an event with no subscribers does nothing.
        /// </summary>
        private event Action<string> m_onPlayGameRequest = null;
        private event Action m_onShowProfileScreenRequest = null;
        private event Action m_onShowSettingScreenRequest = null;
        private event Action m_onShowSocialScreenRequest = null;
        private event Action m_onShowLeaderboardScreenRequest = null;
        private event Action m_onShowIAPScreenRequest = null;
        private event Action m_onShowInviteScreenRequest = null;
        private event Action m_onShowReferralScreenRequest = null;
        private event Action m_onClickRateUsRequest = null;
        private event Action m_onClickPlayVideoRequest = null;
        private event Action m_onClickiOSStoreBadgeRequest = null;
        private event Action m_onClickAndroidStoreBadgeRequest = null;
        /// <summary>
        /// Receives the raw float passed to OnTableOptionsTableSliderChangeRequest. Nothing here
        /// clamps it against TableOptionsTableSliderMaxValue.
        /// </summary>
        private event Action<float> m_onTableOptionsTableSliderChangeRequest = null;
        /// <summary>
        /// Unlike the other events, this one is raised in ShowTableOptionsScreen without a null
        /// check.
        /// </summary>
        private event Action<string> m_onShowTableOptionsScreenRequest = null;
        private event Action m_onTableOptionsConfirmRequest = null;
        private event Action<bool> m_onToggleTableOptionsAutoRebuyRequest = null;
        private event Action<bool> m_onToggleTableOptionsMaxBuyInRequest = null;

        /// <summary>
        /// Stays null until the ConnectorBearer.Connector setter runs. While it is null, the cached
        /// properties below read and write their backing fields instead.
        /// </summary>
        private MainMenuUIConnector m_connector = null;
        /// <summary>
        /// These backing fields are written only while m_connector is null. Once a connector is
        /// attached, setters bypass them. If the connector is assigned again later, the setter
        /// replays whatever these fields held before the first attachment.
        /// </summary>
        private string m_strPlayerNametext = string.Empty;
        private string m_strPlayerCoinsText = string.Empty;
        private string m_strPlayerAvatarURL = string.Empty;
        private string m_strPlayerLevelText = string.Empty;
        private string m_strPlayersOnlineText = string.Empty;
        private string m_strGameStatTitleText = string.Empty;
        private string m_strHoldemUnlockAtLevelText = string.Empty;
        private string m_strHoldemTableInfo = string.Empty;
        private string m_strQuickPlayTableInfo = string.Empty;
        private string m_strTournamentTableInfo = string.Empty;
        private string m_strVIPTableInfo = string.Empty;
        private string m_strTipText = string.Empty;
        private string m_strTableOptionsHeadingText = string.Empty;
        /// <summary>
        /// Both default to false and 0.0f, so a connector attached before anything is set receives
        /// a locked Holdem state and an empty level slider.
        /// </summary>
        private bool m_bHoldemUnlocked = false;
        private float m_fPlayerLevelSlider = 0.0f;
        private bool m_bSetupMenuForGuest = false;

        /// <summary>
        /// Explicit interface implementation, so it is reachable only through a ConnectorBearer
        /// reference. Any value that is not a MainMenuUIConnector fails the cast with
        /// InvalidCastException. A null value passes the cast, but the first property write after
        /// it throws NullReferenceException.
        /// </summary>
        UIConnectorBase<MainMenuScreen> UIConnectorBase<MainMenuScreen>.ConnectorBearer.Connector
        {
            set
            {
                m_connector = (MainMenuUIConnector)value;
                // Replays every cached value so the newly attached widgets show whatever the menu
                // logic set earlier. For example, if PlayerNameText was set to a name and
                // PlayerLevelSlider to 0.5f beforehand, both appear on the connector here.
                m_connector.PlayerNameText = m_strPlayerNametext;
                m_connector.PlayerCoinsText = m_strPlayerCoinsText;
                m_connector.PlayerAvatarURL = m_strPlayerAvatarURL;
                m_connector.PlayerLevelText = m_strPlayerLevelText;
                m_connector.TipText = m_strTipText;
                m_connector.PlayersOnlineText = m_strPlayersOnlineText;
                m_connector.GameStatTitleText = m_strGameStatTitleText;
                m_connector.PlayerLevelSlider = m_fPlayerLevelSlider;
                m_connector.TableOptionsHeadingText = m_strTableOptionsHeadingText;
                // The coin text feeds two widgets, the main coin display and the table-options
                // coin display. Both get the same cached string so they start out matching.
                m_connector.TableOptionsPlayerCoinsText = m_strPlayerCoinsText;
                // SetupMenuForGuest has no getter, so this replay is the only way a value set
                // before attachment reaches the connector.
                m_connector.SetupMenuForGuest = m_bSetupMenuForGuest;
                m_connector.HoldemUnlockAtLevelText = m_strHoldemUnlockAtLevelText;
                m_connector.HoldemUnlocked = m_bHoldemUnlocked;
                m_connector.HoldemTableInfo = m_strHoldemTableInfo;
                m_connector.QuickPlayTableInfo = m_strQuickPlayTableInfo;
                m_connector.TournamentTableInfo = m_strTournamentTableInfo;
                m_connector.VIPTableInfo = m_strVIPTableInfo;
            }
            get
            {
                return m_connector;
            }
        }
        public void SetPlayGameCallback(Action<string> a_callback)
        {
            m_onPlayGameRequest += a_callback;
        }
        /// <summary>
        /// Passes the game-mode string through unchanged to every registered handler. The string is
        /// not checked here, so handlers receive even null or empty modes.
        /// </summary>
        public void OnPlayGameRequest(string a_gameMode)
        {
            if (m_onPlayGameRequest != null)
                m_onPlayGameRequest.Invoke(a_gameMode);
        }
        public void SetShowProfileScreenCallback(Action a_callback)
        {
            m_onShowProfileScreenRequest += a_callback;
        }
        /// <summary>
        /// Has the same shape as the other parameterless On... methods: a null check, then Invoke,
        /// which calls the handlers in the order they were added.
        /// </summary>
        public void OnShowProfileScreenRequest()
        {
            if (m_onShowProfileScreenRequest != null)
                m_onShowProfileScreenRequest.Invoke();
        }
        public void SetShowSettingScreenCallback(Action a_callback)
        {
            m_onShowSettingScreenRequest += a_callback;
        }
        public void OnShowSettingScreenRequest()
        {
            if (m_onShowSettingScreenRequest != null)
                m_onShowSettingScreenRequest.Invoke();
        }
        public void SetShowSocialScreenCallback(Action a_callback)
        {
            m_onShowSocialScreenRequest += a_callback;
        }
        public void OnShowSocialScreenRequest()
        {
            if (m_onShowSocialScreenRequest != null)
                m_onShowSocialScreenRequest.Invoke();
        }
        public void SetShowLeaderboardScreenCallback(Action a_callback)
        {
            m_onShowLeaderboardScreenRequest += a_callback;
        }
        public void OnShowLeaderboardScreenRequest()
        {
            if (m_onShowLeaderboardScreenRequest != null)
                m_onShowLeaderboardScreenRequest.Invoke();
        }
        public void SetShowIAPScreenCallback(Action a_callback)
        {
            m_onShowIAPScreenRequest += a_callback;
        }
        public void OnShowIAPScreenRequest()
        {
            if (m_onShowIAPScreenRequest != null)
                m_onShowIAPScreenRequest.Invoke();
        }
        public void SetShowInviteScreenCallback(Action a_callback)
        {
            m_onShowInviteScreenRequest += a_callback;
        }
        public void OnShowInviteScreenRequest()
        {
            if (m_onShowInviteScreenRequest != null)
                m_onShowInviteScreenRequest.Invoke();
        }
        public void SetShowReferralScreenCallback(Action a_callback)
        {
            m_onShowReferralScreenRequest += a_callback;
        }
        public void OnShowReferralScreenRequest()
        {
            if (m_onShowReferralScreenRequest != null)
                m_onShowReferralScreenRequest.Invoke();
        }
        /// <summary>
        /// The rate-us, video and store-badge pairs follow the same pattern. Each Set adds a
        /// handler, and each On raises that handler set only.
        /// </summary>
        public void SetClickRateUsCallback(Action a_callback)
        {
            m_onClickRateUsRequest += a_callback;
        }
        public void OnClickRateUsRequest()
        {
            if (m_onClickRateUsRequest != null)
                m_onClickRateUsRequest.Invoke();
        }
        public void SetClickPlayVideoCallback(Action a_callback)
        {
            m_onClickPlayVideoRequest += a_callback;
        }
        public void OnClickPlayVideoRequest()
        {
            if (m_onClickPlayVideoRequest != null)
                m_onClickPlayVideoRequest.Invoke();
        }
        public void SetClickiOSStoreBadgeCallback(Action a_callback)
        {
            m_onClickiOSStoreBadgeRequest += a_callback;
        }
        public void OnClickiOSStoreBadgeRequest()
        {
            if (m_onClickiOSStoreBadgeRequest != null)
                m_onClickiOSStoreBadgeRequest.Invoke();
        }
        public void SetClickAndroidStoreBadgeCallback(Action a_callback)
        {
            m_onClickAndroidStoreBadgeRequest += a_callback;
        }
        public void OnClickAndroidStoreBadgeRequest()
        {
            if (m_onClickAndroidStoreBadgeRequest != null)
                m_onClickAndroidStoreBadgeRequest.Invoke();
        }
        /// <summary>
        /// The getter returns the connector's current value when one is attached, otherwise the
        /// cached field. A name set before attachment is stored in m_strPlayerNametext, copied
        /// across in the Connector setter, and from then on read back from the connector.
        /// </summary>
        public string PlayerNameText
        {
            get
            {
                return (m_connector != null) ? m_connector.PlayerNameText : m_strPlayerNametext;
            }
            set
            {
                if (m_connector != null)
                {
                    m_connector.PlayerNameText = value;
                }
                else
                {
                    m_strPlayerNametext = value;
                }
            }
        }
        public string PlayerCoinsText
        {
            get
            {
                return (m_connector != null) ? m_connector.PlayerCoinsText : m_strPlayerCoinsText;
            }
            set
            {
                // The coin text is written to both the main and the table-options coin widgets so
                // the two never disagree while a connector is attached.
                if (m_connector != null)
                {
                    m_connector.PlayerCoinsText = value;
                    m_connector.TableOptionsPlayerCoinsText = value;
                }
                else
                {
                    // Without a connector only one field is stored. The Connector setter later
                    // copies it into both coin widgets.
                    m_strPlayerCoinsText = value;
                }
            }
        }
        public string PlayerAvatarURL
        {
            get
            {
                return (m_connector != null) ? m_connector.PlayerAvatarURL : m_strPlayerAvatarURL;
            }
            set
            {
                if (m_connector != null)
                {
                    m_connector.PlayerAvatarURL = value;
                }
                else
                {
                    m_strPlayerAvatarURL = value;
                }
            }
        }
        public string PlayerLevelText
        {
            get
            {
                return (m_connector != null) ? m_connector.PlayerLevelText : m_strPlayerLevelText;
            }
            set
            {
                if (m_connector != null)
                {
                    m_connector.PlayerLevelText = value;
                }
                else
                {
                    m_strPlayerLevelText = value;
                }
            }
        }
        public string PlayersOnlineText
        {
            get
            {
                return (m_connector != null) ? m_connector.PlayersOnlineText : m_strPlayersOnlineText;
            }
            set
            {
                if (m_connector != null)
                {
                    m_connector.PlayersOnlineText = value;
                }
                else
                {
                    m_strPlayersOnlineText = value;
                }
            }
        }
        public string GameStatTitleText
        {
            get
            {
                return (m_connector != null) ? m_connector.GameStatTitleText : m_strGameStatTitleText;
            }
            set
            {
                if (m_connector != null)
                {
                    m_connector.GameStatTitleText = value;
                }
                else
                {
                    m_strGameStatTitleText = value;
                }
            }
        }
        public string HoldemUnlockAtLevelText
        {
            get
            {
                return (m_connector != null) ? m_connector.HoldemUnlockAtLevelText : m_strHoldemUnlockAtLevelText;
            }
            set
            {
                if (m_connector != null)
                {
                    m_connector.HoldemUnlockAtLevelText = value;
                }
                else
                {
                    m_strHoldemUnlockAtLevelText = value;
                }
            }
        }
        /// <summary>
        /// Caches a bool rather than a string, but otherwise follows the same connector-or-field
        /// rule.
        /// </summary>
        public bool HoldemUnlocked
        {
            get
            {
                return (m_connector != null) ? m_connector.HoldemUnlocked : m_bHoldemUnlocked;
            }
            set
            {
                if (m_connector != null)
                {
                    m_connector.HoldemUnlocked = value;
                }
                else
                {
                    m_bHoldemUnlocked = value;
                }
            }
        }
        public string HoldemTableInfo
        {
            get
            {
                return (m_connector != null) ? m_connector.HoldemTableInfo : m_strHoldemTableInfo;
            }
            set
            {
                if (m_connector != null)
                {
                    m_connector.HoldemTableInfo = value;
                }
                else
                {
                    m_strHoldemTableInfo = value;
                }
            }
        }
        public string QuickPlayTableInfo
        {
            get
            {
                return (m_connector != null) ? m_connector.QuickPlayTableInfo : m_strQuickPlayTableInfo;
            }
            set
            {
                if (m_connector != null)
                {
                    m_connector.QuickPlayTableInfo = value;
                }
                else
                {
                    m_strQuickPlayTableInfo = value;
                }
            }
        }
        public string TournamentTableInfo
        {
            get
            {
                return (m_connector != null) ? m_connector.TournamentTableInfo : m_strTournamentTableInfo;
            }
            set
            {
                if (m_connector != null)
                {
                    m_connector.TournamentTableInfo = value;
                }
                else
                {
                    m_strTournamentTableInfo = value;
                }
            }
        }
        public string VIPTableInfo
        {
            get
            {
                return (m_connector != null) ? m_connector.VIPTableInfo : m_strVIPTableInfo;
            }
            set
            {
                if (m_connector != null)
                {
                    m_connector.VIPTableInfo = value;
                }
                else
                {
                    m_strVIPTableInfo = value;
                }
            }
        }
        /// <summary>
        /// The float is passed through as given. Nothing here checks a range, so any clamping or
        /// scaling is up to the connector.
        /// </summary>
        public float PlayerLevelSlider
        {
            get
            {
                return (m_connector != null) ? m_connector.PlayerLevelSlider : m_fPlayerLevelSlider;
            }
            set
            {
                if (m_connector != null)
                {
                    m_connector.PlayerLevelSlider = value;
                }
                else
                {
                    m_fPlayerLevelSlider = value;
                }
            }
        }
        public string TipText
        {
            get
            {
                return (m_connector != null) ? m_connector.TipText : m_strTipText;
            }
            set
            {
                if (m_connector != null)
                {
                    m_connector.TipText = value;
                }
                else
                {
                    m_strTipText = value;
                }
            }
        }
        /// <summary>
        /// Write-only: there is no getter, so the guest flag cannot be read back either from the
        /// cache or from the connector.
        /// </summary>
        public bool SetupMenuForGuest
        {
            set
            {
                if (m_connector != null)
                {
                    m_connector.SetupMenuForGuest = value;
                }
                else
                {
                    m_bSetupMenuForGuest = value;
                }
            }
        }
        /// <summary>
        /// Forwards to the base class's ShowExclusive overload with the fixed argument "global", so
        /// callers of IMainMenuUI never supply it.
        /// </summary>
        public void ShowExclusive()
        {
            base.ShowExclusive("global");
        }
        public void SetTableOptionsTableSliderChangeCallback(Action<float> a_callback)
        {
            m_onTableOptionsTableSliderChangeRequest += a_callback;
        }
        /// <summary>
        /// Forwards the slider value unchanged. A value of 3.0f reaches handlers as 3.0f.
        /// </summary>
        public void OnTableOptionsTableSliderChangeRequest(float a_fValue)
        {
            if (m_onTableOptionsTableSliderChangeRequest != null)
                m_onTableOptionsTableSliderChangeRequest.Invoke(a_fValue);
        }
        public void OnToggleTableOptionsGameSpeed(THGame.GameSpeed gameSpeed)
        {
        }
        public void SetTableOptionsGameSpeed(THGame.GameSpeed a_GameSpeed)
        {
        }
        public void OnToggleTableOptionsPlayerCount(int a_iPlayerCount)
        {
        }
        public void SetTableOptionsPlayerCount(int a_iPlayerCount)
        {
        }
        /// <summary>
        /// There is no null check and no cached field here. Calling this before a connector is
        /// attached throws NullReferenceException instead of storing the value.
        /// </summary>
        public void SetTableOptionsBuyInAtMax(bool a_bBuyInAtMax)
        {
            m_connector.TableOptionsBuyInAtMaxToggle = a_bBuyInAtMax;
        }
        /// <summary>
        /// Has the same connector precondition as SetTableOptionsBuyInAtMax. It sets only the
        /// toggle's displayed state and does not raise m_onToggleTableOptionsAutoRebuyRequest.
        /// </summary>
        public void SetTableOptionsAutoRebuy(bool a_bAutoRebuy)
        {
            m_connector.TableOptionsAutoRebuyToggle = a_bAutoRebuy;
        }

        public void SetShowTableOptionsScreenCallback(Action<string> a_callback)
        {
            m_onShowTableOptionsScreenRequest += a_callback;
        }
        /// <summary>
        /// Invokes without a null check. With no handler registered through
        /// SetShowTableOptionsScreenCallback, this throws NullReferenceException.
        /// </summary>
        public void ShowTableOptionsScreen(string a_gameMode)
        {
            m_onShowTableOptionsScreenRequest.Invoke(a_gameMode);
        }
        /// <summary>
        /// Stake text is never cached. Both get and set require an attached connector, or they
        /// throw NullReferenceException.
        /// </summary>
        public string TableOptionsStakeText
        {
            get
            {
                return m_connector.TableOptionsStakeText;
            }
            set
            {
                m_connector.TableOptionsStakeText = value;
            }
        }
        /// <summary>
        /// Buy-in text behaves like the stake text: it goes straight to the connector with nothing
        /// kept locally.
        /// </summary>
        public string TableOptionsBuyInText
        {
            get
            {
                return m_connector.TableOptionsBuyInText;
            }
            set
            {
                m_connector.TableOptionsBuyInText = value;
            }
        }
        public void SetTableOptionsConfirmCallback(Action a_callback)
        {
            m_onTableOptionsConfirmRequest += a_callback;
        }
        /// <summary>
        /// Raised when table options are confirmed. Handlers run only if at least one was added
        /// through SetTableOptionsConfirmCallback.
        /// </summary>
        public void OnTableOptionsConfirmRequest()
        {
            if (m_onTableOptionsConfirmRequest != null)
                m_onTableOptionsConfirmRequest.Invoke();
        }
        /// <summary>
        /// A true flag relabels the play button "Buy Chips", and false restores "Play Now". With no
        /// connector the call is silently ignored and nothing is kept for later.
        /// </summary>
        public void ShowIAPOnTableOptionsPlayButton(bool a_bFlag)
        {
            if (m_connector != null)
            {
                m_connector.TableOptionsPlaybuttonText = a_bFlag ? "Buy Chips" : "Play Now";
            }
        }
        /// <summary>
        /// Has the same null guard as ShowIAPOnTableOptionsPlayButton. An enable state set before
        /// attachment is dropped, not replayed.
        /// </summary>
        public void SetTableOptionsConfirmButtonEnable(bool a_bEnable)
        {
            if (m_connector != null)
            {
                m_connector.TableOptionsConfirmButtonEnable = a_bEnable;
            }
        }
        /// <summary>
        /// One of the few table-options values that is cached. The Connector setter replays it, so
        /// the heading can be prepared before the screen is built.
        /// </summary>
        public string TableOptionsHeadingText
        {
            get
            {
                return (m_connector != null) ? m_connector.TableOptionsHeadingText : m_strTableOptionsHeadingText;
            }
            set
            {
                if (m_connector != null)
                {
                    m_connector.TableOptionsHeadingText = value;
                }
                else
                {
                    m_strTableOptionsHeadingText = value;
                }
            }
        }
        /// <summary>
        /// Adds a handler that receives the new auto-rebuy state. OnToggleTableOptionsAutoRebuy
        /// passes that bool through unchanged.
        /// </summary>
        public void SetToggleTableOptionsAutoRebuyCallback(Action<bool> a_callback)
        {
            m_onToggleTableOptionsAutoRebuyRequest += a_callback;
        }
        public void OnToggleTableOptionsAutoRebuy(bool a_bValue)
        {
            if (m_onToggleTableOptionsAutoRebuyRequest != null)
                m_onToggleTableOptionsAutoRebuyRequest.Invoke(a_bValue);
        }
        /// <summary>
        /// Works the same way as the auto-rebuy pair, but for the max buy-in toggle.
        /// </summary>
        public void SetToggleTableOptionsMaxBuyInCallback(Action<bool> a_callback)
        {
            m_onToggleTableOptionsMaxBuyInRequest += a_callback;
        }
        public void OnToggleTableOptionsMaxBuyIn(bool a_bValue)
        {
            if (m_onToggleTableOptionsMaxBuyInRequest != null)
                m_onToggleTableOptionsMaxBuyInRequest.Invoke(a_bValue);
        }
        /// <summary>
        /// Reads and writes go straight to the connector with no fallback, so the slider cannot be
        /// set before attachment.
        /// </summary>
        public float TableOptionsTableSlider
        {
            set
            {
                m_connector.TableOptionsTableSlider = value;
            }
            get
            {
                return m_connector.TableOptionsTableSlider;
            }
        }
        /// <summary>
        /// Sets the upper bound of the table slider on the connector. Whether the current slider
        /// value is adjusted against a new maximum is left to the connector.
        /// </summary>
        public float TableOptionsTableSliderMaxValue
        {
            set
            {
                m_connector.TableOptionsTableSliderMaxValue = value;
            }
            get
            {
                return m_connector.TableOptionsTableSliderMaxValue;
            }
        }
        /// <summary>
        /// The toggle properties and SetTableOptionsBuyInAtMax write the same connector value. The
        /// setter only changes display state and does not raise the max buy-in event.
        /// </summary>
        public bool TableOptionsBuyInAtMaxToggle
        {
            set
            {
                m_connector.TableOptionsBuyInAtMaxToggle = value;
            }
            get
            {
                return m_connector.TableOptionsBuyInAtMaxToggle;
            }
        }
        public bool TableOptionsAutoRebuyToggle
        {
            set
            {
                m_connector.TableOptionsAutoRebuyToggle = value;
            }
            get
            {
                return m_connector.TableOptionsAutoRebuyToggle;
            }
        }
        /// <summary>
        /// Reads and writes the game speed directly on the connector, with no cached copy.
        /// </summary>
        public THGame.GameSpeed TableOptionsGameSpeed
        {
            set
            {
                m_connector.TableOptionsGameSpeed = value;
            }
            get
            {
                return m_connector.TableOptionsGameSpeed;
            }
        }
        /// <summary>
        /// Player count is also forwarded directly. Any range check on the integer is up to the
        /// connector.
        /// </summary>
        public int TableOptionsPlayerCount
        {
            set
            {
                m_connector.TableOptionsPlayerCount = value;
            }
            get
            {
                return m_connector.TableOptionsPlayerCount;
            }
        }
        /// <summary>
        /// Requires an attached connector and throws NullReferenceException otherwise. Nothing in
        /// this class tracks whether the table-options screen is currently shown.
        /// </summary>
        public void HideTableOptionsScreen()
        {
            m_connector.HideTableOptionsScreen();
        }
    }
}
