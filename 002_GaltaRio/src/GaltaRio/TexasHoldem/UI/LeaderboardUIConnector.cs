/*
 * Holds the leaderboard widgets and their state: criteria buttons keyed by criteria ID, a cached
 * entry list per criteria, and a pool of row elements reused across criteria.
 * SetEntriesForCriteria stores a list and at once redraws the pool from it, growing the pool when
 * needed but never destroying rows. Criteria-button and buy-chips clicks are raised as events,
 * which LeaderboardScreen subscribes to. Fades run through an EntryExitEffectExecuter found in
 * Awake.
 */
namespace GaltaRio.TexasHoldem.UI
{
    using System;
    using System.Collections.Generic;
    using ToolBox.UI;
    using UnityEngine;

    internal class LeaderboardUIConnector : UIConnectorBase<LeaderboardScreen>
    {
        [SerializeField]
        private UILabel m_playerCurrency = null;
        [SerializeField]
        private LeaderboardCriteriaButton m_criteriaButtonPrefab = null;
        [SerializeField]
        private RectTransform m_criteriaButtonsParent = null;
        [SerializeField]
        private LeaderboardEntry m_leaderboardEntryUIPrefab = null;
        [SerializeField]
        private RectTransform m_leaderboardEntryParent = null;
        /// <summary>
        /// Set true while SetCriteriaButtonSelected changes a button's selection, so that a click
        /// callback triggered by that change does not raise OnCriteriaButtonClicked.
        /// </summary>
        private bool _bCallbackFromCode = false;
        private EntryExitEffectExecuter m_EntryExitEffectExecuter;
        private Dictionary<string, LeaderboardCriteriaButton> m_dictButtons = new Dictionary<string, LeaderboardCriteriaButton>();
        private Dictionary<string, List<ILeaderboardEntryUIData>> m_dictEntries = new Dictionary<string, List<ILeaderboardEntryUIData>>();
        /// <summary>
        /// Pool of row elements: rows are only ever added, and surplus rows are hidden rather than
        /// destroyed.
        /// </summary>
        private List<LeaderboardEntry> m_lstRenderingEntries = new List<LeaderboardEntry>();
        [SerializeField]
        private GameObject m_goLoading;

        internal event Action<string> OnCriteriaButtonClicked = null;
        internal event Action OnBuyChipsButtCicked = null;

        public string PlayerCurrencyText
        {
            get { return m_playerCurrency.Text; }
            internal set { m_playerCurrency.Text = value; }
        }

        public void OnCriteriaButtonClickedPrivate(LeaderboardCriteriaButton a_button)
        {
            // Passes the button's CriteriaText, which AddCriteriaButton sets to the criteria ID
            // rather than the display text.
            if (!_bCallbackFromCode && OnCriteriaButtonClicked != null)
            {
                OnCriteriaButtonClicked(a_button.CriteriaText);
            }
        }
        public void OnBuyButtonClickedPrivate()
        {
            if (OnBuyChipsButtCicked != null)
            {
                OnBuyChipsButtCicked();
            }
        }
        public void SetVisible(bool a_bvisible)
        {
            if (a_bvisible)
            {
                if (Target != null)
                {
                    Target.Show();
                }
            }
            else if (Target != null)
            {
                Target.Hide();
            }
        }

        private void Awake()
        {
            // Passing true also searches inactive children; StartFadingIn and StartFadingOut need
            // this to be non-null.
            m_EntryExitEffectExecuter = GetComponentInChildren<EntryExitEffectExecuter>(true);
        }

        internal void StartFadingOut()
        {
            // The completion callback finishes the hide on the screen through onFadingOutComplete.
            this.m_EntryExitEffectExecuter.SetVisible(false, () =>
            {
                Target.onFadingOutComplete();
            });
        }

        internal void StartFadingIn()
        {
            this.m_EntryExitEffectExecuter.SetVisible(true, null);
        }

