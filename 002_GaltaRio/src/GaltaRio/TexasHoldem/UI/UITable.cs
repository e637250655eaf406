/*
 * Presents the poker table: its name, message banner, pot amount, shared board cards, the local
 * hand-strength slider and the player slots. All slots live in one serialized list shared by two
 * layouts; TableSlotCount decides which part of the list is active, and GetSlotByIndex turns a
 * layout position into a stored slot index. Init must run first, to give each slot its index and a
 * back-reference and to register the animators and the card distributer. Pot and hand-strength
 * changes are animated through SmoothIncrementer, and the deal and chip animations take their
 * timing from the durations passed in.
 */
using System.Collections.Generic;
using UnityEngine;
using GaltaRio.ToolBox;
using GaltaRio.ToolBox.CardUtils;
using GaltaRio.ToolBox.Utilities;
using GaltaRio.ToolBox.UI;
using GaltaRio.TexasHoldem.Localization;

namespace GaltaRio.TexasHoldem.UI
{
	public class UITable : UIElement, IUITable {
		[SerializeField] UILabel m_name;
		[SerializeField] Transform m_potCollectionPos;
		[SerializeField] UILabel m_potAmountText;
		[SerializeField] Transform m_tableMessageBase;
		[SerializeField] UILabel m_tableMessageText;
		[SerializeField] UICard[] m_tableCards;
		[SerializeField] [DisableField()] private TableSlots m_tableSlotCount = TableSlots.Table9;
		[SerializeField, DisableField()] private List<SlotPlacementData> m_slotsByIndex;
		[SerializeField] private List<PlayerActionPrefabs> playerActionPrefabs;
		
		[SerializeField] private Transform m_tipAnimEndPosition;

		[SerializeField] Transform m_cardAnimStartPosition;
		[SerializeField] Transform m_cardDistributePrefab;
		[SerializeField] Transform m_cardDistributePrefabParent;
		[SerializeField] private UnityEngine.UI.Slider m_PlayerHandStrengthSlider;
		[SerializeField] private float m_singleCardAnimTime = 1f;
		[Tooltip("This value is to split total duration in fade duration & translation duration (0 to 1)"), SerializeField] 
		private float m_chipsFadeTranslateTimeFraction = 0.25f;

		#region IUITable implementation

		string IUITable.Name { 
			get {
				return m_name.Text;
			}
			set {
				m_name.Text = value;
			}
		}
		
		string IUITable.TableMessageText { 
			get {
				return m_tableMessageText.Text;
			}
			set {
				// A null or empty message hides the whole banner as well as setting the text.
				m_tableMessageBase.gameObject.SetActive (!string.IsNullOrEmpty (value));
				m_tableMessageText.Text = value;
			}
		}

		IUISlot[] IUITable.Slots
		{
			get
			{
				// Position i goes through GetSlotByIndex, so with Table5 entry i holds the slot
				// indexed i + 9, or null where no slot carries that index.
				IUISlot[] list = new IUISlot[SlotData.Count];
				for (int i = 0; i < SlotData.Count; i++)
				{
					list[i] = GetSlotByIndex(i);
				}
				return list;
			}
		}

		TableSlots IUITable.TableSlotCount
		{
			get
			{
				return TableSlotCount;
			}
			set
			{
				TableSlotCount = value;
			}
		}

		void IUITable.CloseAllSlots (bool a_bShowInviteIcon)
		{
			// Covers every slot in the list, whether active or not.
			foreach (var item in SlotData)
			{
				item.m_slot.ShowingPlayer = false;
				item.m_slot.ShowInviteIcon(a_bShowInviteIcon);
			}
		}

		float IUITable.LocalPlayerHandStrength
		{
			get
			{
				return m_PlayerHandStrengthSlider.value;
			}
			set
			{
				// The slider is animated from its current value to the new one; setting the same
				// value starts nothing.
				if (value != m_PlayerHandStrengthSlider.value)
				{
					SmoothIncrementer.Do(new System.Action<float>((float a_fValue) => { m_PlayerHandStrengthSlider.value = a_fValue; }), m_PlayerHandStrengthSlider.value, value);
				}
			}
		}

		#endregion

		internal void Init () {
			// Resets stored slot indices to their list positions; TableSlotCount and
			// GetSlotByIndex rely on these indices.
			for (int i = SlotData.Count-1; i >=0; i--) {
				SlotPlacementData data = SlotData [i];
				data.m_slot.Index = i;
				data.m_slot.UITable = this;
			}

			if (playerActionPrefabs != null) {
				foreach (PlayerActionPrefabs playerAction in playerActionPrefabs) {
					LerpAnimator.SetBaseObjects (playerAction.PlayerAction, playerAction.AnimatorPrefab);
				}
			}

			// The flag is shared with ShowCardDistribution, so the distributer's target prefab is
			// set only once, whichever runs first.
			if (!CardDistributerInited)
			{
				CardDistributerInited = true;
				CardDistributer.SetTargetPrefab(m_cardDistributePrefab, m_cardDistributePrefabParent, 18);
			}
		}

