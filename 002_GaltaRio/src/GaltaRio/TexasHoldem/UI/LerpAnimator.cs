/*
 * Animates a badge from one progress value between 0 and 1 that a Fader drives. SetProgress splits
 * that value: the first share scales the badge up and fades its graphics in, and the remainder
 * slides out a text background and fades the text in. Animate fades the badge out, then, on
 * completion, swaps in the new icon, colors and text and fades back in. The component runs in edit
 * mode, but the fader only advances while playing.
 */
using UnityEngine;
using UnityEngine.UI;
using GaltaRio.TexasHoldem.Localization;
using GaltaRio.ToolBox.UI;

namespace GaltaRio.TexasHoldem.UI
{
    [ExecuteInEditMode]
    class LerpAnimator : MonoBehaviour
    {
        [SerializeField]
        private Transform m_scaleTarget;

        [SerializeField]
        UILabel TextLabel;

        [SerializeField]
        Image m_headerIcon;

        [SerializeField]
        Image m_headBG;

        [SerializeField, Header("Slide out animation")]
        bool m_bMirror;

        [SerializeField]
        Image m_textContentBG;

        [SerializeField]
        Text m_textContent;

        /// <summary>
        /// Width, in sizeDelta units, of the text background when fully slid out.
        /// </summary>
        [SerializeField]
        float m_fContentBGLength = 1;

        [SerializeField]
        AnimationCurve m_slideinAnim = AnimationCurve.Linear(0, 0, 1, 1);

        [SerializeField, Header("Scale up animation")]
        AnimationCurve m_scaleAnim = AnimationCurve.Linear(0, 0, 1, 1);

        /// <summary>
        /// Share of the total progress used by the scale-up; the rest is used by the slide-out.
        /// </summary>
        [SerializeField, Range(0.0f, 1.0f)]
        float m_fScaleAnimFraction = 1;

        [SerializeField]
        Fader m_fader;

        [SerializeField]
        Graphic[] m_graphics;

        [Range(0.0f, 1.0f), SerializeField]
        float m_fProgress = 1;
        static float AnimTime = 1f;

        /// <summary>
        /// A null animator is ignored; otherwise the text is set and the object activated.
        /// </summary>
        private static void InitAnimator(LerpAnimator animator, Transform a_parent, UIPlayer a_player, EInGameUIActionButtons a_eAction, string a_strText)
        {
            if(animator == null)
            {
                return;
            }

            //!< Set text
            animator.Text = a_strText;

            //!< Show Action and text
            animator.gameObject.SetActive(true);
        }

        internal static void SetBaseObjects(EInGameUIActionButtons a_eAction, LerpAnimator a_animator)
        {
        }

        private float ElapsedTime { get; set; }
        void StartAnimation()
        {
            ElapsedTime = 0;

            //!< Update LocKey if needed
            TextLabel.Text = Text;
        }

        string Text
        {
            get { return TextLabel.Text; }
            set { TextLabel.Text = value; }
        }

        internal EInGameUIActionButtons Action { get; private set; }
        internal Vector3 StartPosition { get; set; }
        internal Vector3 EndPosition { get; set; }

        void Start()
        {
            // The fader's progress updates feed SetProgress, which sets scale, alpha and slide
            // together.
            m_fader.OnFaderUpdate = SetProgress;
        }

        void Update()
        {
            // In edit mode the fader isn't advanced, so the badge stays still in the editor.
            if (Application.isPlaying)
            {
                m_fader.Update(Time.deltaTime);
            }
        }

        void Recycle()
        {
        }

        void SetProgress(float a_fFraction)
        {
            // Example with a scale share of 0.4: progress 0.2 gives scale 0.5 and slide 0;
            // progress 0.7 gives scale 1 and slide (0.7 - 0.4) / 0.6 = 0.5.
            float fScaleFraction = GetNormalizedFraction(a_fFraction, m_fScaleAnimFraction, 0);

            // A zero share would mean dividing by zero, so the scale is fixed at full.
            if (m_fScaleAnimFraction != 0)
            {
                SetProgressScale(fScaleFraction);
            }
            else
            {
                SetProgressScale(1);
            }

            float fSlideFraction;
            // With a share of 1 the slide span has zero length, so the slide is fixed at fully
            // open.
            if (m_fScaleAnimFraction != 1)
            {
                fSlideFraction = GetNormalizedFraction(a_fFraction, 1 - m_fScaleAnimFraction, m_fScaleAnimFraction);
            }
            else
            {
                fSlideFraction = 1;
            }

            SetProgressSlideOutAnimation(fSlideFraction);
        }

