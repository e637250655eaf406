/*
 * Extends the Photon load-balancing Player with poker data: profile, chips, seat slot, level and
 * experience, hand strength, pocket cards and call amount. All of these are plain settable
 * members. The constructor fills placeholder defaults, and a shared Dummy instance is marked by
 * actor ID -2, which IsDummy checks.
 */
using ExitGames.Client.Photon.LoadBalancing;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using Photon.PokerParty.Data;

using GaltaRio.ToolBox;
using GaltaRio.ToolBox.CardUtils;

namespace GaltaRio.PokerParty
{
    /// <summary>
    /// This class adds properties to the player and overrides ToString.
    /// </summary>
    public class PhotonPlayer : Player
    {
        /// <summary>
        /// Built with an empty name, actor ID -2, non-local and null properties, so IsDummy returns
        /// true for it.
        /// </summary>
        public static PhotonPlayer Dummy = new PhotonPlayer(string.Empty, -2, false, null);

        #region Properties

        public PlayerState State { get; set; }
        public string UID { get; set; }
        public string ProfileName { get; set; }
        public string ProfileAvatar { get; set; }
        public long Chips { get; set; }
        public int Slot { get; set; }
        public int Level { get; set; }
        public int XPCurrent { get; set; }
        public int XPNextLevel { get; set; }
        public string Title { get; set; }
        public float HandStrength { get; set; }
        public List<Card> PocketCards = new List<Card>();
        public long CallAmount { get; set; }

        #endregion Properties

        /// <summary>
        /// Protected internal, so only this assembly or derived types can create players. Members
        /// not set here keep type defaults: Level, XP and CallAmount start at 0, and ProfileAvatar
        /// and Title start as null.
        /// </summary>
        protected internal PhotonPlayer(string name, int actorID, bool isLocal, Hashtable actorProperties)
            : base(name, actorID, isLocal, actorProperties)
        {
            this.State = PlayerState.Unknown;
            this.UID = "UNKNOWN";
            this.ProfileName = "UNKNOWN";
            this.ProfileName = "UNKNOWN";
            this.Chips = 0;
            this.Slot = 0;
            this.HandStrength = 0.0f;
        }

        public override string ToString()
        {
            // A new player prints as "PhotonPlayer => uid=UNKNOWN name=UNKNOWN slot=0".
            return string.Format("PhotonPlayer => uid={0} name={1} slot={2}", this.UID, this.ProfileName, this.Slot);
        }

        public bool IsDummy
        {
            // Any player whose ID is -2 counts as a dummy, not only the shared Dummy instance.
            get { return (ID == -2); }
        }
    }
}
