/*
 * Shows a table in the table selector as one of three seat layouts (9, 7 or 5) and fills its seats
 * with player avatars. Read stores the table info, switches the layout, fills the matching
 * TableSlotSet, and re-notifies the connector if this label is the static SelectedTable. Update
 * finds the HoldemUIConnector in the parents the first time it is needed, then asks it to
 * ModifyButton on every frame. SelectedTable is shared by all instances and is set by
 * HoldemTableSelector when its trigger touches a label.
 */
namespace GaltaRio.TexasHoldem.UI
{
	using System;
	using ToolBox.UI;
	using UnityEngine;
	using UnityEngine.UI;
	using System.Collections.Generic;

	public class HoldemTableLabel : UILabel
    {
        #region editor assigned        

        [SerializeField]
        private TableSlotSet m_tableOf9;
        [SerializeField]
        private TableSlotSet m_tableOf7;
        [SerializeField]
        private TableSlotSet m_tableOf5;

        [SerializeField]
        private HoldemAvatarLabel PlayerAvatarPrefab;

        #endregion

        /// <summary>
        /// Easy way to control the information on single button.
        /// </summary>
        [Serializable]
        private class TableSlotSet
        {
            [SerializeField]
            private List<RectTransform> m_slotLabels;


            /// <summary>
            /// An avatar label already under a slot is reused, even an inactive one, and the prefab
            /// is only instantiated when none is found, so repeated Reads don't stack avatars. With
            /// 7 slots and 4 players, seats 0-3 are filled and 4-6 are marked empty.
            /// </summary>
            internal void SetUpPlayers(IHoldemTableInfo a_tableInfo, HoldemAvatarLabel a_PlayerAvatarPrefab)
            {
                for (int i = 0; i < m_slotLabels.Count; i++)
                {
                    HoldemAvatarLabel l_AvatarLabel = m_slotLabels[i].GetComponentInChildren<HoldemAvatarLabel>(true);
                    if (l_AvatarLabel == null)
                    {
                        l_AvatarLabel = GameObject.Instantiate(a_PlayerAvatarPrefab);
                        l_AvatarLabel.transform.SetParent(m_slotLabels[i].transform, false);
                    }
                    if (i < a_tableInfo.Players.Length)
                    {
                        l_AvatarLabel.SetEmpty(false);
                        l_AvatarLabel.AbortLoadingAndRest(true);
						PlayfabAvatarCacher.GetAvatarForPlayfabID(a_tableInfo.Players[i].ID, l_AvatarLabel);
					}
                    else
                    {
                        l_AvatarLabel.SetEmpty(true);
                    }
                }
            }


			public void SetActive(bool a_bActive)
			{
				foreach (RectTransform l_it in m_slotLabels)
				{
					l_it.gameObject.SetActive(a_bActive);
				}
			}
		}

		[SerializeField]
        private TableSlots m_tableSlotType = TableSlots.Table9;

        public TableSlots CurrentTableSlotType
        {
            get { return m_tableSlotType; }
            set
            {
                // The comparison happens before assignment, so visibility is refreshed only on a
                // real change. Start forces it once because the serialized starting value never
                // passes through this setter.
                bool l_hasChanged = m_tableSlotType != value;
                m_tableSlotType = value;
                if (l_hasChanged)
                {
                    ForceUpdateSlotVisibility();
                }
            }
        }

        private void ForceUpdateSlotVisibility()
        {
            switch (CurrentTableSlotType)
            {
                case TableSlots.Table9:
                    m_tableOf7.SetActive(false);
                    m_tableOf5.SetActive(false);
                    m_tableOf9.SetActive(true);
                    break;
                case TableSlots.Table7:
                    m_tableOf9.SetActive(false);
                    m_tableOf5.SetActive(false);
                    m_tableOf7.SetActive(true);
                    break;
                case TableSlots.Table5:
                    m_tableOf9.SetActive(false);
                    m_tableOf7.SetActive(false);
                    m_tableOf5.SetActive(true);
                    break;
                // Any other value leaves all three sets as they are.
                default:
                    break;
            }
        }

        internal HoldemUIConnector Connector{ get; set;}
		/// <summary>
		/// Only sizes 9, 7 and 5 map to a slot set; every other size returns null.
		/// </summary>
		TableSlotSet GetByTableSlotType(int a_SlotSize)
        {
            switch (a_SlotSize)
            {
                case 9:
                    return m_tableOf9;
                case 7:
                    return m_tableOf7;
                case 5:
                    return m_tableOf5;
                default:
                    return null;
            }
        }

        private IHoldemTableInfo _HoldemTableInfo;
        public IHoldemTableInfo HoldemTableInfo { get { return _HoldemTableInfo; } }

        internal void Read(IHoldemTableInfo holdemTableInfo)
        {
            _HoldemTableInfo = holdemTableInfo;

            // The layout is switched before the seats are filled, so the active set is the one
            // that gets populated.
            CurrentTableSlotType = (TableSlots)holdemTableInfo.SlotSize;
            TableSlotSet l_slotSet = GetByTableSlotType(holdemTableInfo.SlotSize);
            l_slotSet.SetUpPlayers(holdemTableInfo, PlayerAvatarPrefab);

			// A selected label whose data changed tells the connector again, so it works with the
			// new table info.
			if (SelectedTable == this)
			{
				Connector.onTableSelectorTableChange(this);
			}
        }


		private void Update()
		{
			// The connector is looked up once in the parents and then cached in the property.
			if(Connector == null)
			{
				Connector = GetComponentInParent<HoldemUIConnector>();
			}

			Connector.ModifyButton(this);
		}



		protected override void Start()
        {
            base.Start();

            ForceUpdateSlotVisibility();
        }

        /// <summary>
        /// Static, so at most one label across all instances counts as selected.
        /// </summary>
        public static HoldemTableLabel SelectedTable { get; set; }
        protected override void OnEnable()
        {
            base.OnEnable();

            // When a selected label is re-enabled, it re-announces itself to the connector.
            if (SelectedTable == this)
            {
                Connector.onTableSelectorTableChange(this);
            }
        }

    }
}
