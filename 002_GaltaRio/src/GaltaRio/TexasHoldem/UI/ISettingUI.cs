/*
 * Settings screen contract that pairs registered button callbacks with read/write values for
 * vibration, volume, the version text and the Facebook button label.
 */
using System;

namespace GaltaRio.TexasHoldem.UI
{
    /// <summary>
    /// Poker Game - Setting
    /// </summary>
    public interface ISettingUI : IUIImplementor
    {
        void SetFacebookLogInOutCallback(Action a_callback);
        void SetAccountInformationCallback(Action a_callback);
        void SetCustomerSupportLegalCallback(Action a_callback);

        void SetOnTnCButtonCallback(Action a_callback);
        void SetOnHandStrengthHelpButtonCallback(Action a_callback);

        bool VibrationToggle { get; set; }
        /// <summary>
        /// Unlike the volume callback, this one carries no value, so the current state is available
        /// only through VibrationToggle.
        /// </summary>
        void SetVibrationCallback(Action a_callback);

        float VolumeSlider { get; set; }
        void SetVolumeCallback(Action<float> a_callback);

        string VersionText { get; set; }
        string FacebookButtonText { get; set; }
    }
}