		internal UILabel PotAmountTextLabel {
			get {
				return m_potAmountText;
			}
		}

		public string PotAmountText { 
			get {
				return m_potAmountText.Text;
			}
			set {
				m_potAmountText.Text = value;
			}
		}

		internal UICard[] TableCards { 
			get {
				return m_tableCards;
			}
		}

		public bool IsTableCardShown(int a_iIndex)
		{
			// An index out of range counts as not shown.
			if (a_iIndex >= 0 && a_iIndex < TableCards.Length)
			{
				return ((IUICard)TableCards[a_iIndex]).IsVisible;
			}

			return false;
		}

		public void ShowTableCard(Card a_Card, int a_iIndex)
		{
			// Suit and value are set before the card is shown and turned face up; an index outside
			// the array does nothing.
			if (a_iIndex >= 0 && a_iIndex < TableCards.Length)
			{
				((IUICard)TableCards[a_iIndex]).CardSuit = a_Card.CardSuit;
				((IUICard)TableCards[a_iIndex]).CardValue = a_Card.CardValue;
				TableCards[a_iIndex].Show();
				((IUICard)TableCards[a_iIndex]).IsFacingUp = true;
			}
		}

		public void RaiseUpTableCard(int a_iIndex, bool a_bRaiseUp, bool a_bDarkAnim = false)
		{
			// An index of -1 applies to every board card. a_bDarkAnim swaps RaiseUp for Darken,
			// passing a_bRaiseUp to either one, and any other out-of-range index is ignored.
			if (a_iIndex == -1)
			{
				for (int i = 0; i < TableCards.Length; i++)
				{
					if (!a_bDarkAnim)
					{
						((IUICard)TableCards[i]).RaiseUp(a_bRaiseUp);
					}
					else
					{
						((IUICard)TableCards[i]).Darken(a_bRaiseUp);
					}
				}
			}
			else if (a_iIndex >= 0 && a_iIndex < TableCards.Length)
			{
				if (!a_bDarkAnim)
				{
					((IUICard)TableCards[a_iIndex]).RaiseUp(a_bRaiseUp);
				}
				else
				{
					((IUICard)TableCards[a_iIndex]).Darken(a_bRaiseUp);
				}
			}
		}

		public void HideTableCards()
		{
			foreach (UICard card in TableCards)
			{
				card.Hide();
			}
		}

		internal List<SlotPlacementData> SlotData
		{
			get
			{
				return m_slotsByIndex;
			}
		}

        /// <summary>
        /// Both layouts share one slot list: Table9 enables indices 0 to 8 and Table5 enables 9 and
        /// up, so no index is active in both.
        /// </summary>
        public TableSlots TableSlotCount
        {
            get { return m_tableSlotCount; }
            set
            {
                // Slots are switched only on a real change, so assigning the current value,
                // including the initial Table9, leaves slot activity as it is.
                if (m_tableSlotCount != value)
                {
                    m_tableSlotCount = value;
                    for (int i = 0; i < SlotData.Count; i++)
                    {
                        // The test is i < 9 and i >= 9, so each slot belongs to exactly one
                        // layout.
                        bool enableFlag = (m_tableSlotCount == TableSlots.Table9) ? (i < 9) : (i >= 9);
                        SlotData[i].m_slot.gameObject.SetActive(enableFlag);
                    }
                    // Entering Table5 sets only index 9 and entering Table9 only index 0; every
                    // other slot keeps the index Init gave it.
                    if (m_tableSlotCount == TableSlots.Table5)
                    {
                        int index = 9;
                        SlotData[index].m_slot.Index = index;
                    }
                    if (m_tableSlotCount == TableSlots.Table9)
                    {
                        SlotData[0].m_slot.Index = 0;
                    }
                }
            }
        }

		internal void PerformAction (UIPlayer uIPlayer, EInGameUIActionButtons a_eActionType, string a_displayText) {
			uIPlayer.PlayAction (a_eActionType, a_displayText);
		}

		public IUISlot GetSlotByIndex(int a_iUISlotIndex)
		{
			int slotToFind = a_iUISlotIndex;

            // With Table5, positions are offset by 9, so position 2 looks up the slot indexed 11;
            // if nothing matches, the result is null.
            switch (TableSlotCount)
            {
                case TableSlots.Table9:
                    break;
                case TableSlots.Table5:
                    slotToFind += 9;
                    break;
                default:
                    break;
            }

			SlotPlacementData found = SlotData.Find((a_data) => { return a_data.m_slot.Index == slotToFind; });
			return found != null ? found.m_slot : null;
		}

		private bool CardDistributerInited { get; set; }

