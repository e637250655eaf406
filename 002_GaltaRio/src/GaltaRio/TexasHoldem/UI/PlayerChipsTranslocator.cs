/*
 * Chip-movement visual for a player. FillData gives the target copy this object's amount text,
 * head icon, colours, position and parent. It acts only for betting-type actions, and an
 * instantiated copy returns to its start position when disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using GaltaRio.TexasHoldem;

namespace GaltaRio.TexasHoldem.UI
{
    public class PlayerChipsTranslocator : Translocator
    {
        [SerializeField]
        private Text m_amountText;
        [SerializeField]
        private Image m_headIcon;
        [SerializeField]
        private Image m_headBG;

        protected override void FillData(Translocator a_target)
        {
			PlayerChipsTranslocator target = (PlayerChipsTranslocator)a_target;
            target.m_amountText.text = m_amountText.text;
            target.m_amountText.color = m_amountText.color;
            target.m_headIcon.sprite = m_headIcon.sprite;
            target.m_headIcon.color = m_headIcon.color;
            target.m_headBG.color = m_headBG.color;
            target.transform.position = transform.position;
            // Stored so OnDisable can put an instantiated copy back where it started.
            target.StartPosition = transform.position;
            target.transform.SetParent(transform.parent, false);
        }

		private Vector3 StartPosition { get; set; }
		public EInGameUIActionButtons ActionType { get; set; }

		protected override bool ShouldPerform { 
			get {
				// True only for Raise, Call, AllIn, RaiseAllIn and Tip; false for any other
				// ActionType.
				return ActionType == EInGameUIActionButtons.Raise || ActionType == EInGameUIActionButtons.Call || ActionType == EInGameUIActionButtons.AllIn || ActionType == EInGameUIActionButtons.RaiseAllIn || ActionType == EInGameUIActionButtons.Tip;
			}
		}

		private void OnDisable()
		{
			// Only instances whose IsInstantiated is true snap back to StartPosition when
			// disabled.
			if (IsInstantiated)
			{
				transform.position = StartPosition;
			}
		}
    }
}
