/*
 * Drives a raise panel in which a slider picks an index into a list of raise values.
 * AssignRaiseStrings must run first to size the slider and build pooled value labels. After that,
 * moving the slider refreshes a readout whose text comes from the parent InGameUIConnector.
 * Visibility slides in Update, and reaching the out end deactivates the panel and clicks the
 * cancel button.
 */
using GaltaRio.ToolBox;
using GaltaRio.ToolBox.UI;
using GaltaRio.ToolBox.Utilities;
using GaltaRio.TexasHoldem.Localization;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GaltaRio.TexasHoldem.UI {
	public class RaiseValueAssigner : MonoBehaviour {

		[SerializeField]
		private UILabel m_lowestValue;
		[SerializeField]
		private UILabel m_selectedValue;
		[SerializeField]
		private Slider m_slider;
		[SerializeField]
		private LayoutGroup m_layoutGroup;
		[SerializeField]
		private Text m_maxRaiseButtonTitle;
		[SerializeField]
		private Text m_maxRaiseButtonText;
		// reference to its connector
		InGameUIConnector m_connector;

        #region Animations
        [SerializeField]
		private float m_animDuration = 1f;
		bool m_bEasingIn;
		float m_fElapsedTime;
		[SerializeField]
		private AnimationCurve m_animation;
		[SerializeField]
		private Transform m_inPosition;
		[SerializeField]
		private Transform m_outPosition;
		[SerializeField]
		private Button m_cancelButton;
        #endregion

        /// <summary>
        /// Labels for the values after the first; they go back to the pool on the next
        /// AssignRaiseStrings.
        /// </summary>
        List<UILabel> m_lstTexts = new List<UILabel>();

		InGameUIConnector Connector {
			get {
				if (m_connector == null) {
					Init();
				}
				return m_connector;
			}
		}

		private void Init() {
			UnityObjectPooler<UILabel>.BaseObject = m_lowestValue;
			m_connector = GetComponentInParent<InGameUIConnector>();
		}

		/// <summary>
		/// Returns early with fewer than two values. The slider uses indices 0 to
		/// a_iSliderDivisions - 1, so 5 divisions give 0..4, and it starts at 0.
		/// </summary>
		public void AssignRaiseStrings(int a_iSliderDivisions, long a_lMaxRaiseValue, params string[] a_strValues) {
			if (a_strValues == null || a_strValues.Length <= 1) { return; }
			m_slider.maxValue = a_iSliderDivisions - 1;
			m_slider.value = 0f;

			// set up max raise button
			if (a_strValues[a_strValues.Length-1] == LocalizationBase<string, TextData>.Get("allin")) {
				m_maxRaiseButtonTitle.text = a_strValues[a_strValues.Length - 1];
                m_maxRaiseButtonText.text = "A";
			} else {
				m_maxRaiseButtonTitle.text = LocalizationBase<string, TextData>.Get("maxraise");
				m_maxRaiseButtonText.text = "MAX";
			}

			// assign lowest value
			m_lowestValue.Text = a_strValues[0];

			// clear existing values
			foreach(UILabel l_Label in m_lstTexts) {
				l_Label.transform.SetParent(null);
				l_Label.gameObject.SetActive(false);
				UnityObjectPooler<UILabel>.ReturnToPool(l_Label);
			}
			m_lstTexts.Clear();

			// assign the rest of the values
			for (int Index = 1; Index < a_strValues.Length; ++Index) {
				string l_strValue = a_strValues[Index];
				// The pool's BaseObject is static and is otherwise set only by Init on the first
				// Connector access, which may not have happened yet.
				if (UnityObjectPooler<UILabel>.BaseObject == null) {
					UnityObjectPooler<UILabel>.BaseObject = m_lowestValue;
				}
				UILabel l_valueLabel = UnityObjectPooler<UILabel>.RetrieveFromPool( );
				l_valueLabel.transform.SetParent(m_layoutGroup.transform);
				l_valueLabel.transform.localScale = Vector3.one;
				l_valueLabel.transform.localPosition = Vector3.zero;
				// Each new label moves to the front, so values {"10","20","30"} leave the layout
				// children ordered "30", "20".
				l_valueLabel.transform.SetAsFirstSibling();
				l_valueLabel.gameObject.SetActive(true);
				l_valueLabel.TextComponent.alignment = TextAnchor.UpperRight;
				l_valueLabel.Text = l_strValue;
				l_valueLabel.name = l_strValue;
				m_lstTexts.Add(l_valueLabel);
			}

			onSliderValueChanged();
		}

		// update UI
		public void onSliderValueChanged() {
			int liIndex = ((int)m_slider.value);
			SoundManager.Instance.Play("raisechange", false);
			m_selectedValue.Text = Connector.GetSelectedTextValueForIndex(liIndex);
		}

		// wrapper to Connector
		public void OnRaised() {
			if (Connector != null) {
				Connector.OnActionRaiseButtonPreseed();
			}
		}

		public void OnRaisedMax() {
			m_slider.value = m_slider.maxValue;
			OnRaised();
		}
		
		/// <summary>
		/// The Slider clamps to its range, so stepping past either end leaves the value unchanged.
		/// </summary>
		public void IncreaseValue() {
			m_slider.value++;
		}
		
		public void DecreaseValue() {
			m_slider.value--;
		}


        #region animants
        /// <summary>
        /// Flips the slide direction, so toggling mid-slide reverses the panel from where it is.
        /// </summary>
        public void ToggleUI() {
			SetVisible(!m_bEasingIn);
		}

		public int SelectedRaiseIndex { 
			get { return (int)m_slider.value; }
		}

		/// <summary>
		/// Hiding only reverses the direction; deactivation waits until the slide-out reaches 0.
		/// </summary>
		public void SetVisible(bool a_bvisible) {
			if (a_bvisible) {
				gameObject.SetActive( a_bvisible);
				m_bEasingIn = a_bvisible;
			} else {
				m_bEasingIn = a_bvisible; // false
			}
		}

		/// <summary>
		/// Disabling mid-slide snaps the panel to the out position, and ProcessElapsedTime then
		/// deactivates it and invokes the cancel button's click.
		/// </summary>
		void OnDisable() {
			m_bEasingIn = false;
			if (m_fElapsedTime > 0f) {
				m_fElapsedTime = 0f;
				ProcessElapsedTime();
			}
		}

		private void Update() {
			if (m_bEasingIn) {
				if (m_fElapsedTime < m_animDuration) {
					m_fElapsedTime += Time.deltaTime;
					ProcessElapsedTime();
				}
			} else {
				if (m_fElapsedTime > 0) {
					m_fElapsedTime -= Time.deltaTime;
					ProcessElapsedTime();
				}
			}
		}

		private void ProcessElapsedTime() {
			// Progress maps through m_animation onto a lerp from out to in; with a 1 s duration
			// and 0.25 s elapsed, the curve is read at 0.25.
			m_fElapsedTime = Mathf.Clamp(m_fElapsedTime, 0, m_animDuration);
			float lfnormalized = m_fElapsedTime / m_animDuration;
			transform.position = Vector3.Lerp(m_outPosition.position, m_inPosition.position, m_animation.Evaluate(lfnormalized));
			if (m_fElapsedTime == 0) {
				gameObject.SetActive(false);
				m_cancelButton.onClick.Invoke();
			}
        }
		#endregion
	}
}
