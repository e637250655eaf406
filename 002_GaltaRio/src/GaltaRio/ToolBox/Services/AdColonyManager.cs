/*
 * Wraps the AdColony SDK as a singleton behaviour. initializeSDK hooks the SDK callbacks, sets the
 * user ID and configures the app with a version/store string and the zone list. The first zone
 * serves interstitials and the second rewarded V4VC videos. Each play method checks that its zone
 * reports "active" and returns false without showing anything otherwise. Reward results are passed
 * on to onAdRewardComplete.
 */
namespace GaltaRio.ToolBox.Services
{
    using Framework;
    using System.Collections.Generic;
    using UnityEngine;

    public class AdColonyManager : SingletonBehaviour<AdColonyManager>
    {
        public delegate void RewardCompletionDelegate( bool aSuccess, int aAmount );

        public enum eVideoType
        {
            Interstitial,
            V4VC,
        }

        // MARK: properties
        private static readonly string kAppID = "ADCOLONY_APP_ID";
        /// <summary>
        /// Position matters: every method reads index 0 as the interstitial zone and index 1 as the
        /// V4VC zone, so reordering this list swaps their roles.
        /// </summary>
        private static readonly List<string> kAdZones = new List<string>() { "NOT_AVAILABLE", "ADCOLONY_V4VC_ZONE_ID" };
        private static readonly string kStore = "google";

        public RewardCompletionDelegate onAdRewardComplete;

        // MARK: implementation
        public void initializeSDK( string aUID )
        {
            AdColony.OnAdAvailabilityChange = onAdAvailabilityChange;
            AdColony.OnVideoStarted = onVideoStarted;
            AdColony.OnV4VCResult = onV4VCResult;

            // Update custom user ID
            AdColony.SetCustomID( aUID );

            // Configure AdColony
            string metaData = string.Format( "version:{0},store:{1}", Application.version, kStore );
            AdColony.Configure( metaData, kAppID, kAdZones.ToArray() );

            foreach( string zone in kAdZones )
            {
            }
        }

        private void onAdAvailabilityChange( bool aAvailable, string aZoneID )
        {
            // Ad availability has changed for a specified zone
        }

        public int getV4VCRewardAmount()
        {
            // Reads the reward amount configured for the V4VC zone, not the amount of a finished
            // view.
            return AdColony.GetV4VCAmount( kAdZones[1] );
        }

        public bool isInterstitialAvailable()
        {
            return AdColony.StatusForZone( kAdZones[0] ) == "active";
        }

        public bool isV4VCAvailable()
        {
            return AdColony.StatusForZone( kAdZones[1] ) == "active";
        }

        private void onVideoStarted()
        {
            // Called when an AdColony video ad starts playing
            // This can be used to do things like pause game music
        }

        public bool playInterstitialVideo()
        {
            string zone = kAdZones[0];
            if( !isInterstitialAvailable() )
                return false;

            AdColony.ShowVideoAd( zone );
            return true;
        }

        private void onV4VCResult( bool aSuccess, string aName, int aAmount )
        {
            // Forwards success and amount only when a subscriber is set; the reward name is
            // dropped.
            if( onAdRewardComplete != null )
                onAdRewardComplete( aSuccess, aAmount );
        }

        public bool playV4VCVideo()
        {
            string zone = kAdZones[1];
            // Uses the same "active" check as isV4VCAvailable, so a false return means no video
            // was requested.
            if( !isV4VCAvailable() )
                return false;

            AdColony.ShowV4VC( false, zone );
            return true;
        }
    }
}
