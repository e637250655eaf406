/*
 * Animates a card being raised or lowered. RiseUp and SetDown only set the Fader's direction,
 * Update advances the fader by the frame time, and the fader's update callback drives every visual
 * from one fraction. That fraction is reshaped by an animation curve and then interpolates the
 * card face position, the shadow's size, colour and position, the glow alpha, the tan colour and
 * the particle tint alpha. The component also runs in edit mode, but the callback is only attached
 * in play mode. OnDisable forces the fraction to 0, so a disabled card shows its start state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GaltaRio.TexasHoldem.UI
{
    [ExecuteInEditMode]
    public class CardRaiser : MonoBehaviour
    {
        #region Variables
        [SerializeField]
        Image m_glowImage;

        [SerializeField]
        Image m_tanImage;

        /// <summary>
        /// When set, raising the card also moves it last among its siblings.
        /// </summary>
        [SerializeField]
        bool m_bChangeOrder;

        [SerializeField]
        Fader m_fader;
        public Fader Fader
        {
            get
            {
                return this.m_fader;
            }
        }

        [Header("Settings for card face")]
        [SerializeField]
        Transform m_cardFace;

        [Header("Settings for card shadow")]
        [SerializeField]
        Image m_cardShadow;

        [SerializeField]
        ParticlePlayground.PlaygroundParticlesC[] playGroundParicles;

        [SerializeField]
        Color m_tanColorStart = Color.white;

        [SerializeField]
        Color m_tanColorEnd = Color.white;

        [SerializeField]
        AnimationCurve m_animationCurve = AnimationCurve.Linear(0, 0, 1, 1);

        [SerializeField]
        Vector3 m_vecStartPosition = Vector3.zero;

        [SerializeField]
        Vector3 m_vecTargetPosition = Vector3.zero;

        [SerializeField]
        Vector2 m_vecSizeDeltaStart = Vector2.zero;

        [SerializeField]
        Vector2 m_vecSizeDeltaEnd = Vector2.zero;

        [SerializeField]
        Color m_colorStart = Color.white;

        [SerializeField]
        Color m_colorEnd = Color.white;

        [SerializeField]
        Vector3 m_vecStartPositionShadow = Vector3.zero;

        [SerializeField]
        Vector3 m_vecTargetPositionShadow = Vector3.zero;
        #endregion

        #region Mono
        void Start()
        {
            if (Application.isPlaying)
            {            
                // Only attached while playing, so in edit mode the fader still advances in Update
                // but no visuals follow it.
                this.m_fader.OnFaderUpdate += this.OnFaderUpdate;
            }
        }
        #endregion

        #region Methods Public
        public void RiseUp()
        {
            if (this.m_bChangeOrder)
            {
                // In a Unity UI hierarchy, later siblings draw on top, so the raised card covers
                // its neighbours.
                this.transform.SetAsLastSibling();
            }
            this.m_fader.FadeDirection = Fader.Direction.FadingIn;
        }
        public void SetDown()
        {
            this.m_fader.FadeDirection = Fader.Direction.FadingOut;
        }
        #endregion

        #region Methods Private
        void OnFaderUpdate(float a_fFraction)
        {
            // The default linear curve maps 0 to 0 and 1 to 1, leaving the fraction unchanged; the
            // remapped value feeds every interpolation and alpha below.
            a_fFraction = this.m_animationCurve.Evaluate(a_fFraction);
            this.m_cardFace.localPosition = Vector3.Lerp(this.m_vecStartPosition, this.m_vecTargetPosition, a_fFraction);

            this.m_cardShadow.rectTransform.sizeDelta = Vector2.Lerp(this.m_vecSizeDeltaStart, this.m_vecSizeDeltaEnd, a_fFraction);
            this.m_cardShadow.color = Color.Lerp(this.m_colorStart, this.m_colorEnd, a_fFraction);
            this.m_cardShadow.transform.localPosition = Vector3.Lerp(this.m_vecStartPositionShadow, this.m_vecTargetPositionShadow, a_fFraction);

            // The glow's alpha equals the curved fraction while its RGB is kept, so it is
            // invisible at 0 and opaque at 1.
            this.SetColorToImage(this.m_glowImage, a_fFraction);

            // The tan image receives the whole interpolated colour, alpha included.
            this.SetColorToImage(this.m_tanImage, Color.Lerp(this.m_tanColorStart, this.m_tanColorEnd, a_fFraction));

            // Particle materials are only touched while playing; a null array skips the loop.
            if (Application.isPlaying && this.playGroundParicles != null)
            {
                for (int i = 0; i < this.playGroundParicles.Length; i++)
                {
                    ParticlePlayground.PlaygroundParticlesC item = this.playGroundParicles[i];
                    Color color = item.particleSystemRenderer.material.GetColor("_TintColor");
                    // Only the alpha of the tint is replaced; the existing RGB stays.
                    color.a = a_fFraction;
                    item.particleSystemRenderer.material.SetColor("_TintColor", color);
                }
            }
        }

        /// <summary>
        /// Alpha-only overload; a null image is skipped, so the glow image may be left unassigned.
        /// </summary>
        void SetColorToImage(Image a_image, float a_fFraction)
        {
            if (a_image != null)
            {
                Color color = a_image.color;
                color.a = a_fFraction;
                a_image.color = color;
            }
        }

        /// <summary>
        /// Full-colour overload, also skipping a null image.
        /// </summary>
        void SetColorToImage(Image a_image, Color a_color)
        {
            if (a_image != null)
            {
                a_image.color = a_color;
            }
        }

        void Update()
        {
            // The fader is advanced from here, so the animation stops whenever this component
            // stops updating.
            this.m_fader.Update(Time.deltaTime);
        }

        void OnDisable()
        {
            // Snaps all visuals to the start values; the fader's direction is left as it was.
            this.OnFaderUpdate(0);
        }
        #endregion
    }
}
