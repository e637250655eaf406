// Stands in for UnityEngine.UI: the widgets keep their state and fire their events as the engine's do
// (Button.onClick, Toggle.isOn/onValueChanged, Slider.value/onValueChanged clamped to its range,
// InputField.text/onValueChanged/onEndEdit); Text, Image and RawImage keep what is shown. Nothing is drawn.
// The host's `click` and `type` commands act through Button.Press(), Toggle.isOn and InputField.Submit(text).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public enum CanvasUpdate { }

	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] private Color m_Color = Color.white;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}
	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		[SerializeField] private string m_Text = string.Empty;
		public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
		public Font font { get; set; } = new Font { name = "Arial" };
		public int fontSize { get; set; } = 14;
		public TextAnchor alignment { get; set; }
	}

	public class Image : MaskableGraphic
	{
		/// <summary>
		/// Only Filled is named here. A new Image has type 0, which Unity names Simple and this
		/// enum leaves unnamed.
		/// </summary>
		public enum Type { Filled = 3 }
		public enum FillMethod { Radial360 = 4 }
		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private float m_FillAmount = 1f;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Sprite overrideSprite { get { return m_OverrideSprite ?? m_Sprite; } set { m_OverrideSprite = value; } }
		private Sprite m_OverrideSprite;
		public Type type { get; set; }
		public FillMethod fillMethod { get; set; }
		public bool fillClockwise { get; set; } = true;
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	public class RawImage : MaskableGraphic
	{
		[SerializeField] private Texture m_Texture;
		public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
	}

	public class Selectable : UIBehaviour
	{
		[SerializeField] private bool m_Interactable = true;
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public bool IsInteractable() { return m_Interactable && isActiveAndEnabled; }
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
		/// <summary>A tap: fires onClick when the button is active and interactable.</summary>
		public bool Press()
		{
			if (!IsInteractable()) return false;
			m_OnClick.Invoke();
			return true;
		}
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] private bool m_IsOn;
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}
		/// <summary>A tap: flips isOn when interactable.</summary>
		public bool Press() { if (!IsInteractable()) return false; isOn = !isOn; return true; }
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		[SerializeField] private float m_MinValue, m_MaxValue = 1f, m_Value;
		[SerializeField] private bool m_WholeNumbers;
		[SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();
		public RectTransform fillRect { get; set; }
		public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
		public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value); } }
		public float value { get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; } set { Set(value); } }
		private void Set(float input)
		{
			float v = Mathf.Clamp(input, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
			if (m_WholeNumbers) v = Mathf.Round(v);
			if (m_Value == v) return;
			m_Value = v;
			m_OnValueChanged.Invoke(v);
		}
	}

	public class InputField : Selectable
	{
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[SerializeField] private string m_Text = string.Empty;
		[SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
		[SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
		public Text textComponent { get; set; }
		public int characterLimit { get; set; }
		public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
		public string text
		{
			get { return m_Text; }
			set
			{
				var v = value ?? string.Empty;
				if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
				if (v == m_Text) return;
				m_Text = v;
				if (textComponent != null) textComponent.text = v;
				m_OnValueChanged.Invoke(v);
			}
		}
		/// <summary>Typing: the text is entered, then the edit ends.</summary>
		public bool Submit(string typed)
		{
			if (!IsInteractable()) return false;
			text = typed;
			m_OnEndEdit.Invoke(m_Text);
			return true;
		}
	}

	public class ScrollRect : UIBehaviour
	{
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
		public RectTransform content { get; set; }
		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
		private Vector2 m_Normalized;
		/// <summary>
		/// Here the position is only stored, and onValueChanged fires at once. Unity works
		/// normalizedPosition out from the content's bounds and fires the event from its late
		/// update.
		/// </summary>
		public Vector2 normalizedPosition { get { return m_Normalized; } set { if (value != m_Normalized) { m_Normalized = value; onValueChanged.Invoke(value); } } }
		/// <summary>
		/// Unity's ScrollRect has no such fallback: its content stays null until assigned. Here an
		/// unset content becomes the first child's RectTransform, or null when that child has a
		/// plain Transform.
		/// </summary>
		protected virtual void Awake() { if (content == null) content = transform.childCount > 0 ? transform.GetChild(0) as RectTransform : null; }
	}

	public abstract class LayoutGroup : UIBehaviour { }
	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class Mask : UIBehaviour { }
	public class GraphicRaycaster : BaseRaycaster { }
}
