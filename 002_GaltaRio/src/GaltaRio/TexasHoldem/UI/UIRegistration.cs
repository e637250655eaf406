using UnityEngine;


namespace GaltaRio.TexasHoldem.UI
{


//================================================================================================================================


	/// <summary>
	/// Use it to register UI objects for fast access
	/// </summary>
	[DisallowMultipleComponent]
	[RequireComponent(typeof(GaltaRio.ToolBox.UI.UIElement))]
	public class UIRegistration : MonoBehaviour
	{
		[SerializeField] private string m_key = string.Empty;
		public string Key
		{
			get{ return m_key; }
			set
			{
				// Changing the key drops the registration under the old key first, so the manager
				// never holds a stale key.
				if( m_key != value )
				{
					UnregisterUIElement();
					if( !string.IsNullOrEmpty(value) )
					{
						Registered = false;
					}
				}
				// The new key is not registered here; RegisterUIElement must be called again.
				m_key = value;
			}
		}

		[SerializeField] private bool m_registerOnAwake = true;
		private bool RegisterOnAwake
		{
			get{ return m_registerOnAwake; }
			set{ m_registerOnAwake = value; }
		}

		private void Awake()
		{
			// UIElement must be cached before registering, otherwise a null element would be
			// stored under the key.
			UIElement = GetComponent<GaltaRio.ToolBox.UI.UIElement>();
			if( RegisterOnAwake )
			{
				RegisterUIElement();
			}
		}


		/// <summary>
		/// Flag to enable this element to be found somewhere using the associated key.
		/// </summary>
		/// <value>True if Key is not empty and has been registered at some point (prior or during gameplay)</value>
		private bool Registered{ get; set; }

		private GaltaRio.ToolBox.UI.UIElement UIElement{ get; set; }


		public void RegisterUIElement()
		{
			// Guards against double registration and against empty keys, which are never stored.
			if( !Registered && !string.IsNullOrEmpty(Key) )
			{
				Registered = true;
				UIManager.RegisterUIElement(Key, UIElement);
			}
		}

		public void UnregisterUIElement()
		{
			if( Registered && !string.IsNullOrEmpty(Key) )
			{
				UIManager.UnregisterUIElement(Key);
				Registered = false;
			}
		}
	}

//================================================================================================================================

}