        void SetProgressScale(float a_fFraction)
        {
            float fScale = m_scaleAnim.Evaluate(a_fFraction);

            var target = m_scaleTarget != null ? m_scaleTarget : transform;
            target.localScale = Vector3.one * fScale;

            // Alpha follows the raw fraction, not the scale curve.
            SetAlpha(a_fFraction);
        }

        public void SetAlpha(float a_fAlpha)
        {
            if (m_graphics != null)
            {
                // Only alpha changes; each graphic keeps its own RGB.
                foreach (var g in m_graphics)
                {
                    Color c = g.color;
                    c.a = a_fAlpha;
                    g.color = c;
                }
            }
        }

        public bool IsAnimating
        {
            get
            {
                // True while the fader is moving the badge toward either end.
                return m_fader.FadeDirection != Fader.Direction.None;
            }
        }

        void SetProgressSlideOutAnimation(float a_fFraction)
        {
            // The slide is skipped when there is no text background or no text to show.
            if (m_textContentBG != null && !string.IsNullOrEmpty(m_textContent.text))
            {
                RectTransform rect = m_textContentBG.rectTransform;

                a_fFraction = m_slideinAnim.Evaluate(a_fFraction);

                SetSlideoutDirection(m_bMirror);

                Vector2 s = rect.sizeDelta;
                s.x = m_fContentBGLength * a_fFraction;
                rect.sizeDelta = s;

                if (m_textContent != null)
                {
                    Color c = m_textContent.color;
                    // Text alpha is zero or below up to a fraction of 0.5 and then rises to 1; for
                    // example, 0.75 gives 0.5.
                    c.a = 1 - (1 - a_fFraction) * 2;
                    m_textContent.color = c;
                }
            }
        }
        public bool IsSlidingOutToLeft
        {
            get
            {
                return m_bMirror;
            }
            set
            {
                // Pivots are reapplied only when the direction actually changes.
                if (m_bMirror != value)
                {
                    m_bMirror = value;
                    SetSlideoutDirection(m_bMirror);
                }
            }
        }

        void SetSlideoutDirection(bool a_bTowardsLeft)
        {
            RectTransform rectBG = m_textContentBG.rectTransform;

            Vector2 pivot = rectBG.pivot;
            // A pivot of 1 pins the right edge, so the width grows leftward. The text gets the
            // opposite pivot.
            pivot.x = a_bTowardsLeft ? 1 : 0;
            rectBG.pivot = pivot;

            if (m_textContent != null)
            {
                RectTransform rect = m_textContent.rectTransform;
                pivot = rect.pivot;
                pivot.x = m_bMirror ? 0 : 1;
                rect.pivot = pivot;
            }
        }

        public void Animate(Sprite a_headerIcon, string a_innerText, Color a_headColor, Color a_headTextColor, Color a_contentColor)
        {
            // One-shot handler that removes itself; with a null icon nothing is swapped and the
            // badge stays faded out.
            m_fader.OnComplete = (a_direction) =>
            {
                m_fader.OnComplete = null;
                if (a_headerIcon != null)
                {
                    m_headBG.color = a_headColor;
                    m_headerIcon.sprite = a_headerIcon;
                    m_headerIcon.color = a_headTextColor;
                    m_textContent.text = a_innerText;
                    m_textContent.color = a_contentColor;
                    m_fader.FadeDirection = Fader.Direction.FadingIn;
                }
            };

            // Starts the fade-out; the completion handler above triggers the fade-in.
            m_fader.FadeDirection = Fader.Direction.FadingOut;
        }

        public float GetDuration()
        {
            return m_fader.Duration;
        }
        public void HideImmediate()
        {
            // Jumps straight to the faded-out end without animating.
            m_fader.SnapTo(Fader.Direction.FadingOut);
        }

        /// <summary>
        /// Maps the current fraction into a span: (current - start) / length, clamped to 0..1; for
        /// example, (0.7 - 0.4) / 0.6 = 0.5.
        /// </summary>
        float GetNormalizedFraction(float a_fCurrentFraction, float a_fTargetFraction, float a_fStartFraction)
        {
            float fNewFraction = a_fCurrentFraction - a_fStartFraction;

            fNewFraction /= a_fTargetFraction;
            fNewFraction = Mathf.Clamp(fNewFraction, 0, 1);

            return fNewFraction;
        }
    }
}
