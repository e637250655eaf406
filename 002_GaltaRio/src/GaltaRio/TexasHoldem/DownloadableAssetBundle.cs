/*
 * Downloads an AssetBundle through the DownloadableContent base, with optional retries and a
 * shared cache in AssetBundleManager keyed by URL. Subscribing to OnAssetBundleDownloaded either
 * fires the handler at once when the bundle is already loaded, or queues the handler and starts
 * the download if none is running. DownloadData skips the network when the manager already holds
 * the bundle. Convert loads raw bytes and registers the result in the cache, and OnDataDownloaded
 * fires the queued handlers once.
 */
using GaltaRio.ToolBox.Services;
using GaltaRio.ToolBox.Utilities;
using System;
using UnityEngine;

namespace GaltaRio.TexasHoldem
{
    public class DownloadableAssetBundle : DownloadableContent<AssetBundle>
    {
        /// <summary>
        /// The default of -1 allows no retries, because CurrentRetryCount starts at 0 and 0 &lt; -1
        /// is false.
        /// </summary>
        [SerializeField]
        private int m_numberOfRetryDownload = -1;
        

        //---------------------------------API Functions--------------------------
        public event Action<DownloadableAssetBundle> OnAssetBundleDownloaded
        {
            add
            {
                // If the bundle is already loaded, the handler runs immediately and is not stored.
                if (Data != null)
                {
                    value(this);
                }
                else
                {
                    m_onAssetBundleDownloaded += value;
                    if (!IsDataBeingDownloaded)
                    {
                        // The callback is empty; subscribers are reached through OnDataDownloaded.
                        StartDownload(
                            delegate(AssetBundle a_bundle)
                            {
                            }
                        );
                    }
                }
            }
            remove
            {
                m_onAssetBundleDownloaded -= value;
            }
        }
        //------------------------------------------------------------------------
        
        
        //---------------------Members---------------------------
        private event Action<DownloadableAssetBundle> m_onAssetBundleDownloaded;
        
        public int NumberOfDownloadRetries { get { return m_numberOfRetryDownload; } set { m_numberOfRetryDownload = value; } }
        public AssetBundle CachedAssetBundle { get { return AssetBundleManager.GetCachedAssetBundle(URL); } }
        //-------------------------------------------------------------


        //-----------------------------Helper Functions--------------------
        private int CurrentRetryCount { get; set; }
        
        protected sealed override AssetBundle Convert(byte[] a_rawData)
		{
            if (Data != null)
            {
                return Data;
            }
            
            AssetBundle assetBundle = AssetBundle.LoadFromMemory(a_rawData);
            AssetBundleManager.CacheAssetBundle(URL, assetBundle);
            return assetBundle;
		}

		protected sealed override void DownloadData(Action<string, byte[]> a_callback)
		{
            if(AssetBundleManager.IsAssetBundleCached(URL))
            {
                // A cached bundle is reported with null bytes instead of being downloaded again.
                a_callback(URL, null);
            }
            else
            {
                DownloadManager.DownloadData(new Uri(URL),
			        delegate (byte[] a_data)
			        {
                        // Only a null result is retried. With NumberOfDownloadRetries at 2,
                        // failures at counts 0 and 1 retry and the failure at count 2 passes the
                        // null on, so there are three attempts in all; the counter is never reset.
                        if(a_data == null && CurrentRetryCount < NumberOfDownloadRetries)
                        {
                            CurrentRetryCount++;
                            DownloadData(a_callback);
                            return;
                        }
                        
                        a_callback(URL, a_data);
			        }
			    );
            }
		}

		protected override void OnDataDownloaded()
		{
            if(m_onAssetBundleDownloaded != null)
            {
                m_onAssetBundleDownloaded(this);
                // Cleared after firing, so each handler runs at most once.
                m_onAssetBundleDownloaded = null;
            }
		}
        //------------------------------------------------------------------
    }
}
