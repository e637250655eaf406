/*
 * Holds the IAP screen's widgets and builds one pooled IAPUIItem for each IAPItemUIData it is
 * given. Items come from UnityObjectPooler keyed by this component's instance ID, with the item
 * prefab as base object. Each item's buy button is wired once, on its first retrieval, to report
 * its product ID through OnIAPButtonClickCallback. Invite, watch-video and loading widgets are
 * driven by properties, and the fades hide or show the particle systems gathered in
 * OnSetupComplete around the EntryExitEffectExecuter's effect, telling the owning IAPScreen when a
 * fade-out ends.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using GaltaRio.ToolBox.UI;
using GaltaRio.ToolBox.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace GaltaRio.TexasHoldem.UI
{
    /// <summary>
    /// Plain data for one store entry, copied field by field onto an IAPUIItem by AddItem.
    /// </summary>
    public struct IAPItemUIData
    {
        public string ProductID { get; set; }
        public string ImageURL { get; set; }
        public Int64 Value { get; set; }
        public bool IsBestPrice { get; set; }
        public String PriceString { get; set; }
        public String DisplayName { get; set; }
        public UnityEngine.Color PFXColor { get; set; }
    };

    class IAPUIConnector : UIConnectorBase<IAPScreen>
    {
        [SerializeField]
        UILabel m_PlayerCoinsTextBox;

        [SerializeField]
        IAPUIItem m_itemPrefab;

        [SerializeField]
        RectTransform m_itemParentRect;

        /// <summary>
        /// Null until OnSetupComplete fills it; SetParticlesVisiblity skips its work while it is
        /// null.
        /// </summary>
        ParticleSystem[] m_particles;

        [SerializeField]
        THButton m_inviteButton;
        [SerializeField]
        UILabel m_inviteText;

        [SerializeField]
        UILabel m_watchVideoText;

        [SerializeField]
        GameObject m_loadingIndicator;


        [SerializeField]
        EntryExitEffectExecuter m_EntryExitEffectExecuter;


        #region Basic UI

        public string PlayerCoinsText
        {
            get
            {
                return m_PlayerCoinsTextBox.Text;
            }
            set
            {
                m_PlayerCoinsTextBox.Text = value;
            }
        }
        #endregion




        #region List of IAP Items //--------------------------------------------------------------------------------// 
        /// <summary>
        /// The raw Value is turned into a decimal string and passed through Misc.DigitGroup3 before
        /// display.
        /// </summary>
        internal void AddItem(IAPItemUIData itemData)
        {
            IAPUIItem _itemUI = GetNewIAPItem();
            _itemUI.transform.SetParent(m_itemParentRect, false);

            _itemUI.ProductID = itemData.ProductID;
            _itemUI.ImageURL = itemData.ImageURL;
            _itemUI.Value = GaltaRio.ToolBox.Misc.DigitGroup3(itemData.Value.ToString());
            _itemUI.DisplayName = itemData.DisplayName;
            _itemUI.IsBestPrice = itemData.IsBestPrice;
            _itemUI.PriceString = itemData.PriceString;
            _itemUI.PFXColor = itemData.PFXColor;
        }

        /// <summary>
        /// Registers the prefab as the pool's base object under this instance's ID, so each
        /// connector draws from its own pool.
        /// </summary>
        protected override void OnInited()
        {
            base.OnInited();
            UnityObjectPooler<IAPUIItem, int>.SetBaseObject(GetInstanceID(), m_itemPrefab);
        }

        /// <summary>
        /// Deactivates the item before returning it, so a pooled item stays hidden until reused.
        /// </summary>
        private void RecycleItem(IAPUIItem a_itemToRecycle)
        {
            a_itemToRecycle.gameObject.SetActive(false);

            UnityObjectPooler<IAPUIItem, int>.ReturnToPool(GetInstanceID(), a_itemToRecycle);
        }

        /// <summary>
        /// Registers the base object again if it is missing, covering calls made before OnInited.
        /// IsInited limits the click listener to an item's first retrieval, so a reused item does
        /// not fire its callback twice.
        /// </summary>
        private IAPUIItem GetNewIAPItem()
        {
            if (UnityObjectPooler<IAPUIItem, int>.GetBaseObject(GetInstanceID()) == null)
            {
                UnityObjectPooler<IAPUIItem, int>.SetBaseObject(GetInstanceID(), m_itemPrefab);
            }

            IAPUIItem item = UnityObjectPooler<IAPUIItem, int>.RetrieveFromPool(this.GetInstanceID());

            if (item.IsInited == false)
            {
                item.Init();
                item.transform.SetParent(m_itemParentRect, false);

                // The lambda captures the item, so a click reports the ProductID the item holds at
                // that moment, which AddItem overwrites on reuse.
                item.buyButton.UnityButton.onClick.AddListener(() =>
                {
                    OnBuyButtonClicked(item);
                });
            }

            return item;
        }



        #endregion

        #region Buy button
        public Action<string> OnIAPButtonClickCallback
        {
            get; set;
        }
        /// <summary>
        /// Does nothing when no callback is set.
        /// </summary>
        void OnBuyButtonClicked(IAPUIItem item)
        {
            if (OnIAPButtonClickCallback != null) OnIAPButtonClickCallback(item.ProductID);
        }
        #endregion

        #region Invite Button //--------------------------------------------------------------------------------// 

        public Action OnInviteClickCallback
        {
            get; set;
        }

        public void OnInviteButtonClicked()
        {
            if (OnInviteClickCallback != null) OnInviteClickCallback();
        }

        /// <summary>
        /// The getter reports only the button, while the setter shows or hides both the button and
        /// its text.
        /// </summary>
        public bool ShowInviteButtton
        {
            get
            {
                return m_inviteButton.IsShown;
            }
            set
            {
                if (value)
                {
                    m_inviteText.Show();
                    m_inviteButton.Show();
                }
                else
                {
                    m_inviteText.Hide();
                    m_inviteButton.Hide();
                }
            }
        }

        public string InviteText
        {
            get
            {
                return m_inviteText.Text;
            }
            set
            {
                m_inviteText.Text = value;
            }
        }
        #endregion

        #region Watch Video Button //--------------------------------------------------------------------------------// 
        public Action OnWatchVideoClickCallback
        {
            get; set;
        }
        public void OnWatchVideoButtonClicked()
        {
            if (OnWatchVideoClickCallback != null) OnWatchVideoClickCallback();
        }

        public string WatchVideoText
        {
            get
            {
                return m_watchVideoText.Text;
            }
            set
            {
                m_watchVideoText.Text = value;
            }
        }
        #endregion

        #region Loading Indicator: To be shown while getting inventory list

        public bool ShowLoading
        {
            get
            {
                return m_loadingIndicator.activeSelf;
            }

            set
            {
                m_loadingIndicator.SetActive(value);
            }
        }

        #endregion

        #region Module Screen Network Overriden Methods //--------------------------------------------------------------------------------// 

        public void SetVisible(bool a_bvisible)
        {
            if (a_bvisible)
            {
                if (Target != null) Target.Show();
            }
            else
            {
                if (Target != null) Target.Hide();
            }
        }
        #endregion

        #region Animations

        /// <summary>
        /// Falls back to searching children, inactive ones included, when no executor was set in
        /// the inspector.
        /// </summary>
        private void Awake()
        {
            if (m_EntryExitEffectExecuter == null)
            {
                m_EntryExitEffectExecuter = GetComponentInChildren<EntryExitEffectExecuter>(true);
            }
        }

        /// <summary>
        /// Particles are hidden at once, before the exit effect runs; when it ends,
        /// Target.onFadingOutComplete performs the screen's actual hide.
        /// </summary>
        internal void StartFadingOut()
        {
            SetParticlesVisiblity(false);
            m_EntryExitEffectExecuter.SetVisible(false, () =>
            {
                Target.onFadingOutComplete();
            });
        }

        /// <summary>
        /// The fade-in has no completion callback, and particles appear at its start rather than
        /// after the effect.
        /// </summary>
        internal void StartFadingIn()
        {
            SetParticlesVisiblity(true);
            m_EntryExitEffectExecuter.SetVisible(true);
        }


        private void SetParticlesVisiblity(bool a_bVisibility)
        {
            if (m_particles != null)
            {
                foreach (var _particle in m_particles)
                {
                    _particle.gameObject.SetActive(a_bVisibility);

                }
            }
        }

        #endregion

        #region Particle Managemenst

        /// <summary>
        /// Gathers only the active ParticleSystems below this object at call time; items added
        /// later are not part of the fades.
        /// </summary>
        internal void OnSetupComplete()
        {
            m_particles = GetComponentsInChildren<ParticleSystem>();
        }

        #endregion
    }


    /// <summary>
    /// One store entry in the list; its properties write straight into child widgets, and IsInited
    /// marks whether the pool owner has wired its buy button.
    /// </summary>
    class IAPUIItem : UIElement
    {
        public IAPBuyButton buyButton;
        public AvatarLabel avatarLabel;
        public UILabel valueString;
        public Image bestPrice;
        public UILabel lowerString;
        Color m_pfxColor = UnityEngine.Color.white;

        /// <summary>
        /// Shares the lower label with LowerText.
        /// </summary>
        public string DisplayName
        {
            get { return LowerText; }
            set
            {
                LowerText = value;
            }
        }
        public string ProductID { get; set; }

        public string ImageURL
        {
            get
            {
                return avatarLabel.AvatarURL;
            }

            set
            {
                avatarLabel.setAvatar(value);
            }
        }
        /// <summary>
        /// Write-only; the text goes straight to the label.
        /// </summary>
        public string Value
        {
            set
            {
                valueString.Text = value;
            }
        }
        public string LowerText
        {
            get
            {
                return lowerString.Text;

            }
            set
            {
                lowerString.Text = value;

            }
        }

        public bool IsBestPrice
        {
            get
            {
                return bestPrice.gameObject.activeSelf;
            }
            set
            {
                bestPrice.gameObject.SetActive(value);
            }
        }
        public string PriceString
        {
            get
            {
                return buyButton.Text;
            }
            set
            {
                buyButton.Text = value;
            }
        }

        /// <summary>
        /// Only Init sets it, so GetNewIAPItem's wiring runs once per pooled object.
        /// </summary>
        public Boolean IsInited { get; private set; }
        public void Init()
        {
            IsInited = true;
        }


        /// <summary>
        /// Applies the color as start color to every ParticleSystem under the item, inactive ones
        /// included, and keeps it in m_pfxColor for the getter.
        /// </summary>
        public Color PFXColor
        {
            get
            {
                return m_pfxColor;
            }
            set
            {
                m_pfxColor = value;
                var _psList = GetComponentsInChildren<ParticleSystem>(true);
                foreach (var _ps in _psList)
                {
                    _ps.startColor = m_pfxColor;
                }

            }
        }
    }
}
