/*
 * Carries one player's action as public fields: its type and amount, two card byte arrays,
 * winnings, extra data and the resulting player state.
 */
using Photon.PokerParty.Data;

namespace GaltaRio.PokerParty
{
    public partial class PlayerActionInfo
    {
        public PlayerActionType ActionType;
        public long Amount;
        public byte[] Card1;
        public byte[] Card2;
        public long WinAmount;
        public int IntData;
        public byte ActionCode;
        public PlayerState PlayerState;
        public bool HandFinished;

    }
}
