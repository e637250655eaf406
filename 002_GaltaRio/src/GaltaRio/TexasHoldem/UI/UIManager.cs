/*
 * Keeps two static lookups for UI. The first maps string keys to UI elements, filled through
 * RegisterUIElement and UnregisterUIElement. The second maps interface types to the full-screen
 * elements implementing them, filled when Init scans the assembly and the scene objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace GaltaRio.TexasHoldem.UI
{
//================================================================================================================================


 	/// <summary>
	/// Handles the states of the user interface of the game.
	/// </summary>
	public static class UIManager
	{
		// Keys to use to identify UI Panels
		private static class UIKeys
		{
			public const string SPLASH_SCREEN = "splash";
			public const string LOADING_LOGIN_SCREEN = "loadinglogin"; 
			public const string LOGIN_SCREEN = "login";
		}
		
		/// <summary>
		/// Store a list of registered UI panels indexed by a unique key
		/// </summary>
		private static Dictionary<string, GaltaRio.ToolBox.UI.UIElement> s_dictRegisteredUIElements = new Dictionary<string, GaltaRio.ToolBox.UI.UIElement>();
		
		/// <summary>
		/// Keys are interfaces derived from IUIImplementor, so GetImplementor&lt;T&gt; must be
		/// called with such an interface type.
		/// </summary>
		private static Dictionary<Type, IUIImplementor> s_UIImplementors = new Dictionary<Type, IUIImplementor>();
		private static Type[] s_UIImplementorsInAssembly = null;
		private static bool IsInited { get; set; }
		
		public static void Init()
		{
			if (IsInited)
				return;
			
			SearchExistingUIImplementors();
		}
		
		internal static void RegisterUIElement(string a_strKey, GaltaRio.ToolBox.UI.UIElement a_element)
		{
			// A second registration under the same key replaces the earlier element.
			s_dictRegisteredUIElements[a_strKey] = a_element;
		}

		internal static void UnregisterUIElement(string a_strKey)
		{
			s_dictRegisteredUIElements.Remove(a_strKey);
		}

		// Search within all registered UIelements
		public static GaltaRio.ToolBox.UI.UIElement GetUIElement(string a_strKey)
		{
			GaltaRio.ToolBox.UI.UIElement element;
			// A missing key leaves the element null, and the method returns null.
			s_dictRegisteredUIElements.TryGetValue(a_strKey, out element);
			return element;
		}

		// Search within all registered UIImplementors
		public static T GetImplementor<T>() where T : IUIImplementor
		{
			IUIImplementor impl;
			s_UIImplementors.TryGetValue(typeof(T), out impl);
			// When nothing is stored for T, impl stays null, and for interface or class types the
			// result is null.
			return ((T)impl);
		}

		#region Private helper functions
		private static void SearchExistingUIImplementors()
		{
			Type IUIImplementorType = typeof(IUIImplementor);
			// Keeps only interfaces derived from IUIImplementor, leaving out IUIImplementor
			// itself, from the assembly that declares it.
			s_UIImplementorsInAssembly = Array.FindAll(IUIImplementorType.Assembly.GetTypes(), (Type a_type)=>{
				return IUIImplementorType.IsAssignableFrom(a_type) && a_type.IsInterface && a_type != typeof(IUIImplementor); });
			
			AssignImplementorsOfType(s_UIImplementorsInAssembly);
		}
		
		private static void AssignImplementorsOfType(params Type[] a_types)
		{
			// FindObjectsOfTypeAll also returns inactive objects, so elements flagged as hidden
			// from the hierarchy are skipped.
			var types = Array.FindAll(Resources.FindObjectsOfTypeAll<FullScreenElement>(), (FullScreenElement a_element)=>{
				if( (a_element.hideFlags & HideFlags.HideInHierarchy) != 0 )
					return false;
				foreach(var type in a_types)
				{
					// An element is stored only under the first matching interface in array order,
					// and a later element matching the same interface overwrites it.
					if( type.IsInstanceOfType(a_element) )
					{
						s_UIImplementors[type] = a_element as IUIImplementor;
						return true;
					}
				}
				return false;
			});
		}
		#endregion
	}

//================================================================================================================================

}