		public void ShowCardDistribution(float a_fDuration, params IUIPlayer[] a_players)
		{
			if (!CardDistributerInited)
			{
				CardDistributer.SetTargetPrefab(m_cardDistributePrefab, m_cardDistributePrefabParent, 18);
				CardDistributerInited = true;
			}

			List<UIPlayer> uiPlayerList = new List<UIPlayer>();
			foreach (IUIPlayer uiPlayer in a_players) {
				// Each player's slot index must match a slot in the list, because the result of
				// Find is dereferenced directly.
				UISlot slot = SlotData.Find ((a_slotData) => { return a_slotData.m_slot.Index == uiPlayer.Slot.Index; }).m_slot;
				uiPlayerList.Add (slot.Player);
			}
		
			// Worked timing: a duration of 3, a single-card time of 1 and 3 players give 6 cards
			// and a step of 2/6 s. The first cards wait 0, 0.33 and 0.67 s, the second cards 1.0,
			// 1.33 and 1.67 s, so the last one ends at 2.67 s. If the duration is shorter than the
			// single-card time, the step is 0 and all cards start together.
			int iTotalCardsCount = (uiPlayerList.Count)*2;
			float fSingleCardAnimTime = Mathf.Min(m_singleCardAnimTime, a_fDuration);
			float fDurationPerPlayer = (a_fDuration-fSingleCardAnimTime) / iTotalCardsCount;
			for (int iCard = 0; iCard < 2; iCard++)
			{
				for (int iPlayer = 0; iPlayer < uiPlayerList.Count; iPlayer++)
				{
					UIPlayer player = uiPlayerList[iPlayer];
					float fWaitDuration = (int)((uiPlayerList.Count * iCard) + iPlayer) * fDurationPerPlayer;
					if (iCard == 0)
					{
						player.DistributeCard1(m_cardAnimStartPosition, fSingleCardAnimTime, fWaitDuration);
					}
					else
					{
						player.DistributeCard2(m_cardAnimStartPosition, fSingleCardAnimTime, fWaitDuration);
					}
				}
			}
		}

		internal void ShowLocalPlayeHandStrength(bool a_bShowFlag)
		{
			m_PlayerHandStrengthSlider.gameObject.SetActive(a_bShowFlag);
		}

		internal void CollectMoneyToPot (PlayerChipsTranslocator translocator, float a_fDuration) {
			// Tips fly to the tip end point and everything else to the pot. With a 2 s duration
			// and a fraction of 0.25, the two timing arguments are 0.25 and 1.5.
			translocator.Translocate(translocator.ActionType == EInGameUIActionButtons.Tip? m_tipAnimEndPosition : m_potCollectionPos , a_fDuration * m_chipsFadeTranslateTimeFraction / 2f, a_fDuration * (1f - m_chipsFadeTranslateTimeFraction));
		}

		private long PotAmountLocal { get; set; }

		public long PotAmount {
			get {
				return PotAmountLocal;
			}
			set {
				// The new value is stored at once, so the getter returns the target while the text
				// is still counting up from the old value.
				if (value != PotAmountLocal) {
					long initialValue = PotAmountLocal;
					PotAmountLocal = value;
					SmoothIncrementer.Do (SetPotAmount, initialValue, value);
				}
			}
		}

		private void SetPotAmount (long a_value) {
			// Puts the localized text for the key "$" in front of the currency-formatted amount.
			PotAmountText = LocalizationBase<string, TextData>.Get ("$", string.Empty) + Misc.ConvertToCurrencyString (a_value);
		}

        #region Nested Types

        [System.Serializable]
		internal class PlacementData {
			public Vector3 LocalPosition;

			public Quaternion LocalRotation;

			/// <summary>
			/// Copies local position and rotation onto the target; getPlacementFromTarget does the
			/// reverse.
			/// </summary>
			public void SetPlacementToTarget (Transform a_target) {
				a_target.localPosition = LocalPosition;
				a_target.localRotation = LocalRotation;
			}

			public void getPlacementFromTarget (Transform a_target) {
				LocalPosition = a_target.localPosition;
				LocalRotation = a_target.localRotation;
			}
		}

		[System.Serializable]
		internal class PlacementTargets {
			public PlacementData SlotPlacement;
			public PlacementData GiftBoxPlacement;
			public PlacementData CardGroupPlacement;
			public PlacementData Card1Placement;
			public PlacementData Card2Placement;
		}

		[System.Serializable]
		internal class SlotPlacementData {
			public UISlot m_slot;
			public PlacementTargets m_placementData;

			public SlotPlacementData () {}
		}

		[System.Serializable]
		class PlayerActionPrefabs {
			/// <summary>
			/// Init registers each of these pairs with LerpAnimator.
			/// </summary>
			public EInGameUIActionButtons PlayerAction;
			public LerpAnimator AnimatorPrefab;
		}
		#endregion
	}
}
