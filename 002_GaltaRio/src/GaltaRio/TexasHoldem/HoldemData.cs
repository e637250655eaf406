/*
 * Serializable city records that Unity fills from its serialized fields, each exposed to the UI
 * through IHoldemCityInfo, with HoldemData holding the array of them.
 */
using UnityEngine;

namespace GaltaRio.TexasHoldem
{
	[System.Serializable]
    public class HoldemCityInfo : UI.IHoldemCityInfo
    {
		[SerializeField]
		private string name;

		[SerializeField]
		private int id;

		[SerializeField]
		private string uiColor = string.Empty;

		[SerializeField]
		private string uiBackground;

		[SerializeField]
		private int unlockLevel;

		/// <summary>
		/// The only field without SerializeField, so the lock flag is runtime state set through
		/// IsLocked and is not restored from serialized data.
		/// </summary>
		private bool m_bIsLocked;

		public string Name { get { return name; } set { name = value; } }
		/// <summary>
		/// Parses the stored text as given, then retries with a "#" prefix, so both "FF8800" and
		/// "#FF8800" are read. The setter stores RGBA hex without "#".
		/// </summary>
		public Color Color { get { Color temp; if (!ColorUtility.TryParseHtmlString(uiColor, out temp)) ColorUtility.TryParseHtmlString("#" + uiColor, out temp); return temp; } set { uiColor = ColorUtility.ToHtmlStringRGBA(value); } }
		public int ID { get { return id; } set { id = value; } }
		public string ImageURL { get { return uiBackground; } set { uiBackground = value; } }
		public int UnlockLevel { get { return unlockLevel; } set { unlockLevel = value; } }
		public bool IsLocked { get { return m_bIsLocked; } set { m_bIsLocked = value; } }
    }

    [System.Serializable]
    public class HoldemData
    {
		[SerializeField]
		private HoldemCityInfo[] cities;

		public HoldemCityInfo[] Cities { get { return cities; } }
    }
}
