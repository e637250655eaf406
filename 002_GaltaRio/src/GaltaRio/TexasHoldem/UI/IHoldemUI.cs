using System;
using Photon.PokerParty.Data;
using UnityEngine;

namespace GaltaRio.TexasHoldem.UI
{

	public interface IHoldemUIPlayer
	{ 
		string ID{get;}
		string AvatarURL{get;set;}
	}
	
	/// <summary>
	/// Read-only table data for the lobby. Buy-in limits and blinds are chip amounts as long.
	/// TableIndex and GameSpeed can be set.
	/// </summary>
	public interface IHoldemTableInfo
	{
		 string ID{get;}
		 int CityID{get;}
		 long BuyInMax{get;}
		 long BuyInMin{get;}
		 long BlindBig{get;}
		 long BlindSmall{get;}
		 int SlotSize{get;}
		 int TableIndex{get;set;}
		  
		 IHoldemUIPlayer[] Players{get;}
		 TimerType GameSpeed{get;set;}
	}

	/// <summary>
	/// Everything here can be set, so the UI can change lock state or color after a city is added.
	/// </summary>
	public interface IHoldemCityInfo
	{
		int ID {get;set;}
		string Name {get;set;}
		bool IsLocked{get;set;}
		/// <summary>
		/// This is UnityEngine.Color, not System.Drawing.
		/// </summary>
		Color Color{get;set;}
		string ImageURL {get;set;}
		int UnlockLevel {get;set;}
	}

	/// <summary>
	/// Lobby screen contract. Data goes in through the Add and Set calls, and user choices come
	/// back only through the callbacks.
	/// </summary>
	public interface IHoldemUI : IUIImplementor
	{
		// Add ui for a city
		void AddCity(IHoldemCityInfo a_cityInfo);
		// remove a given city from the city list
		void RemoveCity(int a_iCityID);
		// set a callack to listen for user request to a city from the ui
		void SetCallbackOnCitySelected(Action<IHoldemCityInfo> a_callabckOnHoldemCitySelected);
		//creates the table ui for a give city for 
		void SetTableListForCity(int a_iCityID, IHoldemTableInfo[] a_tables);
		// highlights a a table as random suggestion
		void SetRandomTableIndex(int a_iCityID);
		// set a call back to listen for table request to play
		void SetCallbackOnPlayHoldemTableRequest(Action<IHoldemTableInfo> a_callbackOnPlayTableRequest);
		// set callback to be called when user request full screen view of his profile
		void SetCallbackOnShowProfileRequest(Action onProfileScreenRequest);
		// set the three bar of data of current player
		void setTopBarData(string a_NameText,string a_AvatarURL,string a_LevelText,float a_fProgressFraction,string a_CoinText);

		/// <summary>
		/// Title and value are plain strings, so any number formatting is done before they are set.
		/// </summary>
		string GameStatTitleText{get;set;}
		string GameStatValueText{get;set;}

		void ShowCityInfoLoading(bool a_bFlag);
		
	}
}
