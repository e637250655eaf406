/*
 * City selection button that shows a city name and picture and carries a CityID and an unlock
 * level. Every frame it finds its parent HoldemUIConnector if needed and lets the connector adjust
 * the button. It also keeps an optional shadow image's alpha in proportion to the main image's
 * alpha.
 */
using GaltaRio.ToolBox.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GaltaRio.TexasHoldem.UI 
{
    public class HoldemCityButton : THButton
    {
        #region Serialized Field
        [SerializeField]
        private Text  m_cityName;
        [SerializeField]
        private Image m_image;
		[SerializeField]
		private int   _UnlockLevel;

        [SerializeField]
        [Range(0f, 1f)]
        private float m_alphaValueForDisabledState = 1.0f;
		[SerializeField]
		private Image m_shadowObject;
        #endregion

        #region Non-Serialized Field
        /// <summary>
        /// Stays -1 until something assigns it.
        /// </summary>
        public int CityID = -1;
		private float m_fShadowAlpha = 1.0f;
        #endregion

		protected override void Start ()
		{
			base.Start ();
			if(m_shadowObject != null)
			{
				// Captures the shadow's designed alpha once, as the base that Update scales.
				m_fShadowAlpha = m_shadowObject.color.a;
			}
		}

        #region Properties
        internal Text CityNameText
        {
            get
            {
                return this.m_cityName;
            }
        }

        internal Image Image
        {
            get
            {
                return this.m_image;
            }
        }

        public string CityName
        {
            get { return m_cityName.text; }
            set { m_cityName.text = value; }
        }

        public float AlphaValueForDiabledState
        {
            get { return this.m_alphaValueForDisabledState; }
            private set { this.m_alphaValueForDisabledState = value; }
        }

		public int UnlockLevel
		{
			get { return _UnlockLevel; }
			set { _UnlockLevel = value; }
		}

        internal HoldemUIConnector Connector { get; set; }
        #endregion

        private void Update()
        {
            // Searched for each frame until one is found, then kept.
            if (this.Connector == null)
            {
                this.Connector = this.GetComponentInParent<HoldemUIConnector>();
            }

            this.Connector.ModifyButton(this);

			if(m_shadowObject != null)
			{
				Color color = m_shadowObject.color;
				// Example: a shadow designed at alpha 0.5 with an image alpha of 0.4 gives a
				// shadow alpha of 0.2, so the shadow fades along with the image.
				color.a = m_fShadowAlpha * m_image.color.a;
				m_shadowObject.color = color;
			}
        }
    }
}
