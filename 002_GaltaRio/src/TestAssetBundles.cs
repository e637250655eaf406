/*
 * Chains two asset bundle downloads from the current profile's base URL. Once abtestassets arrives
 * and its assets are loaded, abtestprefab is requested, and every asset in it is instantiated.
 */
using GaltaRio.TexasHoldem;
using GaltaRio.ToolBox;
using GaltaRio.ToolBox.Services;
using UnityEngine;

public class TestAssetBundles : MonoBehaviour
{

    public string m_SceneAssetBundleEndPoint;

    // Use this for initialization
    void Start()
    {
        AssetBundleManager.DownloadAssetBundle(System.IO.Path.Combine(GameProfileHandler.CurrentGameProfile.AssetBundleBaseURL, "abtestassets"), OnTestAssetsAssetBundleDownloaded);
    }

    void OnTestAssetsAssetBundleDownloaded(string a_strBundleName, AssetBundle a_AssetBundle)
    {

        // A null bundle ends the chain, so the prefab bundle is fetched only after the assets
        // bundle arrives.
        if (a_AssetBundle != null)
        {
            //load all the assets
			a_AssetBundle.LoadAllAssets();
			
            AssetBundleManager.DownloadAssetBundle(System.IO.Path.Combine(GameProfileHandler.CurrentGameProfile.AssetBundleBaseURL, "abtestprefab"), OnTestAssetsPrefabBundleDownloaded);
        }
    }

	void OnTestAssetsPrefabBundleDownloaded(string a_strBundleName, AssetBundle a_AssetBundle)
	{
		
		if (a_AssetBundle != null)
		{
			var assets = a_AssetBundle.LoadAllAssets();
			foreach (var asset in assets) {
				GameObject.Instantiate (asset);
			}
		}
	}

}
