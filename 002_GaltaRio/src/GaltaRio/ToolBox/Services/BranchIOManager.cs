/*
 * Wraps a Branch session for one scene object. Start begins the session, turning on Branch debug
 * output in debug builds, and the init callback sets the ready flag. Until it is ready,
 * setIdentity reports false, getReferralLink reports null and clearIdentity does nothing. A user
 * id is kept only after Branch confirms it, and a referral link needs that id.
 */
using UnityEngine;
using System.Collections.Generic;

using GaltaRio.ToolBox.Framework;

namespace GaltaRio.ToolBox.Services
{
	public class BranchIOManager : SingletonBehaviour<BranchIOManager>
	{
		public delegate void CallbackIdentity ( bool aSuccess );

		public delegate void CallbackReferral ( string aURL );

		private static readonly string kEventIdentitySet = "identity_set";

		private bool _isReady;
		public bool m_isReady { get { return _isReady; } }

		private string _id;
		public string m_id { get { return _id; } }

		public bool hasIdentity (  )
		{
			return !string.IsNullOrEmpty ( _id );
		}

		/// <summary>
		/// A null error means the session started, and any non-null error leaves the manager not
		/// ready.
		/// </summary>
		public void CallbackWithBranchUniversalObject ( global::BranchUniversalObject universalObject, global::BranchLinkProperties linkProperties, string error )
		{
			if ( error != null ) 
			{
				Debug.LogError ( "BranchIOManager: ERROR: Initialization failed => " + error );

				_isReady = false;
			} 
			else
			{
				_isReady = true;
			}
		}

		void Start (  )
		{
			if ( Debug.isDebugBuild )
			{
				Branch.setDebug ();
			}

			Branch.initSession ( CallbackWithBranchUniversalObject );
		}

		public void setIdentity ( string aUserID, CallbackIdentity aCallback )
		{
			if ( !_isReady )
			{
				aCallback ( false );

				return;
			}

			if ( !string.IsNullOrEmpty ( _id ) )
			{
				// Any earlier identity is logged out first, so a failed set leaves no identity at
				// all.
				clearIdentity ();
			}

			Branch.setIdentity ( aUserID, (Dictionary<string, object>  parameters, string error) => {
				if ( error != null ) 
				{
					Debug.LogError ("BranchIOManager: setIdentity: " + error);

					_id = null;

					aCallback ( false );
				} 
				else 
				{
					// The id is stored only on success, so hasIdentity stays false while the
					// request is pending.
					_id = aUserID;

					sendCustomEvent ( kEventIdentitySet );

					aCallback ( true );
				}
			});
		}

		public void clearIdentity (  )
		{
			if ( !_isReady )
			{
				return;
			}

			if ( !string.IsNullOrEmpty ( _id ) )
			{
				_id = null;

				Branch.logout ();
			}
		}

		public void getReferralLink ( string aChannel, CallbackReferral aCallback )
		{
			if ( !_isReady )
			{
				aCallback ( null );

				return;
			}

			if ( string.IsNullOrEmpty ( _id ) )
			{
				aCallback ( null );

				return;
			}

			// The link is keyed by the stored user id.
			Branch.getReferralURL ( new Dictionary<string, object>() {{"$canonical_identifier", _id}}, aChannel, (url, error) => {
				if ( error != null ) 
				{
					Debug.LogError ("BranchIOManager: getReferralLink: " + error);

					aCallback ( null );
				} 
				else 
				{
					aCallback ( url );
				}
			});
		}

		public void sendCustomEvent ( string aEventName, Dictionary<string, object> aEventData = null )
		{
			if ( aEventData == null )
			{
				Branch.userCompletedAction ( aEventName );
			}
			else
			{
				Branch.userCompletedAction ( aEventName, aEventData );
			}
		}
	}
}
