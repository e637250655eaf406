/*
 * Shows or hides this object through an entry/exit effect found among its children, turning the
 * object on before the effect runs and off after it ends.
 */
using UnityEngine;

public class AvatarSelectUIConnector : MonoBehaviour
{
    [SerializeField]
    private EntryExitEffectExecuter m_transitioner;

    public EntryExitEffectExecuter Transitioner
    {
        get
        {
            if (this.m_transitioner == null)
            {
                // The lookup includes inactive children and caches the result; if nothing is
                // found, the search repeats on every access.
                this.m_transitioner = base.GetComponentInChildren<EntryExitEffectExecuter>(true);
            }

            return this.m_transitioner;
        }
    }

    /// <summary>
    /// 가시성 변경처리.
    /// 
    /// @param a_bVisible
    /// </summary>
    public void SetVisible(bool a_bVisible)
    {
        if (a_bVisible)
        {
            this.gameObject.SetActive(true);
            this.Transitioner.SetVisible(true, null);
        }
        else
        {
            // Deactivation waits for the exit effect's callback so the effect can play while the
            // object is still active.
            this.Transitioner.SetVisible(false, () =>
            {
                this.gameObject.SetActive(false);
            });
        }
    }
}
