/*
 * Binds the generic localization base to concrete asset types and UI components: each Localization
 * class fixes a value type and its entry record, and each Localizer behaviour overrides Set to
 * write a value of that type into one property of its Target component. Every Set override does
 * nothing while Target is null.
 */
using System;
using Object = UnityEngine.Object;

namespace GaltaRio.TexasHoldem.Localization
{
    public class AudioLocalization : LocalizationBase<UnityEngine.AudioClip, AudioData>
    {

    }

    /// <summary>
    /// Only assigns the clip to the AudioSource; playback is not started here.
    /// </summary>
    public class AudioSourceLocalizer : LocalizationBase<UnityEngine.AudioClip, AudioData>.LocalizerBehaviour<UnityEngine.AudioSource>
    {
        public override void Set(UnityEngine.AudioClip a_data)
        {
            if (Target != null)
            {
                Target.clip = a_data;
            }
        }
    }

    public class FontLocalization : LocalizationBase<UnityEngine.Font, FontData>
    {

    }

    public class ImageLocalizer : LocalizationBase<UnityEngine.Sprite, SpriteData>.LocalizerBehaviour<UnityEngine.UI.Image>
    {
        public override void Set(UnityEngine.Sprite a_data)
        {
            if (Target != null)
            {
                // Writes overrideSprite rather than sprite, so the Image's own sprite field is
                // left unchanged.
                Target.overrideSprite = a_data;
            }
        }
    }

    public class SpriteLocalization : LocalizationBase<UnityEngine.Sprite, SpriteData>
    {

    }

    public class TextFontLocalizer : LocalizationBase<UnityEngine.Font, FontData>.LocalizerBehaviour<UnityEngine.UI.Text>
    {
        public override void Set(UnityEngine.Font a_data)
        {
            if (Target != null)
            {

                Target.font = a_data;
            }
        }
    }

    public class TextLocalization : LocalizationBase<string, TextData>
    {

    }

    public class TextLocalizer : LocalizationBase<string, TextData>.LocalizerBehaviour<UnityEngine.UI.Text>
    {
        public override void Set(string a_data)
        {
            if (Target != null)
            {
                Target.text = a_data;
            }
        }
    }

    /// <summary>
    /// Takes the same string entries as TextLocalizer but writes them to a TextMeshPro UI text
    /// instead of a legacy Text.
    /// </summary>
    public class TextMeshLocalizer : LocalizationBase<string, TextData>.LocalizerBehaviour<TMPro.TextMeshProUGUI>
    {
        public override void Set(string a_data)
        {
            if (Target != null)
            {
                Target.text = a_data;
            }
        }
    }

    public class TextureLocalization : LocalizationBase<UnityEngine.Texture, TextureData>
    {

    }
}
