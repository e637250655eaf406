/*
 * Shows a UI prefab under this object, taken either from a serialized override prefab or from the
 * first asset of an asset bundle. Awake registers the bundle URL as a dependency, or with an
 * override set, instantiates it at once and deactivates the object. Otherwise OnEnable loads on
 * first enable, preferring a cached bundle and else downloading it. Every path ends in
 * InstantiateObject, which parents the copy here, notifies its connector and sets ObjectLoaded so
 * later enables skip loading.
 */
using UnityEngine;
using System.IO;
using GaltaRio.ToolBox.Services;


namespace GaltaRio.TexasHoldem.UI
{
    [DisallowMultipleComponent]
    class DownloadableUIAssetBundle : DownloadableAssetBundle
    {
        [SerializeField] bool m_loadOnAwake = true;

        [SerializeField] Object OverridePrefab;

        GameObject m_IntentiatedObject;

        void Awake()
        {
            if (OverridePrefab == null)
            {
				if (LoadOnAwake)
					AssetBundleManager.AddAssetsDependency(URL);
            }
            else
            {
                if (LoadOnAwake)
                {
                    InstantiateObject(OverridePrefab);
                    gameObject.SetActive(false);
                }
            }
        }

        override public string URL
        {
            // Path.Combine joins the profile's base URL and the base class's relative URL, e.g.
            // "bundles" and "lobby" give "bundles/lobby" where the separator is a forward slash.
            get { return Path.Combine(GameProfileHandler.CurrentGameProfile.AssetBundleBaseURL, base.URL); }
        }

        public bool LoadOnAwake
        {
            get { return m_loadOnAwake; }
            set { m_loadOnAwake = value; }
        }

        bool ObjectLoaded
        {
            get;
            set;
        }

        void OnEnable()
        {
            if (!ObjectLoaded)
            {
                if (OverridePrefab != null)
                {
                    InstantiateObject(OverridePrefab);
                }
                else
                {
					AssetBundle bundle = AssetBundleManager.GetCachedAssetBundle(URL);
					
                    if (bundle != null)
                    {
						LoadObject(bundle);
                    }
                    else
                    {
						AssetBundleManager.DownloadAssetBundle(URL, delegate(string a_URL , AssetBundle a_bundle)
						{
							// A null bundle leaves ObjectLoaded false, so the next enable looks
							// again.
							if (a_bundle != null)
							{
								LoadObject(a_bundle);
							}
						} 
						);
                    }
                }
            }
        }

        void LoadObject(AssetBundle a_bundle)
        {
            InstantiateChildUI(a_bundle);
        }

        void InstantiateChildUI(AssetBundle a_bundle)
        {
            Object[] assets = a_bundle.LoadAllAssets();
            if (assets != null && assets.Length > 0)
            {
                InstantiateObject( assets[0] );
            }
        }

        void InstantiateObject(Object a_object)
        {
            m_IntentiatedObject = (GameObject) Instantiate( a_object );
			if (m_IntentiatedObject != null)
			{
				m_IntentiatedObject.transform.SetParent(transform);
			}
            // Parenting comes first so the connector's ancestor search in OnInstantiated can reach
            // this object.
            UIConnectorBase connector = m_IntentiatedObject.GetComponent<UIConnectorBase>();
            connector.OnInstantiated();
            ObjectLoaded = true;
        }
    }
}
