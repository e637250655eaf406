/*
 * The IAP screen's public face, which buffers every value and callback set on it until an
 * IAPUIConnector is attached. Each setter stores its value locally and, once a connector exists,
 * forwards it as well. Assigning the connector replays the buffered coin text, items, non-null
 * callbacks, invite and video settings and loading flag, then calls OnSetupComplete. Show and Hide
 * go through the connector's fades, so with a connector the base hide runs only after the fade-out
 * ends.
 */
using System;
using System.Collections.Generic;
using GaltaRio.TexasHoldem.Localization;
using GaltaRio.ToolBox.UI;
using GaltaRio.ToolBox.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace GaltaRio.TexasHoldem.UI
{
    class IAPScreen : FullScreenElement, UIConnectorBase<IAPScreen>.ConnectorBearer, IUIImplementor, IIAPUI
    {
        /// <summary>
        /// Stored even without a connector so the value can be replayed when one is attached.
        /// </summary>
        string IIAPUI.PlayerCoinsText
        {
            get
            {
                return m_strPlayerCoins;
            }
            set
            {
                if (Connector != null)
                {
                    m_strPlayerCoins = value;
                    Connector.PlayerCoinsText = value;
                }
                else
                {
                    m_strPlayerCoins = value;
                }

            }
        }

        #region ConnectorBearer Impleneting //--------------------------------------------------------------------------------// 
        IAPUIConnector m_connector;
        /// <summary>
        /// The cast throws InvalidCastException if a connector of another type is assigned.
        /// </summary>
        UIConnectorBase<IAPScreen> UIConnectorBase<IAPScreen>.ConnectorBearer.Connector
        {
            get
            {
                return Connector;
            }
            set
            {
                Connector = (IAPUIConnector)value;
            }
        }
        #endregion

        // the Listing part of the iap screen

        #region List of IAP Items //--------------------------------------------------------------------------------// 
        public void AddIAPItem(IAPItemUIData a_itemData)
        {
            // Items added after a connector exists go straight to it and are not kept in
            // m_lstIAPItems.
            if (Connector != null)
            {
                Connector.AddItem(a_itemData);
            }
            else
            {
                m_lstIAPItems.Add(a_itemData);
            }
        }



        public void ClearAllIAPItems()
        {
        }

        /// <summary>
        /// Held only while no connector exists; the Connector setter hands it over on attach.
        /// </summary>
        System.Action<string> OnIAPItemClickedCallback
        {
            get; set;
        }
        public void SetOnIAPItemClickCallback(Action<string> a_onIAPItemClickCallback)
        {
            if (Connector != null)
            {
                Connector.OnIAPButtonClickCallback = a_onIAPItemClickCallback;
            }
            else
            {
                OnIAPItemClickedCallback = a_onIAPItemClickCallback;
            }
        }

        #endregion

        #region Invite Button //--------------------------------------------------------------------------------// 
        System.Action OnInviteClickCallback
        {
            get; set;
        }
        public void SetOnInviteClickCallback(Action a_onInviteClickCallback)
        {
            if (Connector != null)
            {
                Connector.OnInviteClickCallback = a_onInviteClickCallback;
            }
            else
            {
                OnInviteClickCallback = a_onInviteClickCallback;
            }
        }
        /// <summary>
        /// Backed by a field that starts true, so the invite button shows unless turned off.
        /// </summary>
        public bool ShowInviteButtton
        {
            get
            {
                return m_bShowInviteButtton;
            }
            set
            {
                if (Connector != null)
                {
                    m_bShowInviteButtton = value;
                    Connector.ShowInviteButtton = value;
                }
                else
                {
                    m_bShowInviteButtton = value;
                }
            }
        }


        public string InviteText
        {
            get
            {
                return m_strInviteText;
            }
            set
            {
                if (Connector != null)
                {
                    m_strInviteText = value;
                    Connector.InviteText = value;
                }
                else
                {
                    m_strInviteText = value;
                }
            }
        }


        #endregion

        #region Watch Video Button //--------------------------------------------------------------------------------// 

        System.Action OnWatchVideoClickCallback
        {
            get; set;
        }
        public void SetOnWatchVideoClickCallback(Action a_onWatchVideoClickCallback)
        {
            if (Connector != null)
            {
                Connector.OnWatchVideoClickCallback = a_onWatchVideoClickCallback;
            }
            else
            {
                OnWatchVideoClickCallback = a_onWatchVideoClickCallback;
            }
        }
        public string WatchVideoText
        {
            get
            {
                return m_strWatchVideoText;
            }
            set
            {
                if (Connector != null)
                {
                    m_strWatchVideoText = value;
                    Connector.WatchVideoText = value;
                }
                else
                {
                    m_strWatchVideoText = value;
                }
            }
        }


        #endregion

        #region Loading Indiicator: To be shown while getting inventory list

        /// <summary>
        /// Starts true, so a newly attached connector shows its loading indicator until this is
        /// cleared.
        /// </summary>
        public bool ShowLoading
        {
            get
            {
                return m_bShowLoading;
            }
            set
            {
                if (Connector != null)
                {
                    m_bShowLoading = value;
                    Connector.ShowLoading = value;
                }
                else
                {
                    m_bShowLoading = value;
                }
            }
        }

        #endregion

        #region Show Hide

        /// <summary>
        /// Forwards to FullScreenElement's ShowExclusive without starting the connector's fade.
        /// </summary>
        public void ShowExclusive()
        {
            base.ShowExclusive();
        }

        /// <summary>
        /// The base show runs before the fade-in starts; without a connector only the base show
        /// happens.
        /// </summary>
        public override void Show()
        {
            base.Show();
            if (m_connector != null) m_connector.StartFadingIn();
        }

        /// <summary>
        /// With a connector, hiding is deferred: the connector fades out and then calls
        /// onFadingOutComplete, which performs the base hide.
        /// </summary>
        public override void Hide()
        {
            if (m_connector != null)
            {
                m_connector.StartFadingOut();
            }
            else
            {
                base.Hide();
            }

        }

        internal void onFadingOutComplete()
        {
            base.Hide();
        }

        #endregion

        #region Connector manuipulation

        /// <summary>
        /// Assigning null only clears the reference. A non-null connector receives the whole
        /// buffered state in one pass, and OnSetupComplete comes last so the connector collects
        /// particle systems after the buffered items have been added.
        /// </summary>
        IAPUIConnector Connector
        {
            get
            {
                return m_connector;
            }
            set
            {
                m_connector = value;

                if (value != null)
                {
                    Connector.PlayerCoinsText = m_strPlayerCoins;
                    if (m_lstIAPItems.Count > 0)
                    {
                        foreach (IAPItemUIData _item in m_lstIAPItems)
                        {
                            m_connector.AddItem(_item);
                        }
                    }

                    if (OnIAPItemClickedCallback != null)
                    {
                        m_connector.OnIAPButtonClickCallback = OnIAPItemClickedCallback;
                    }

                    if (OnInviteClickCallback != null)
                    {
                        m_connector.OnInviteClickCallback = OnInviteClickCallback;
                    }

                    if (OnWatchVideoClickCallback != null)
                    {
                        m_connector.OnWatchVideoClickCallback = OnWatchVideoClickCallback;
                    }

                    m_connector.ShowInviteButtton = m_bShowInviteButtton;
                    m_connector.InviteText = m_strInviteText;
                    m_connector.WatchVideoText = m_strWatchVideoText;
                    m_connector.ShowLoading = m_bShowLoading;

                    m_connector.OnSetupComplete();
                }
            }
        }

        #endregion

        #region Buffered Variables   //--------------------------------------------------------------------------------// 
        /// <summary>
        /// Buffered state replayed by the Connector setter; these defaults decide what a connector
        /// shows when nothing was set.
        /// </summary>
        string m_strPlayerCoins = string.Empty;
        List<IAPItemUIData> m_lstIAPItems = new List<IAPItemUIData>();
        bool m_bShowInviteButtton = true;
        string m_strInviteText = string.Empty;
        string m_strWatchVideoText = string.Empty;
        bool m_bShowLoading = true;
        #endregion
    }
}
