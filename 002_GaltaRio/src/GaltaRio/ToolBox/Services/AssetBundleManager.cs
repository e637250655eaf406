using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace GaltaRio.ToolBox.Services
{
	/// <summary>
	/// Static registry of downloaded bundles and of required bundles to preload, shared
	/// process-wide; all state lives for the lifetime of the app domain.
	/// </summary>
	public static class AssetBundleManager
	{
		/// <summary>
		/// Receives overall progress in 0..1 and a flag that is false when a bundle failed to load.
		/// </summary>
		public static event Action<float, bool> DownloadProgressCallback = null;

		private static Dictionary<string, AssetBundle> s_assetBundles = new Dictionary<string, AssetBundle> ();

		// path of the raw asset, with progress
		private static Dictionary<string, float> s_dictRawAssets = new Dictionary<string, float>();

		//prefab is actually raw asset but contains reference to the raw asset
		private static Dictionary<string, float> s_dictPrefabAssets = new Dictionary<string, float> ();

		//raw asset percentage
		private static float s_fRawAssetDownloadFraction = 0.0f;

		//prefab asset percentage
		private static float s_fPrefabAssetDownloadFraction = 0.0f;

		/// <summary>
		/// Downloads the asset bundle.
		/// </summary>
		/// <param name="a_strBundlePath">A string bundle path.</param>
		/// <param name="a_callback">A callback.</param>
		/// <param name="a_progressCallback">A progress callback.</param>
		public static void DownloadAssetBundle (string a_strBundlePath, Action<string, AssetBundle> a_callback, Action<string, float> a_progressCallback = null)
		{
			// Without a completion callback nothing is downloaded at all, not even into the cache.
			if ( null == a_callback )
			{
				return;
			}

			//check if it is already in cache
			if ( s_assetBundles.ContainsKey( a_strBundlePath ) && null != s_assetBundles[ a_strBundlePath ] )
			{
				// A cached bundle is handed back synchronously, before this method returns.
				a_callback.Invoke( a_strBundlePath, s_assetBundles[ a_strBundlePath ] );
				return;
			}

			// The bundle path is used both as the URL and as the cache key, so it must be an
			// absolute URI or the Uri constructor throws.
			DownloadManager.DownloadAssetBundle( new Uri( a_strBundlePath ), a_strBundlePath,
				( a_strURL, a_bundle ) =>
				{
					if ( null != a_bundle )
					{
						// Only successful loads are cached, so a failed path is downloaded again
						// on the next request.
						CacheAssetBundle( a_strURL, a_bundle );
					}

					if ( null != a_callback )
					{
						a_callback( a_strURL, a_bundle );
					}
				},
				a_progressCallback,
				DownloadManager.CachingFlag.Both );
		}

		/// <summary>
		/// Caches the asset bundle.
		/// </summary>
		/// <param name="a_strKey">A string key.</param>
		public static void CacheAssetBundle( string a_strKey, AssetBundle a_bundle )
		{
			s_assetBundles[ a_strKey ] = a_bundle;
		}

		/// <summary>
		/// Gets the cached asset bundle.
		/// </summary>
		/// <param name="a_strKey">A string key.</param>
		public static AssetBundle GetCachedAssetBundle( string a_strKey )
		{
			AssetBundle a_bundle = null;
			s_assetBundles.TryGetValue( a_strKey, out a_bundle );
			return a_bundle;
		}

		/// <summary>
		/// Determines if is asset bundle cached the specified a_strKey.
		/// </summary>
		/// <returns><c>true</c> if is asset bundle cached the specified a_strKey; otherwise, <c>false</c>.</returns>
		/// <param name="a_strKey">A string key.</param>
		public static bool IsAssetBundleCached( string a_strKey )
		{
			AssetBundle a_bundle = null;
			s_assetBundles.TryGetValue( a_strKey, out a_bundle );
			return null != a_bundle;
		}

		/// <summary>
		/// Adds the raw asset dependency.
		/// </summary>
		/// <param name="a_URL">URL.</param>
		public static void AddRawAssetsDependency( string a_URL )
		{
			// Re-adding an existing URL resets its progress to zero, which makes it eligible for
			// download again.
			s_dictRawAssets [ a_URL ] = 0f;
		}

		/// <summary>
		/// Adds the prefab asset dependency.
		/// </summary>
		/// <param name="a_URL">URL.</param>
		public static void AddAssetsDependency( string a_URL )
		{
			s_dictPrefabAssets [ a_URL ] = 0f;
		}

		/// <summary>
		/// Starts the download required asssetbundles.
		/// </summary>
		public static void StartDownloadRequiredAsssetBundles()
		{
			//raw asset
			foreach ( KeyValuePair<string,float> val in s_dictRawAssets.ToList() )
			{
				// Only entries still at exactly zero start a download; entries partly done from a
				// previous run are skipped.
				if (  val.Value == 0f )
				{
					//start download
					DownloadAssetBundle( val.Key,
						( a_strPath, a_ab ) => 
					{
						//loading the asset causes lag in the main thread (frame time is high), but smooths out the loading process
						if ( null != a_ab )
						{
							// Loading every asset up front is done for its side effect; the
							// returned array is not used.
							UnityEngine.Object[] allAssets = a_ab.LoadAllAssets();

							// Marked complete only after the assets are loaded, so progress
							// reaches 1 after the main-thread load cost has been paid.
							s_dictRawAssets [ a_strPath ] = 1f;
							CalculateRawAssetDownloadFraction();
							RaiseUpdateProgressEvent();
						}
						else
						{
							if ( null != DownloadProgressCallback )
							{
								// Failure leaves the entry at its last progress value, so overall
								// progress never reaches 1 for this run.
								DownloadProgressCallback( OverAllDownloadProgress, false );
							}
						}
					},
						DetailedDownloadProgressCallback );
				}
			}

			//update raw asset percentage
			CalculateRawAssetDownloadFraction();

			//prefab asset
			foreach ( KeyValuePair<string,float> prefab in s_dictPrefabAssets.ToList() )
			{
				// A URL present in both raw and prefab lists is requested twice; the second
				// request may hit the bundle cache.
				if (  prefab.Value == 0f )
				{
					DownloadAssetBundle( prefab.Key,
						( a_strPath, a_ab ) => 
						{
							//get notified about download completion of prefab asset
							if ( null != a_ab )
							{
								s_dictPrefabAssets [ a_strPath ] = 1f;
								CalculatePrefabAssetDownloadFraction();
								RaiseUpdateProgressEvent();
							}
							else
							{
								if ( null != DownloadProgressCallback )
								{
									DownloadProgressCallback( OverAllDownloadProgress, false );
								}
							}
						}, 
												 DetailedDownloadProgressCallback );
				}
			}
			//update prefab asset percentage
			CalculatePrefabAssetDownloadFraction();


			// Raised once after starting, so listeners get an initial value even when nothing
			// needed downloading (empty lists report 1).
			RaiseUpdateProgressEvent();
		}


		/// <summary>
		/// Starts the download required asssetbundles.
		/// </summary>
		public static void StartDownloadRequiredAsssetBundlesNonParallel()
		{
			//raw asset
			Dictionary<string,float> dictAllAssets = new Dictionary<string, float>();
			// Raw entries come first, so raw bundles download before prefab bundles.
			foreach ( KeyValuePair<string,float> val in s_dictRawAssets )
			{
				dictAllAssets.Add ( val.Key, val.Value );
			}
			//prefab asset
			foreach ( KeyValuePair<string,float> prefab in s_dictPrefabAssets )
			{
				// A URL registered as both raw and prefab keeps its raw position with the prefab progress.
				dictAllAssets [ prefab.Key ] = prefab.Value;
			}

			// Order follows dictionary enumeration order, which for insertion-only dictionaries
			// matches insertion order in practice.
			KeyValuePair<string,float>[] arrAllAssets = dictAllAssets.ToArray();

			if ( arrAllAssets.Length > 0 )
			{
				// Always starts with the first entry even if its progress is already non-zero.
				InitialteNonParallelDownload ( arrAllAssets, arrAllAssets [ 0 ].Key );
			}

			// Only the prefab fraction is refreshed here; the raw fraction keeps its last computed
			// value until a callback updates it.
			CalculatePrefabAssetDownloadFraction();
			RaiseUpdateProgressEvent();
		}

		/// <summary>
		/// Downloads one bundle, then chains to the next entry once it finishes, whether it
		/// succeeded or failed.
		/// </summary>
		private static void InitialteNonParallelDownload( KeyValuePair<string,float>[] arrAssets, string a_strCurrentRawAssetToDownload )
		{
			DownloadAssetBundle( a_strCurrentRawAssetToDownload,
				( a_strPath, a_ab ) => 
				{
					//get notified about download completion of prefab asset
					if ( null != a_ab )
					{
						UpdateAssetProgress ( a_strPath, 1f );
						CalculateRawAssetDownloadFraction();
						CalculatePrefabAssetDownloadFraction();
						RaiseUpdateProgressEvent();
					}
					else
					{
						if ( null != DownloadProgressCallback )
						{
							DownloadProgressCallback( OverAllDownloadProgress, false );
						}
					}


					//check for the next item to install
					for ( int i = 0; i < arrAssets.Length; ++i )
					{
						if ( string.Compare ( arrAssets [ i ].Key, a_strCurrentRawAssetToDownload ) == 0 )
						{
							int nextIndex = i + 1;
							// The chain stops at the first later entry whose snapshot progress is
							// non-zero; entries after it are not started.
							if (  nextIndex < arrAssets.Length && arrAssets [ nextIndex ].Value == 0f  )
							{
								InitialteNonParallelDownload ( arrAssets, arrAssets [ nextIndex ].Key );
							}
							break;
						}
					}

				}, 
								 DetailedDownloadProgressCallback );
		}

		/// <summary>
		/// Detailed download progress handler.
		/// </summary>
		/// <param name="a_strPath">A string path.</param>
		/// <param name="a_fPercent">A fraction percentage (0.0 to 1.0).</param>
		private static void DetailedDownloadProgressCallback( string a_strPath, float a_fPercent )
		{
			// Each chunk of progress recomputes both fractions, a full pass over both lists per
			// notification.
			UpdateAssetProgress ( a_strPath, a_fPercent );
			CalculateRawAssetDownloadFraction();
			CalculatePrefabAssetDownloadFraction();
			RaiseUpdateProgressEvent();
		}

		/// <summary>
		/// Updates the asset progress.
		/// </summary>
		/// <param name="a_strPath">A string path.</param>
		/// <param name="a_fPercent">A fraction percentage (0.0 to 1.0).</param>
		private static void UpdateAssetProgress( string a_strPath, float a_fPercent )
		{
			foreach ( KeyValuePair<string,float> val in s_dictRawAssets )
			{
				if ( string.Compare ( val.Key, a_strPath ) == 0 )
				{
					// Raw list wins when a path is in both lists; the prefab entry is then never
					// updated.
					s_dictRawAssets [ a_strPath ] = a_fPercent;
					return;
				}
			}

			foreach ( KeyValuePair<string,float> prefab in s_dictPrefabAssets )
			{
				if ( string.Compare ( prefab.Key, a_strPath ) == 0 )
				{
					s_dictPrefabAssets [ a_strPath ] = a_fPercent;
					return;
				}
			}
		}


		/// <summary>
		/// Raises the DownloadProgressCallback event.
		/// </summary>
		private static void RaiseUpdateProgressEvent()
		{
			if ( null != DownloadProgressCallback )
			{
				DownloadProgressCallback ( OverAllDownloadProgress, true );
			}
		}

		/// <summary>
		/// Calculates the raw asset download fraction.
		/// </summary>
		private static void CalculateRawAssetDownloadFraction()
		{
			s_fRawAssetDownloadFraction = CalculateDownloadFraction ( s_dictRawAssets );
		}

		/// <summary>
		/// Calculates the prefab asset download fraction.
		/// </summary>
		private static void CalculatePrefabAssetDownloadFraction()
		{
			s_fPrefabAssetDownloadFraction = CalculateDownloadFraction ( s_dictPrefabAssets );
		}

		/// <summary>
		/// Calculates the download fraction.
		/// </summary>
		/// <returns>The download fraction.</returns>
		/// <param name="a_dict">A dictionary.</param>
		private static float CalculateDownloadFraction( Dictionary<string,float> a_dict )
		{
			float fTotal = 0;
			foreach ( KeyValuePair<string,float> val in a_dict )
			{
				fTotal += val.Value;
			}
			// An empty list counts as fully done, e.g. 2 raw bundles at 0.5 and 1.0 with no
			// prefabs gives (0.75 + 1) / 2 = 0.875 overall.
			return a_dict.Count > 0 ? ( fTotal / (float)a_dict.Count ) : 1f;
		}

		/// <value>The overall download progress (0.0 to 1.0).</value>
		public static float OverAllDownloadProgress 
		{ 
			get
			{
				// Raw and prefab groups are weighted equally regardless of how many bundles each
				// holds, e.g. 1 raw at 1.0 and 9 prefabs at 0 gives 0.5.
				return ( s_fPrefabAssetDownloadFraction + s_fRawAssetDownloadFraction ) / 2f;
			}
		}
	}
}
