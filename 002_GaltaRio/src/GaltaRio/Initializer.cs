/*
 * Brings up the debug console and the service singletons at startup. It finds a Reporter already
 * in the scene and initializes it if it hasn't been, then reads each manager's Instance so that
 * singleton exists before anything else uses it; end does nothing.
 */
namespace GaltaRio
{
    using ToolBox;
    using ToolBox.Framework;
    using ToolBox.Services;
    using UnityEngine;

    public sealed class Initializer
    {
        public static void begin()
        {
            // ensure debug console gets created
            var Reporter = Object.FindObjectOfType( typeof( Reporter ) ) as Reporter;
            // The Reporter test uses Unity's object-to-bool check, so a missing or destroyed
            // Reporter is skipped, and the Initialized flag keeps a second call to begin from
            // initializing it again.
            if( Reporter && !Reporter.Initialized )
            {
                Reporter.Initialize();
            }

            // create service singletons
            ToolBox.Graphics.Instance.GetHashCode();
            Misc.Instance.GetHashCode();
            TextUtil.Instance.GetHashCode();
            AdColonyManager.Instance.GetHashCode();
            FacebookManager.Instance.GetHashCode();
            PlayFabManager.Instance.GetHashCode();
            BranchIOManager.Instance.GetHashCode();
            OneSignalManager.Instance.GetHashCode();
        }

        public static void end()
        {
        }
    }
}
