using System.Collections;
using UnityEngine;

using UnityEngine.UI;
using GaltaRio.TexasHoldem.UI;
using Photon.PokerParty.Data;
using GaltaRio.ToolBox;
using GaltaRio.ToolBox.Framework;

namespace GaltaRio.TexasHoldem {
	/// <summary>
	/// Root behaviour: it sets up the framework and UI on Awake, then starts the game.
	/// </summary>
	public class THBehaviour : GameBehaviour<THGame> {
        void Awake()
        {
            base.Awake();
            Initializer.begin();
            UI.UIManager.Init();
        }
		
		IEnumerator Start() {

            // The game starts one frame late so that other objects' Awake and Start have run
            // first.
            yield return new WaitForEndOfFrame ();

            THGame.Instance.THBehaviour = this;
            THGame.Instance.Init();

        }

        void OnApplicationQuit()
        {
            // Gives the screen sleep setting back to the system on quit.
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }

        //! <summary>
        //! If player is joining via QR code we need to have this function to call OnJoinTable.
        //! We need to call it on this object because OnJoinVIPTable is starting coroutine to load QR code scene
        //! and if it is called from the state itself when it starts loading, it will unload
        //! QR code scene, because every state is part of game object.
        //! </summary>
        private void JoinInvitedTableAfterDelay()
        {
            THGame.Instance.OnJoinVipTable(THGame.Instance.TableIDToJoin, THGame.Instance.TableMaxBuyIn, THGame.Instance.InvitedTableGameMode);
        }
	}
}
