/*
 * Downloads gameconfig.json from the current profile's base URL and parses it into THGame's
 * GameConfig. It then registers the raw and required asset bundles with AssetBundleManager and
 * starts their download. The caller's callback receives progress and success from
 * AssetBundleManager until progress reaches 1 or a failure arrives; then the callback is dropped
 * and the elapsed load time is recorded. m_callback also marks a load as in progress, so only one
 * load runs at a time.
 */
using System;
using System.IO;
using GaltaRio.ToolBox.Services;
using GaltaRio.ToolBox.Utilities;
using UnityEngine;

namespace GaltaRio.TexasHoldem
{
    public static class GameConfigLoader
    {
        private static float _fGameConfigLoadingStartTime = 0.0f;
        /// <summary>
        /// Non-null while a load is running; Load refuses to start another until it is cleared.
        /// </summary>
        private static Action<float, bool> m_callback = null;

        //------------------------------Getter/Setter-------------------------
        public static float TimeTakenForGameConfigLoadingProcess { get; private set; }
        public static AvatarListConfig AvatarListConfig { get { return m_AvatarListConfig; } }
		public static TableDataConfig TableDataConfig { get { return m_TableDataConfig; } }
        //--------------------------------------------------------------------


        //--------------------------------------------------------------------
        private static AvatarListConfig m_AvatarListConfig;
		private static TableDataConfig m_TableDataConfig;
        //--------------------------------------------------------------------

        
        //--------------------------------------------------------------------
        private static void DownloadProgressCallback(float a_fProgress, bool a_bSuccess)
        {
            if (m_callback != null)
            {
                m_callback(a_fProgress, a_bSuccess);
            }

            // Finishes on full success or on any failure: it records the time, drops the callback
            // and unsubscribes, so later progress events no longer reach this method.
            if((a_bSuccess && a_fProgress >= 1.0f) || !a_bSuccess)
            {
                var timeOfLoadingEnd = UnityEngine.Time.time;
                TimeTakenForGameConfigLoadingProcess = timeOfLoadingEnd - _fGameConfigLoadingStartTime;
                m_callback = null;
                AssetBundleManager.DownloadProgressCallback -= DownloadProgressCallback;
            }
        }


		public static void Load(Action<float, bool> a_callback)
        {
            if(m_callback != null)
            {
                // A second Load during a running one is ignored, and its callback is never
                // invoked.
                return;
            }

			m_callback = a_callback;
            _fGameConfigLoadingStartTime = UnityEngine.Time.time;

            // Path.Combine adds the platform's directory separator between the base URL and the
            // file name when the base does not end with one.
            string gameConfigURL = System.IO.Path.Combine(GameProfileHandler.CurrentGameProfile.BaseURL, "gameconfig.json");
            
			DownloadManager.DownloadText(new Uri(gameConfigURL), OnDownloadCompleted);
        }

        private static void OnDownloadCompleted(string a_strData)
        {
            // Empty, failed or unparsable text leaves GameConfig null, which counts as a failed
            // load below.
            GameConfig parsedConfig = null;
            try
            {
                parsedConfig = string.IsNullOrEmpty(a_strData) ? null : JsonUtility.FromJson<GameConfig>(a_strData);
            }
            catch (ArgumentException)
            {
            }
            // Stored even when null, so a failed load clears any earlier config.
            THGame.Instance.GameConfig = parsedConfig;

            var gameConfig = THGame.Instance.GameConfig;
			if (gameConfig != null)
			{
				var rawAssets = gameConfig.RawAssetsConfig;
				if (rawAssets != null)
				{
					foreach (var strBundleName in rawAssets.RawAssetsList)
					{
                        // Bundle names are relative to the profile's asset bundle base URL.
                        AssetBundleManager.AddRawAssetsDependency(Path.Combine(GameProfileHandler.CurrentGameProfile.AssetBundleBaseURL, strBundleName));
					}
				}

				var requiredAssets = gameConfig.RequiredAssetsConfig;
				if (requiredAssets != null)
				{
					//The assets mentioned in url list should have to be the Assets required for the game to proceed further.
					foreach (var strBundleName in requiredAssets.RequiredAssetList)
					{
                        AssetBundleManager.AddAssetsDependency(Path.Combine(GameProfileHandler.CurrentGameProfile.AssetBundleBaseURL, strBundleName));
					}
				}

                m_AvatarListConfig = gameConfig.AvatarListConfig;

				m_TableDataConfig = gameConfig.TableDataConfig;

				// Subscribed before the download starts, so no progress report is missed.
				AssetBundleManager.DownloadProgressCallback += DownloadProgressCallback;
				AssetBundleManager.StartDownloadRequiredAsssetBundles();

			}
            else
            {
				if(m_callback != null)
                {
                    // A parse failure is reported once as progress 0 with success false; the load
                    // time is not updated on this path.
                    m_callback(0, false);
                    m_callback = null;
                }

            }
        }
        //--------------------------------------------------------------------
    } //class GameConfigLoader
} //GaltaRio.TexasHoldem
