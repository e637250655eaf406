/*
 * Destroys its own GameObject on Awake when the build condition chosen in the Inspector holds:
 * outside the editor, in a development build, in a release build, or unconditionally.
 */
using UnityEngine;

    public class DestroyOnAwake : MonoBehaviour
    {

        #region - Members -

        /// <summary>
        /// Chosen per instance in the Inspector; the default None matches no case in Awake, so the
        /// object survives.
        /// </summary>
        [SerializeField]
        Action m_action;

        #endregion

        #region - Inner Types -

        enum Action
        {
            None,
            DestroyIfDebug,
            DestroyIfRelease,
            DestroyIfNotEditor,
            DstroyAllways
        }

        #endregion


        #region - Methods -


        void Awake()
        {
            switch (m_action)
            {
                // Destroyed only when running outside the editor.
                case Action.DestroyIfNotEditor:
                    if (!Application.isEditor)
                    {
                        Destroy(gameObject);
                    }
                    break;
        
                // Debug.isDebugBuild is also true when playing in the editor, so this case
                // destroys the object there too, and DestroyIfRelease keeps it.
                case Action.DestroyIfDebug:
                    if (Debug.isDebugBuild)
                    {
                        Destroy(gameObject);
                    }
                    break;
        
                case Action.DestroyIfRelease:
                    if (!Debug.isDebugBuild)
                    {
                        Destroy(gameObject);
                    }
                    break;
        
                case Action.DstroyAllways:
                    Destroy(gameObject);
                    break;
            }
        }

        #endregion
    }
