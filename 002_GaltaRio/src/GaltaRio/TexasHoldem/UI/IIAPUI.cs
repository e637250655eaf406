using System;

namespace GaltaRio.TexasHoldem.UI
{
	/// <summary>
	/// Purchase screen contract. An item click reports a string key, and the caller maps that key
	/// back to an item.
	/// </summary>
	public interface IIAPUI : IUIImplementor
	{
		// set live text for the current coin amount
		string PlayerCoinsText{get;set;}
		// add a iap item to the ui (avatar,coin,timer)
		void AddIAPItem(IAPItemUIData a_data);
		// clear all iap items
		void ClearAllIAPItems();
		// set an on click callback for iap items
		void SetOnIAPItemClickCallback(Action<string> a_onIAPItemClickCallback);
		// set on click callback for invite button
		void SetOnInviteClickCallback(Action a_onInviteClickCallback);
		// set on click callback for "watch video button"
		void SetOnWatchVideoClickCallback(Action a_onWatchVideoClickCallback);
		// show the invite button
		bool ShowInviteButtton{get;set;} 
		// Change the invite button text
		string InviteText{get;set;}
		// change the watch video text
		string WatchVideoText{get;set;}
		// show/ hide loading animation
		bool ShowLoading{get;set;}

	}
}
