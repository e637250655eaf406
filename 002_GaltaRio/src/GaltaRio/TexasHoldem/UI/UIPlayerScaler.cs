/*
 * Gives the player its transparency and scale effects. The original colors of m_Images are
 * captured once, in Awake or on the first transparency call, and SetNonSemiTransparent restores
 * them from that snapshot, so color changes made after the capture are undone on restore. Scale
 * changes are DOTween tweens on this transform.
 */
namespace GaltaRio.TexasHoldem.UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using System.Collections.Generic;
    using DG.Tweening;

    class UIPlayerScaler : MonoBehaviour
    {
        [SerializeField]
        private List<Image> m_Images;

        private Dictionary<Image, Color> _OrignalColor = new Dictionary<Image, Color>();

        private void Awake()
        {
            if (_OrignalColor.Count == 0) SaveOrignalColor();
        }

        private void SaveOrignalColor()
        {
            foreach (var item in m_Images)
            {
                _OrignalColor[item] = item.color;
            }

        }

        public void SetSemiTransparent()
        {
            if (_OrignalColor.Count == 0)
            {
                SaveOrignalColor();
            }

            foreach (var item in m_Images)
            {
                Color tempColor = item.color;
                // Only alpha changes and RGB is kept, so calling this twice gives the same result.
                tempColor.a = .5f;
                item.color = tempColor;
            }
        }

        public void SetNonSemiTransparent()
        {

            if (_OrignalColor.Count == 0)
            {
                SaveOrignalColor();
            }

            foreach (var item in m_Images)
            {
                item.color = _OrignalColor[item];
            }
        }

        public void setScaleBig()
        {
            // Dips to 0.9 over 0.25 seconds, then grows to 1.1 over 1 second; setScaleSmall is the
            // mirror image.
            transform.DOScale(new Vector3(0.9f, 0.9f, 1f), 0.25f).OnComplete(() => { transform.DOScale(new Vector3(1.1f, 1.1f, 1f), 1f); });
        }

        public void setScaleSmall()
        {
            transform.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.25f).OnComplete(() => { transform.DOScale(new Vector3(.9f, .9f, 1f), 1f); });
        }

        public void setScaleNormal()
        {
            // Kills any running scale tween first, then tweens the scale back to 1.
            transform.DOKill();
            // Runs after DOKill, so an earlier two-step tween cannot fire its second step
            // afterwards.
            transform.DOScale(new Vector3(1f, 1f, 1f), 0.25f);
        }

    }

}
