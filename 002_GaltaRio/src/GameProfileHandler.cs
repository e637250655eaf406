/*
 * Holds three inspector-edited GameProfile sets (debug, release and forced) and exposes the active
 * one through the static CurrentGameProfile. The forced profile wins whenever UseForcedProfile is
 * set; otherwise the build type decides. The handler instance is found lazily in the scene and
 * cached, and CurrentGameProfile returns null when no handler exists. The Facebook and OneSignal
 * managers read their app IDs through it.
 */
using UnityEngine;

using GaltaRio.ToolBox.Framework;

public class GameProfileHandler : MonoBehaviour
{
    /// <summary>
    /// Serializable per-build settings: app IDs for the services, a base URL and an IP option.
    /// </summary>
    [System.Serializable]
    public class GameProfile
    {
        [SerializeField] bool    m_useThisIpForcefully   = false;

        // PlayFab AppID
        [SerializeField] string m_PlayFabAppID      = string.Empty;

        // Facebook AppID
        [SerializeField] string m_FacebookAppID     = string.Empty;

        // OneSignal AppID
        [SerializeField] string m_OneSignalAppID      = string.Empty;

        // GCM (Google Cloud Messaging) SenderID
        [SerializeField] string m_GCMSenderID      = string.Empty;

        [SerializeField] string m_baseURL           = string.Empty;
        private string          m_strBaseURLAuthority    = string.Empty;

        [SerializeField] string m_IPString          = string.Empty;

        public string   PlayFabAppID     { get { return m_PlayFabAppID; } set { m_PlayFabAppID = value; } }
        public string   FacebookAppID    { get { return m_FacebookAppID; } set { m_FacebookAppID = value; } }
        public string   OneSignalAppID   { get { return m_OneSignalAppID; } set { m_OneSignalAppID = value; } }
        public string   GCMSenderID      { get { return m_GCMSenderID; } set { m_GCMSenderID = value; } }
        public string   AssetBundleBaseURL
        {
            get
            {
                // Path.Combine adds a separator only when BaseURL lacks one. For example, BaseURL
                // cdn/game/ on Android gives cdn/game/AssetBundles/Android.
                string strAssetURL = System.IO.Path.Combine(BaseURL, "AssetBundles/");
                return System.IO.Path.Combine(strAssetURL, Application.platform.ToString());
            }
        }
        public string   BaseURL { get { return m_baseURL; } set { m_baseURL = value; } }
        public string   BaseURLAuthority
        {
            get
            {
                // Computed from BaseURL on the first read and then cached. While the cache is
                // non-empty, later BaseURL changes are not reflected, and System.Uri throws for an
                // empty or relative BaseURL.
                if(string.IsNullOrEmpty(m_strBaseURLAuthority))
                {
                    m_strBaseURLAuthority = new System.Uri(BaseURL).Authority;
                }
                return m_strBaseURLAuthority;
            }
        }

        public string   IPString { get { return m_IPString; } set { m_IPString = value; } }
        public bool     UserIPForcefully { get { return m_useThisIpForcefully; } set { m_useThisIpForcefully = value; } }

    }

    [SerializeField]
    bool            m_useForcedProfile;

    [SerializeField]
    GameProfile     m_debugGameProfile      = new GameProfile();
    [SerializeField]
    GameProfile     m_relseaseGameProfile   = new GameProfile();
    [SerializeField]
    GameProfile     m_forcedGameProfile     = new GameProfile();

    //////////////////////////////////////////////////////////////////////////
    ///////////// SINGLETONS - START /////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////

    public bool UseForcedProfile { get { return m_useForcedProfile; } set { m_useForcedProfile = value; } }

    private static GameProfileHandler s_instance = null;
    static GameProfileHandler Instance
    {
        get
        {
            // Found lazily with FindObjectOfType and cached. Unity's null comparison makes a
            // destroyed handler trigger a new search, and null is returned when none exists.
            if(s_instance == null)
            {
                s_instance= FindObjectOfType<GameProfileHandler>();
            }
            return s_instance;
        }
    }
    //////////////////////////////////////////////////////////////////////////
    ///////////// SINGLETONS - END ///////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////

    public static GameProfile CurrentGameProfile
    {
        get
        {
            GameProfileHandler gph= Instance;
            if(gph == null)
                return null;

            // The forced profile takes precedence over the build type; otherwise debug builds get
            // the debug profile and every other build gets the release one.
            if(gph.UseForcedProfile)
            {
                return gph.m_forcedGameProfile;
            }

            if(Debug.isDebugBuild)
            {
                return gph.m_debugGameProfile;
            }
            return gph.m_relseaseGameProfile;
        }
    }
}
