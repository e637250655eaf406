/*
 * Drives the Texas Hold'em lobby view. It keeps one CityData per city ID, holding a spawned city
 * button and that city's latest table list, and pushes the picked city and table into the child
 * HoldemCityInfoUIConnector. The core layer feeds it through AddCity and SetTableListForCity.
 * Awake hands this connector to any HoldemCitySelector and HoldemTableSelector below it, and
 * onCitySelectorCityChange and onTableSelectorTableChange apply each pick. While
 * IsRetrivingGameList is true, new table lists are stored but the info panel is not redrawn.
 * Choices leave through the OnCitySelected, OnShowProfileRequest and OnPlayTableRequest delegates,
 * and ModifyButton scales and fades buttons by their vertical distance from the scroll view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GaltaRio.TexasHoldem.Localization;
using GaltaRio.ToolBox.UI;

namespace GaltaRio.TexasHoldem.UI
{
    class HoldemUIConnector : UIConnectorBase<HoldemScreen>
    {

        /// <summary>
        /// Prefab cloned once per new city ID by GetNewCityData; the clones are parented under
        /// m_holdemCityButtonParent.
        /// </summary>
        [SerializeField]
        HoldemCityButton m_holdemCityButtonPrefab;

        [SerializeField]
        RectTransform m_holdemCityButtonParent;

        /// <summary>
        /// Prefab and parent used by CreateTableButton for table labels, which are also tracked in
        /// m_lstTables.
        /// </summary>
        [SerializeField]
        HoldemTableLabel m_holdemTableButtonPrefab;

        [SerializeField]
        RectTransform m_holdemTableButtonParent;

        /// <summary>
        /// Found in Awake, inactive children included; setTopBarData and the fade methods need both
        /// to have been found.
        /// </summary>
        TopBarUIConnector _PlayerInfoUIConnector;
        EntryExitEffectExecuter m_EntryExitEffectExecuter;

        #region Basic UI Info
        [SerializeField]
        UILabel m_GameStatValueTextBox;
        [SerializeField]
        UILabel m_GameStatTitleTextBox;

        [SerializeField]
        GameObject m_GameStatTitleBg;


        //|--------------------------------------------------------------------------------// 

        [SerializeField]
        int CurrentCityID = -1;
        /// <summary>
        /// Keyed by city ID, and every table list and city lookup goes through it. CurrentCityID
        /// above starts at -1, meaning no city has been picked yet.
        /// </summary>
        [NonSerialized]
        Dictionary<int, CityData> m_dictCities = new Dictionary<int, CityData>();

        /// <summary>
        /// Per-city state: the core's city info, the button spawned for it, and the last table
        /// list, which stays null until SetTableListForCity first runs for the city.
        /// </summary>
        [Serializable]
        class CityData
        {
            public IHoldemCityInfo CityInfo;
            public HoldemCityButton UIButton;

            public IHoldemTableInfo[] Tables;

            /// <summary>
            /// UIButton must already exist, which is why GetNewCityData creates it before the first
            /// Read; UnlockLevel is not refreshed here.
            /// </summary>
            internal void Read(IHoldemCityInfo a_cityInfo)
            {
                CityInfo = a_cityInfo;
                UIButton.CityID = a_cityInfo.ID;
                UIButton.CityName = CityInfo.Name;
            }
        }
        #endregion



        /// <summary>
        /// Looked up in Awake among active children only, since no includeInactive flag is passed.
        /// </summary>
        HoldemCityInfoUIConnector _holdemCityInfoUIConnector;


        #region Awake,Setting Data and Button States //--------------------------------------------------------------------------------// 

        void Awake()
        {
            _PlayerInfoUIConnector = GetComponentInChildren<TopBarUIConnector>(true);
            m_EntryExitEffectExecuter = GetComponentInChildren<EntryExitEffectExecuter>(true);

            _holdemCityInfoUIConnector = GetComponentInChildren<HoldemCityInfoUIConnector>();
            // Starts the info panel empty before any city or table is known.
            _holdemCityInfoUIConnector.Read(null, null);

            HoldemCitySelector _holdemCitySelector = GetComponentInChildren<HoldemCitySelector>();
            // Selectors are optional; when present they receive this connector so their changes
            // come back here.
            if (_holdemCitySelector != null)
            {
                _holdemCitySelector.setHoldemUIConnector(this);
            }

            HoldemTableSelector _holdemTableSelector = GetComponentInChildren<HoldemTableSelector>();
            if (_holdemTableSelector != null)
            {
                _holdemTableSelector.setHoldemUIConnector(this);
            }
        }

        /// <summary>
        /// Writes straight onto the top bar found in Awake.
        /// </summary>
        public void setTopBarData(string a_NameText, string a_AvatarURL, string a_LevelText,
                                     float a_fProgressFraction, string a_CoinText)
        {
            _PlayerInfoUIConnector.Name = a_NameText;
            _PlayerInfoUIConnector.AvatarURL = a_AvatarURL;
            _PlayerInfoUIConnector.LevelText = a_LevelText;
            _PlayerInfoUIConnector.ProgressFraction = a_fProgressFraction;
            _PlayerInfoUIConnector.CoinText = a_CoinText;
        }


        public String GameStatValueText
        {

            get
            {
                return m_GameStatValueTextBox.Text;
            }
            set
            {
                m_GameStatValueTextBox.Text = value;
            }

        }
        public String GameStatTitleText
        {
            get
            {
                return m_GameStatTitleTextBox.Text;
            }
            // A non-empty title turns the background on; clearing the title leaves the background
            // as it is.
            set
            {
                m_GameStatTitleTextBox.Text = value;
                if (!m_GameStatTitleBg.activeSelf && !String.IsNullOrEmpty(value))
                {
                    m_GameStatTitleBg.SetActive(true);
                }
            }
        }

        /// <summary>
        /// While true, table lists are stored but not drawn, and city and table changes leave the
        /// play button state alone.
        /// </summary>
        public bool IsRetrivingGameList { get; set; }

        /// <summary>
        /// Turning loading on blanks the panel and shows its loading button; turning it off only
        /// clears the flags, and the panel is filled by the next city pick or table list for the
        /// current city.
        /// </summary>
        public void ShowCityInfoLoading(bool a_bFlag)
        {
            IsRetrivingGameList = a_bFlag;

            if (a_bFlag)
            {
                _holdemCityInfoUIConnector.Read(null, null);
                _holdemCityInfoUIConnector.ShowLoadingButton();
            }

            _holdemCityInfoUIConnector.LoadingCity = a_bFlag;
        }

        /// <summary>
        /// Throws KeyNotFoundException if the button's city was never passed to AddCity. The play
        /// button is only ever disabled here, when it was enabled and the city has no tables;
        /// re-enabling happens in the table methods.
        /// </summary>
        internal void onCitySelectorCityChange(HoldemCityButton a_CityButton)
        {
            CurrentCityID = a_CityButton.CityID;
            CityData _cityData = m_dictCities[a_CityButton.CityID];

            IHoldemCityInfo _holdemCityInfo = _cityData.CityInfo;
            _holdemCityInfoUIConnector.LoadingCity = false;
            _holdemCityInfoUIConnector.Read(_holdemCityInfo, IsRetrivingGameList);


            if (!IsRetrivingGameList && !_holdemCityInfoUIConnector.IsPlayButtonDisabled)
            {
                _holdemCityInfoUIConnector.IsPlayButtonDisabled = _cityData.Tables == null || _cityData.Tables.Length == 0;
            }

            if (OnCitySelected != null) OnCitySelected(_holdemCityInfo);
        }

        #endregion


        #region Adding Cities and Tables between core and UI Layer


        /// <summary>
        /// Creates the button on the first sighting of an ID; later calls reuse the entry and
        /// refresh its info and label. Example: AddCity twice for ID 7 spawns one button and leaves
        /// the second info in CityInfo.
        /// </summary>
        internal void AddCity(IHoldemCityInfo a_cityInfo)
        {
            CityData _cityData;
            if (!m_dictCities.TryGetValue(a_cityInfo.ID, out _cityData))
            {
                _cityData = GetNewCityData(a_cityInfo);
                m_dictCities[a_cityInfo.ID] = _cityData;
            }

            _cityData.Read(a_cityInfo);
        }

        /// <summary>
        /// Spawns and parents the button and registers the entry itself; the caller's indexer
        /// assignment then stores the same object again.
        /// </summary>
        private CityData GetNewCityData(IHoldemCityInfo a_cityInfo)
        {
            CityData _cityData = new CityData();

            _cityData.CityInfo = a_cityInfo;
            _cityData.UIButton = Instantiate(m_holdemCityButtonPrefab);
            _cityData.UIButton.Connector = this;
            _cityData.UIButton.transform.SetParent(m_holdemCityButtonParent, false);
            _cityData.UIButton.UnlockLevel = a_cityInfo.UnlockLevel;
            m_dictCities.Add(a_cityInfo.ID, _cityData);
            return _cityData;
        }

        /// <summary>
        /// Unknown city IDs are ignored, and a null list becomes an empty array, which the panel
        /// shows as no table. On a city's first list the tables get random TableIndex values; on
        /// later lists the old indices are carried over by position for the overlapping part.
        /// </summary>
        internal void SetTableListForCity(int a_iCityID, IHoldemTableInfo[] a_tables)
        {
            CityData _cityData;
            if (m_dictCities.TryGetValue(a_iCityID, out _cityData))
            {
                if (a_tables != null)
                {
                    int _iLoopCounter;
                    if (_cityData.Tables == null)
                    {
                        _iLoopCounter = 0;
                        _cityData.Tables = a_tables;
                        SetRandomTableIndex(a_iCityID);
                    }
                    else
                    {
                        // Example: old indices 2, 3, 1 and a new list of five tables give the
                        // first three 2, 3, 1, while the last two keep the TableIndex they arrived
                        // with.
                        _iLoopCounter = Math.Min(_cityData.Tables.Length, a_tables.Length);
                    }
                    // Indices are copied out before Tables is swapped, since afterwards only the
                    // new objects are reachable.
                    int[] _OldTables = new int[_iLoopCounter];

                    for (int i = 0; i < _OldTables.Length; i++)
                    {
                        _OldTables[i] = _cityData.Tables[i].TableIndex;
                    }

                    _cityData.Tables = a_tables;

                    for (int i = 0; i < _OldTables.Length; i++)
                    {
                        _cityData.Tables[i].TableIndex = _OldTables[i];
                    }
                }
                else
                {
                    _cityData.Tables = new IHoldemTableInfo[0];
                }

                // Redraws only for the city on screen and only once loading is over.
                if (a_iCityID == CurrentCityID && !IsRetrivingGameList)
                {
                    UpdateTablesForCurrentCity();
                }
            }
        }

        /// <summary>
        /// Expects the city's Tables to be set. Integer Random.Range excludes its upper bound, so
        /// each table independently gets 1 to Length; with 3 tables each draws 1, 2 or 3, and two
        /// may share a number.
        /// </summary>
        public void SetRandomTableIndex(int a_iCityID)
        {
            CityData _cityData;
            if (m_dictCities.TryGetValue(a_iCityID, out _cityData))
            {
                for (int i = 0; i < _cityData.Tables.Length; i++)
                {
                    _cityData.Tables[i].TableIndex = UnityEngine.Random.Range(1, _cityData.Tables.Length + 1);
                }
            }

            // Refreshes the view even if the ID was not found, as long as it is the current city
            // and the game list is not still loading.
            if (a_iCityID == CurrentCityID && !IsRetrivingGameList)
            {
                UpdateTablesForCurrentCity();
            }
        }


        /// <summary>
        /// CurrentCityID must be in m_dictCities or the lookup throws. Picks the first table with a
        /// free seat (fewer Players than SlotSize); if none has one, CurrentTableInfo stays null
        /// and play stays disabled. Example: tables at 6/6 and 4/6 players select the second.
        /// </summary>
        private void UpdateTablesForCurrentCity()
        {
            _holdemCityInfoUIConnector.Read(null, null);

            CityData _cityData = m_dictCities[CurrentCityID];
            IHoldemTableInfo[] _tables = _cityData.Tables;

            if (_tables.Length > 0)
            {
                CurrentTableInfo = null;
                _holdemCityInfoUIConnector.IsPlayButtonDisabled = true;
                for (int i = 0; i < _tables.Length; i++)
                {

                    if (_tables[i].Players.Length < _tables[i].SlotSize)
                    {
                        CurrentTableInfo = _tables[i];
                        CurrentTable = CurrentTableInfo;
                        IHoldemCityInfo _holdemCityInfo = _cityData.CityInfo;

                        _holdemCityInfoUIConnector.Read(_tables[i], _holdemCityInfo);
                        _holdemCityInfoUIConnector.IsPlayButtonDisabled = _holdemCityInfo.IsLocked;
                        // Shows the table's TableIndex, not its list position, against the count,
                        // e.g. "2 / 5".
                        _holdemCityInfoUIConnector.IndexText = _tables[i].TableIndex.ToString() + " / " + _tables.Length.ToString();
                        break;
                    }
                }
            }
            else
            {
                if (!IsRetrivingGameList)
                    _holdemCityInfoUIConnector.SetNoTable();
            }
        }

        #endregion

        #region Manage Selector Buttons //--------------------------------------------------------------------------------// 

        /// <summary>
        /// Clones a table label wired to this connector, activates it and keeps it in m_lstTables.
        /// </summary>
        private HoldemTableLabel CreateTableButton()
        {
            HoldemTableLabel _table = Instantiate(m_holdemTableButtonPrefab);
            _table.Connector = this;
            _table.transform.SetParent(m_holdemTableButtonParent.transform, false);
            _table.gameObject.SetActive(true);
            m_lstTables.Add(_table);
            return _table;
        }

        #endregion


        #region OnPlayButton Pressed //--------------------------------------------------------------------------------//

        /// <summary>
        /// Raised after each city pick with that city's info.
        /// </summary>
        public System.Action<IHoldemCityInfo> OnCitySelected { get; set; }

        public System.Action OnShowProfileRequest { get; set; }
        public void OnShowProfileRequestInternal()
        {
            if (OnShowProfileRequest != null) OnShowProfileRequest();
        }

        /// <summary>
        /// Receives CurrentTableInfo, which is null if no table was picked or none had a free seat.
        /// </summary>
        public System.Action<IHoldemTableInfo> OnPlayTableRequest { get; set; }
        public void OnPlayTableRequestInternal()
        {
            if (OnPlayTableRequest != null) OnPlayTableRequest(CurrentTableInfo);
        }

        /// <summary>
        /// Static, so it is shared by every instance and readable through getCurrentTable without a
        /// reference; it follows each table pick but is not cleared when UpdateTablesForCurrentCity
        /// resets CurrentTableInfo.
        /// </summary>
        static IHoldemTableInfo CurrentTable = null;

        public static IHoldemTableInfo getCurrentTable()
        {
            return CurrentTable;
        }
        IHoldemTableInfo CurrentTableInfo { get; set; }
        #endregion



        #region OnTableSelected //--------------------------------------------------------------------------------//
        /// <summary>
        /// Unlike UpdateTablesForCurrentCity, the number shown is the label's 1-based position in
        /// the city's list, found by ID. Example: a match at index 2 of 5 tables shows 3 and 5; no
        /// match falls back to 1.
        /// </summary>
        internal void onTableSelectorTableChange(HoldemTableLabel tableLabel)
        {
            CurrentTableInfo = tableLabel.HoldemTableInfo;
            CurrentTable = CurrentTableInfo;
            _holdemCityInfoUIConnector.Read(tableLabel.HoldemTableInfo, null);

            if (m_dictCities.ContainsKey(CurrentCityID))
            {
                CityData _cityData = m_dictCities[CurrentCityID];
                var _tables = _cityData.Tables;
                var _tablesLength = _cityData.Tables.Length;

                var _iTableNo = 1;
                for (int i = 0; i < _tablesLength; i++)
                {
                    if (_tables[i].ID == tableLabel.HoldemTableInfo.ID)
                    {
                        _iTableNo = i + 1;
                        break;
                    }
                }


                // The localized format gets the position as {0} and the table count as {1}.
                _holdemCityInfoUIConnector.IndexText = string.Format(LocalizationBase<string, TextData>.Get("holdem_scr_tableno_value_format"), _iTableNo, _tablesLength);

                if (!IsRetrivingGameList)
                {
                    _holdemCityInfoUIConnector.IsPlayButtonDisabled = _cityData.CityInfo.IsLocked;
                }

            }

        }

        #endregion


        #region Module Screen Network Overriden Methods

        /// <summary>
        /// Does nothing while Target is unset.
        /// </summary>
        public void SetVisible(bool a_bvisible)
        {
            if (a_bvisible)
            {
                if (Target != null) Target.Show();
            }
            else
            {
                if (Target != null) Target.Hide();
            }
        }
        #endregion



        #region "Custom Scaling Code"

        [Header("Holdem CityButton Scaling Data")]
        [SerializeField]
        RectTransform m_holdemCityScrollViewRect;
        /// <summary>
        /// Distance from the scroll view at which a city button reaches full scaling; ModifyButton
        /// divides by it.
        /// </summary>
        [SerializeField]
        float m_farPosition_cityButton;
        [SerializeField]
        AnimationCurve m_scaleGraph;
        [SerializeField]
        AnimationCurve m_BGColorGraph;
        [SerializeField]
        AnimationCurve m_textColorGraph;

        [Header("Holdem TableButton Scaling Data")]
        [SerializeField]
        RectTransform m_holdemTableScrollViewRect;
        [SerializeField]
        float m_farPosition_tableButton;
        [SerializeField]
        AnimKey m_animPosition_tableButton;

        [SerializeField]
        float m_scaleMultiplier = 1.0f;

        /// <summary>
        /// Table labels made by CreateTableButton.
        /// </summary>
        List<HoldemTableLabel> m_lstTables = new List<HoldemTableLabel>();

        /// <summary>
        /// Target's completion handlers run only once the exit or entry effect has finished.
        /// </summary>
        internal void StartFadingOut()
        {
            m_EntryExitEffectExecuter.SetVisible(false, () =>
            {
                Target.onFadingOutComplete();
            });
        }

        internal void StartFadingIn()
        {
            m_EntryExitEffectExecuter.SetVisible(true, () =>
            {
                Target.onFadingInComplete();
            });
        }

        /// <summary>
        /// Scales and fades a city button by its vertical distance from the scroll view rect.
        /// Vector3.Lerp clamps, so past the far distance the scale stays at m_scaleMultiplier.
        /// Example: far 200, distance 100 and multiplier 0.6 give alpha 0.5 and scale 0.8, and the
        /// image and text alphas become 1 minus their curves at 0.5.
        /// </summary>
        internal void ModifyButton(HoldemCityButton a_button)
        {
            Vector3 _distanceVector = a_button.transform.position - m_holdemCityScrollViewRect.position;

            float _distance = Mathf.Abs(_distanceVector.y);
            float _alpha = _distance / m_farPosition_cityButton;
            float _animationValue = m_scaleGraph.Evaluate(_alpha);

            a_button.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * m_scaleMultiplier, _alpha);

            _animationValue = m_BGColorGraph.Evaluate(_alpha);
            Color _tempColor = a_button.Image.color;
            _tempColor.a = 1 - _animationValue;
            a_button.Image.color = _tempColor;

            _animationValue = m_textColorGraph.Evaluate(_alpha);
            _tempColor = a_button.CityNameText.color;
            _tempColor.a = 1 - _animationValue;
            a_button.CityNameText.color = _tempColor;
        }
        internal void ModifyButton(HoldemTableLabel a_button)
        {
            Vector3 _distanceVector = a_button.transform.position - m_holdemTableScrollViewRect.position;
            float _distance = Mathf.Abs(_distanceVector.y);
            // Same distance ratio as for city buttons, but only the scale changes, using the
            // AnimKey multiplier.
            float _alpha = _distance / m_farPosition_tableButton;

            a_button.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * m_animPosition_tableButton.m_multiplier, _alpha);

        }
        #endregion
    }



    /// <summary>
    /// Curve and multiplier pair for table buttons; ModifyButton reads the multiplier.
    /// </summary>
    [Serializable]
    class AnimKey
    {
        public AnimationCurve m_animation;
        public float m_multiplier = 1.0f;

    }
}
