/*
 * Plays a pooled fly-away effect in which a copy of this component fades in, moves to a target and
 * fades out. Each instance registers itself in Awake as the pool's base object under its own
 * instance ID. Translocate takes a copy from that pool, links it back through Parent, lets the
 * subclass copy data into it via FillData, then starts FlyAway. When the last fade finishes, the
 * copy deactivates and goes back to the pool keyed by its parent's ID.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GaltaRio.ToolBox.Utilities;

namespace GaltaRio.TexasHoldem.UI
{
    public abstract class Translocator : MonoBehaviour
    {
        [SerializeField]
        private Graphic[] m_graphics;

        private float m_fOpacity;

        private void Awake()
        {
            UnityObjectPooler<Translocator, int>.SetBaseObject(GetInstanceID(), this);
        }

        protected abstract void FillData(Translocator a_target);

        public void Translocate(Transform a_target, float a_fFadeDuration, float a_fTranslocationDuration)
        {
            // Subclasses can veto the effect; the base always allows it.
            if (!ShouldPerform)
                return;

            Translocator target = UnityObjectPooler<Translocator, int>.RetrieveFromPool(GetInstanceID());
            target.gameObject.SetActive(true);
            target.IsInstantiated = true;
            target.Parent = this;

            FillData(target);
            target.FlyAway(a_target, a_fFadeDuration, a_fTranslocationDuration);
        }

        protected virtual bool ShouldPerform
        {
            get { return true; }
        }

        private void FlyAway(Transform a_destination, float a_fFadeDuration, float a_fTranslocationDuration)
        {
            SetOpacity(0);
            // Fade in, move and fade out run in sequence, so 0.2 and 0.5 take 0.9 seconds in all.
            DOTween.To(GetOpacity, SetOpacity, 1, a_fFadeDuration)
                .OnComplete(delegate ()
                {
                    transform.DOMove(a_destination.position, a_fTranslocationDuration)
                    .OnComplete(delegate ()
                    {
                        DOTween.To(GetOpacity, SetOpacity, 0, a_fFadeDuration)
                        .OnComplete(ReturnToPool);
                    });
                });
        }

        public bool IsTranslocating
        {
            get;
            private set;
        }

        public bool IsInstantiated
        {
            get;
            private set;
        }

        private Translocator Parent
        {
            get;
            set;
        }

        private void ReturnToPool()
        {
            gameObject.SetActive(false);
            // The pool is keyed by the original's ID, not this copy's.
            UnityObjectPooler<Translocator, int>.ReturnToPool(Parent.GetInstanceID(), this);
        }

        private void SetOpacity(float a_opacity)
        {
            foreach (Graphic graphic in m_graphics)
            {
                Color col = graphic.color;
                col.a = a_opacity;
                graphic.color = col;
            }

            m_fOpacity = a_opacity;
        }

        private float GetOpacity()
        {
            return m_fOpacity;
        }
    }
}