        internal void AddCriteriaButton(string a_strCriteriaID, string a_textToBeDisplayed)
        {
            // A duplicate ID reuses the existing button: it is reactivated and only its display
            // text is replaced.
            if (!m_dictButtons.ContainsKey(a_strCriteriaID))
            {
                var button = UnityEngine.Object.Instantiate(m_criteriaButtonPrefab);
                // SetParent keeps the world transform by default, so the local scale and position
                // are reset afterwards.
                button.transform.SetParent(m_criteriaButtonsParent);
                button.transform.localScale = Vector3.one;
                button.transform.localPosition = Vector3.zero;
                button.CriteriaText = a_strCriteriaID;
                m_dictButtons.Add(a_strCriteriaID, button);
            }
            m_dictButtons[a_strCriteriaID].gameObject.SetActive(true);
            m_dictButtons[a_strCriteriaID].Text = a_textToBeDisplayed;
        }

        internal void SetCriteriaButtonSelected(string a_strCriteriaID, bool a_bIsSelected)
        {
            if (m_dictButtons.ContainsKey(a_strCriteriaID))
            {
                _bCallbackFromCode = true;
                m_dictButtons[a_strCriteriaID].Selected = a_bIsSelected;
                _bCallbackFromCode = false;
            }
        }

        internal List<ILeaderboardEntryUIData> GetEntriesForCriteria(string a_strCriteriaID)
        {
            // Throws KeyNotFoundException for a criteria that was never passed to
            // SetEntriesForCriteria.
            return m_dictEntries[a_strCriteriaID];
        }

        internal void SetEntriesForCriteria(string a_strCriteriaID, List<ILeaderboardEntryUIData> a_lstEntries)
        {
            if (m_dictEntries.ContainsKey(a_strCriteriaID))
            {
                List<ILeaderboardEntryUIData> lstExistingEntries = m_dictEntries[a_strCriteriaID];
                // If the caller passes back the stored list itself (for example one obtained from
                // GetEntriesForCriteria), Clear would empty both lists, so the copy is skipped.
                if (!ReferenceEquals(lstExistingEntries, a_lstEntries))
                {
                    lstExistingEntries.Clear();
                    lstExistingEntries.AddRange(a_lstEntries);
                }
            }
            else
            {
                // A copy is stored, so later changes to the caller's list do not alter the cache.
                m_dictEntries[a_strCriteriaID] = new List<ILeaderboardEntryUIData>(a_lstEntries);
            }
            // Redraws immediately, whichever criteria this is.
            this.UpdateEntryListForCriteria(a_strCriteriaID);
        }

        internal void ClearEntries()
        {
            // Rows are only hidden; the pool is kept for reuse by the next redraw.
            foreach (var entryUI in m_lstRenderingEntries)
            {
                entryUI.Hide();
            }
        }

        internal void ShowLoading(bool a_bShowFlag)
        {
            this.m_goLoading.SetActive(a_bShowFlag);
        }


        private void UpdateEntryListForCriteria(string a_strCriteriaID)
        {
            List<ILeaderboardEntryUIData> leaderboardEntries = m_dictEntries[a_strCriteriaID];
            int iLeaderBoardIndex = 0;
            // Example: 5 entries and 3 pooled rows give 2 rows to add; 2 entries and 3 rows give
            // -1, so the third row is hidden and none are added.
            int iNumberOfRowsToAdd = leaderboardEntries.Count - m_lstRenderingEntries.Count;
            for (int i = 0; i < m_lstRenderingEntries.Count; i++)
            {
                var entryUI = m_lstRenderingEntries[i];
                if (i < leaderboardEntries.Count)
                {
                    // In this loop iLeaderBoardIndex equals i; the creation loop below continues
                    // counting from where this loop stops.
                    entryUI.Read(leaderboardEntries[iLeaderBoardIndex++]);
                    entryUI.Show();
                }
                else
                {
                    entryUI.Hide();
                }
            }

            if (iNumberOfRowsToAdd > 0)
            {
                for (int i = 0; i < iNumberOfRowsToAdd; i++)
                {
                    LeaderboardEntry entryUI = UnityEngine.Object.Instantiate(m_leaderboardEntryUIPrefab);
                    entryUI.transform.SetParent(m_leaderboardEntryParent);
                    entryUI.transform.localScale = Vector3.one;
                    entryUI.transform.localPosition = Vector3.zero;
                    m_lstRenderingEntries.Add(entryUI);
                    // Activated explicitly in case the prefab is stored inactive.
                    entryUI.gameObject.SetActive(true);
                    entryUI.Read(leaderboardEntries[iLeaderBoardIndex++]);
                    entryUI.Show();
                }
            }
        }
    }
}
