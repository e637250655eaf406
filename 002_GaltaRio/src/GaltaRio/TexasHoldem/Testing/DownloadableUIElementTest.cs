/*
 * Subscribes to AssetBundleManager's progress callback, starts downloading the required asset
 * bundles, and labels the latest progress reported.
 */
using GaltaRio.ToolBox.Services;
using UnityEngine;

namespace GaltaRio.TexasHoldem.Testing
{
    public class DownloadableUIElementTest : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {
            // Only the progress value is kept; the success flag is ignored.
            AssetBundleManager.DownloadProgressCallback += (a_fProgress, a_bSuccess) => { m_fProgress = a_fProgress; };
            AssetBundleManager.StartDownloadRequiredAsssetBundles();
        }

        float m_fProgress;

        void OnGUI()
        {
            GUILayout.Label("Pregress: " + m_fProgress);
        }
    }
}
