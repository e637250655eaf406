namespace GaltaRio.TexasHoldem.UI
{
    using System;

    using GaltaRio.ToolBox.UI;
    using GaltaRio.ToolBox.Utilities;

    using UnityEngine;

    /// <summary>
    /// The UI representation of one slot at the card table.
    /// </summary>
    class UISlot : UIElement, IUISlot
    {
        [SerializeField]
        private UIPlayer m_player;

        [SerializeField]
        [DisableField]
        private UITable m_table;

        [SerializeField]
        private UIElement m_EmptySlotUI;

        [SerializeField]
        private UILabel m_InviteImage;

        [SerializeField]
        private UILabel m_EmptySeatImage;

        [SerializeField]
        private int m_ID;

        private bool m_bIsOccupied;


        #region IUISlot implementation

        IUIPlayer IUISlot.Player
        {
            get { return m_player; }
        }

        #endregion

        #region Member access

        /// <summary>
        /// Gets the UIPlayer instance visible in this slot.
        /// </summary>
        internal UIPlayer Player
        {
            get { return m_player; }
            private set { m_player = value; }
        }

        /// <summary>
        /// Show invite avatar on Empty slot ui
        /// </summary>
        /// <param name="a_bFlag"></param>
        public void ShowInviteIcon(bool a_bFlag)
        {
            if (a_bFlag)
            {
                m_InviteImage.Show();
                m_EmptySeatImage.Hide();
            }
            else
            {
                m_EmptySeatImage.Show();
                m_InviteImage.Hide();
            }
        }

        /// <summary>
        /// Gets the Table to that this slot belongs to.
        /// </summary>
        internal UITable UITable
        {
            get { return m_table; }
            set { m_table = value; }
        }

        /// <summary>
        /// Gets the index of this slot OR: Sets the index of this slot in the array slots of the UITable.
        /// </summary>
        public int Index
        {
            get { return m_ID; }
            internal set { m_ID = value; }
        }

        /// <summary>
        /// Gets whether the player is visible in this slot, or the "empty slot" is visible instead.
        /// </summary>
        public bool ShowingPlayer
        {
            // Reports the player's visibility, not IsOccupied.
            get { return m_player.IsShown; }
            set 
            {
                if (value)
                {
                    ShowPlayer();
                }
                else
                {
                    HidePlayer();
                }
            }
        }

        /// <summary>
        /// Shows the player.
        /// </summary>
        private void ShowPlayer ()
        {
            // Occupancy is set before the swap, so showing and occupying always change together.
            IsOccupied = true;
            m_player.Show();
            m_EmptySlotUI.Hide();
        }

        /// <summary>
        /// Hides the player.
        /// </summary>
        private void HidePlayer()
        {
            IsOccupied = false;
            m_player.Hide();
            m_EmptySlotUI.Show();
        }

        /// <summary>
        /// to be connected to button-click to let the local player give the player in this slot a gift.
        /// </summary>
        internal void OnGiftButtonPressed()
        {
        }


        /// <summary>
        /// Gets or sets whether this slot already has a player assigned.
        /// </summary>
        public bool IsOccupied
        {
            get { return m_bIsOccupied; }
            set 
            { 
                m_bIsOccupied = value;
            }
        }

        /// <summary>
        /// Passes the move to the table, which owns the pot.
        /// </summary>
        internal void CollectMoneyToPot(PlayerChipsTranslocator translocator, float a_fDuration)
        {
            UITable.CollectMoneyToPot(translocator,  a_fDuration);
        }
        #endregion


        

    }
}
