/*
 * Plain data holders for one poker table's limits, blinds and seated players, one player's action
 * with its chip count and chat text, and a hand's winner with the amount, bonus, hand type and
 * cards.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using GaltaRio.PokerParty;
using Photon.PokerParty;
using Photon.PokerParty.Data;

namespace GaltaRio.PokerParty
{
    public class TableInfo
    {
        public string m_id = string.Empty;
        public int m_city = 0;
        public long m_bankRollMin = 0;
        public long m_bankRollMax = 0;
        public int m_blindSmall = 0;
        public int m_blindBig = 0;
        public int m_maxPlayers = 0;
        public TimerType m_timerType = TimerType.Normal;
        public List<string> m_players = new List<string>();    

        public TableInfo()
        {
        }

        public override string ToString()
        {
            // Building this by string concatenation means each name is followed by a comma, so
            // ["A","B"] yields "A,B," and an empty list yields an empty string.
            string playerNames = string.Empty;
            foreach (string playerName in m_players)
            {
                playerNames += playerName + ",";
            }

            // activePlayers comes from the number of entries in m_players, not from m_maxPlayers.
            return string.Format("id={0} city={1} bankMin={2} bankMax={3} blindSmall={4} blindBig={5} maxPlayers={6} activePlayers={7} players={8}", m_id, m_city, m_bankRollMin, m_bankRollMax, m_blindSmall, m_blindBig, m_maxPlayers, m_players.Count, playerNames);
        }
    }

    public partial class PlayerActionInfo
    {
        public PlayerActionType m_type;
        public long m_chips;
        public string m_chatMessage;

        public PlayerActionInfo()
        {
        }
    }

    public class TableVictoryInfo
    {
        public long m_amount;
        public long m_bonusAmount;
        public HandType m_hand;
        public PhotonPlayer m_winner;
        /// <summary>
        /// This starts as an empty list, so callers can add cards without a null check.
        /// </summary>
        public List<GaltaRio.ToolBox.CardUtils.Card> m_cards = new List<GaltaRio.ToolBox.CardUtils.Card>();

        public TableVictoryInfo()
        {
        }
    }
}
