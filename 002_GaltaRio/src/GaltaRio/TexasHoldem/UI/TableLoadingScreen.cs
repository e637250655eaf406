/*
 * Loading overlay that shows a city name, a loading message and a city picture downloaded from a
 * URL. Show activates the element and then fades it in, while Hide fades it out and runs the base
 * hide only afterwards.
 */
namespace GaltaRio.TexasHoldem.UI
{
    using GaltaRio.ToolBox.Services;
    using GaltaRio.ToolBox.UI;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class TableLoadingScreen : UIElement
    {
        string m_strCityImage = string.Empty;

        [SerializeField]
        RawImage m_cityImage;

        [SerializeField]
        Text m_cityName;

        [SerializeField]
        Text m_loadingText;

        [SerializeField]
        FadingEffectExecuter m_fader;

        public static TableLoadingScreen Instance
        {
            get; set;
        }

        public string CityName
        {
            get
            {
                return m_cityName.text;
            }
            set
            {
                m_cityName.text = value;
            }
        }

        public string LoadingText
        {
            get
            {
                return m_loadingText.text;
            }
            set
            {
                m_loadingText.text = value;
            }
        }

        public string CityImageURL
        {
            get
            {
                return m_strCityImage;
            }
            set
            {
                // A null or empty URL is ignored, and the previous URL and image stay in place.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                // The URL is stored before the download starts, and a string that is not a valid
                // absolute URI makes the Uri constructor throw at this point.
                m_strCityImage = value;
                DownloadManager.DownloadTexture(new Uri(value), delegate (Texture2D a_texture)
                {
                    // The image changes, and is tinted opaque white, only when the download
                    // returns a texture; a null result leaves the old picture.
                    if (a_texture != null)
                    {
                        m_cityImage.texture = a_texture;
                        m_cityImage.color = Color.white;

                    }
                }, DownloadManager.CachingFlag.Both);
            }
        }

        public override void Hide()
        {
            // The base hide is deferred to the fader's completion callback, so the element stays
            // active until the fade-out ends.
            m_fader.SetVisible(false, () => base.Hide());
        }

        public override void Show()
        {
            base.Show();
            m_fader.SetVisible(true, null);
        }
    }
}
