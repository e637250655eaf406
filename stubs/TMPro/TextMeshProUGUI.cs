// Stands in for TMPro's text components (TMP_Text, TextMeshProUGUI) and TMP_FontAsset: they keep their text.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Asset : ScriptableObject { }
	public class TMP_FontAsset : TMP_Asset { }

	public abstract class TMP_Text : MaskableGraphic
	{
		[SerializeField] private string m_text = string.Empty;
		public virtual string text { get { return m_text; } set { m_text = value ?? string.Empty; } }
	}

	public class TextMeshProUGUI : TMP_Text { }
}
