// Stands in for UnityEngine.UI: the widgets keep their state and fire their events as the engine's do
// (Button.onClick, Toggle.isOn/onValueChanged with ToggleGroup, Slider.value/onValueChanged clamped to its range,
// InputField.text/onValueChanged/onEndEdit); Text, Image and RawImage keep what is shown. Nothing is drawn.
// The host's `click` and `type` commands act through Button.Press(), Toggle.isOn and InputField.Submit(text).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }
	public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
	public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }

	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] private Color m_Color = Color.white;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
		public virtual Material material { get; set; }
		public void SetAllDirty() { }
		public void SetNativeSize() { }
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { var c = color; c.a = alpha; color = c; }
	}
	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable { get; set; } = true;
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] private string m_Text = string.Empty;
		public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
		public Font font { get; set; } = new Font { name = "Arial" };
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
		public bool supportRichText { get; set; } = true;
		public bool resizeTextForBestFit { get; set; }
		public HorizontalWrapMode horizontalOverflow { get; set; }
		public VerticalWrapMode verticalOverflow { get; set; }
		public float lineSpacing { get; set; } = 1f;
		public float preferredWidth => m_Text.Length * fontSize * 0.5f;
		public float preferredHeight => fontSize * 1.2f * (1 + m_Text.Count(c => c == '\n'));
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
		public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }
		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private float m_FillAmount = 1f;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Sprite overrideSprite { get { return m_OverrideSprite ?? m_Sprite; } set { m_OverrideSprite = value; } }
		private Sprite m_OverrideSprite;
		public Type type { get; set; }
		public FillMethod fillMethod { get; set; }
		public bool fillClockwise { get; set; } = true;
		public int fillOrigin { get; set; }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public bool preserveAspect { get; set; }
	}

	public class RawImage : MaskableGraphic
	{
		[SerializeField] private Texture m_Texture;
		public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
		public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
	}

	public class Selectable : UIBehaviour
	{
		[SerializeField] private bool m_Interactable = true;
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public Graphic targetGraphic { get; set; }
		public bool IsInteractable() { return m_Interactable && isActiveAndEnabled; }
		public virtual void Select() { }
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
		[SerializeField] private ToggleGroup m_Group;
		public Graphic graphic;
		public ToggleGroup group
		{
			get { return m_Group; }
			set { m_Group?.Unregister(this); m_Group = value; if (isActiveAndEnabled) m_Group?.Register(this); }
		}
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				if (!value && m_Group != null && isActiveAndEnabled && !m_Group.allowSwitchOff && m_Group.ActiveToggles().Count() == 1) return;
				m_IsOn = value;
				if (value && m_Group != null && isActiveAndEnabled) m_Group.NotifyToggleOn(this);
				onValueChanged.Invoke(value);
			}
		}
		/// <summary>A tap: flips isOn when interactable.</summary>
		public bool Press() { if (!IsInteractable()) return false; isOn = !isOn; return true; }
		protected virtual void OnEnable() { m_Group?.Register(this); }
		protected virtual void OnDisable() { m_Group?.Unregister(this); }
	}

	public class ToggleGroup : UIBehaviour
	{
		private readonly List<Toggle> m_Toggles = new List<Toggle>();
		public bool allowSwitchOff { get; set; }
		internal void Register(Toggle t) { if (!m_Toggles.Contains(t)) m_Toggles.Add(t); }
		internal void Unregister(Toggle t) { m_Toggles.Remove(t); }
		internal void NotifyToggleOn(Toggle t) { foreach (var o in m_Toggles.Where(o => o != t && o.isOn).ToList()) { bool s = allowSwitchOff; allowSwitchOff = true; o.isOn = false; allowSwitchOff = s; } }
		public IEnumerable<Toggle> ActiveToggles() { return m_Toggles.Where(t => t.isOn); }
		public bool AnyTogglesOn() { return m_Toggles.Any(t => t.isOn); }
		public void SetAllTogglesOff() { bool s = allowSwitchOff; allowSwitchOff = true; foreach (var t in m_Toggles.ToList()) t.isOn = false; allowSwitchOff = s; }
	}

	public class Slider : Selectable
	{
		public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		[SerializeField] private float m_MinValue, m_MaxValue = 1f, m_Value;
		[SerializeField] private bool m_WholeNumbers;
		[SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();
		public RectTransform fillRect { get; set; }
		public RectTransform handleRect { get; set; }
		public Direction direction { get; set; }
		public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value, true); } }
		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value, true); } }
		public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value, true); } }
		public float value { get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; } set { Set(value, true); } }
		public float normalizedValue { get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0 : Mathf.InverseLerp(m_MinValue, m_MaxValue, value); } set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); } }
		public void SetValueWithoutNotify(float input) { Set(input, false); }
		private void Set(float input, bool notify)
		{
			float v = Mathf.Clamp(input, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
			if (m_WholeNumbers) v = Mathf.Round(v);
			if (m_Value == v) return;
			m_Value = v;
			if (notify) m_OnValueChanged.Invoke(v);
		}
	}

	public class Scrollbar : Selectable
	{
		[Serializable] public class ScrollEvent : UnityEvent<float> { }
		public ScrollEvent onValueChanged = new ScrollEvent();
		private float m_Value;
		public float value { get { return m_Value; } set { var v = Mathf.Clamp01(value); if (v != m_Value) { m_Value = v; onValueChanged.Invoke(v); } } }
		public float size { get; set; } = 0.2f;
	}

	public class InputField : Selectable
	{
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
		public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[SerializeField] private string m_Text = string.Empty;
		[SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
		[SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
		public Text textComponent { get; set; }
		public Graphic placeholder { get; set; }
		public int characterLimit { get; set; }
		public ContentType contentType { get; set; }
		public LineType lineType { get; set; }
		public bool isFocused { get; private set; }
		public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public OnChangeEvent onValueChange { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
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
			isFocused = true;
			text = typed;
			isFocused = false;
			m_OnEndEdit.Invoke(m_Text);
			return true;
		}
		public void ActivateInputField() { isFocused = true; }
		public void DeactivateInputField() { isFocused = false; }
	}

	public class Dropdown : Selectable
	{
		[Serializable] public class OptionData { public string text; public Sprite image; public OptionData() { } public OptionData(string text) { this.text = text; } }
		[Serializable] public class DropdownEvent : UnityEvent<int> { }
		public List<OptionData> options = new List<OptionData>();
		public DropdownEvent onValueChanged = new DropdownEvent();
		private int m_Value;
		public int value { get { return m_Value; } set { if (value != m_Value) { m_Value = value; onValueChanged.Invoke(value); } } }
		public void AddOptions(List<string> opts) { options.AddRange(opts.Select(o => new OptionData(o))); }
		public void ClearOptions() { options.Clear(); }
	}

	public class ScrollRect : UIBehaviour
	{
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
		public RectTransform content { get; set; }
		public RectTransform viewport { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
		private Vector2 m_Normalized;
		public Vector2 normalizedPosition { get { return m_Normalized; } set { if (value != m_Normalized) { m_Normalized = value; onValueChanged.Invoke(value); } } }
		public float horizontalNormalizedPosition { get { return m_Normalized.x; } set { normalizedPosition = new Vector2(value, m_Normalized.y); } }
		public float verticalNormalizedPosition { get { return m_Normalized.y; } set { normalizedPosition = new Vector2(m_Normalized.x, value); } }
		public Vector2 velocity { get; set; }
		public void StopMovement() { velocity = Vector2.zero; }
		protected virtual void Awake() { if (content == null) content = transform.childCount > 0 ? transform.GetChild(0) as RectTransform : null; }
	}

	public abstract class LayoutGroup : UIBehaviour
	{
		public RectOffset padding { get; set; } = new RectOffset();
		public TextAnchor childAlignment { get; set; }
	}
	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing { get; set; }
		public bool childForceExpandWidth { get; set; } = true;
		public bool childForceExpandHeight { get; set; } = true;
	}
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class GridLayoutGroup : LayoutGroup { public Vector2 cellSize { get; set; } = new Vector2(100, 100); public Vector2 spacing { get; set; } }
	public class LayoutElement : UIBehaviour { public float preferredWidth { get; set; } = -1; public float preferredHeight { get; set; } = -1; public bool ignoreLayout { get; set; } }
	public class ContentSizeFitter : UIBehaviour { }
	public class RectOffset { public int left, right, top, bottom; public RectOffset() { } public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; } }
	public class Mask : UIBehaviour { public bool showMaskGraphic { get; set; } = true; }
	public class RectMask2D : UIBehaviour { }
	public class GraphicRaycaster : BaseRaycaster { }
	public class CanvasScaler : UIBehaviour { public Vector2 referenceResolution { get; set; } = new Vector2(800, 600); public float matchWidthOrHeight { get; set; } }
	public class Shadow : UIBehaviour { public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f); public Vector2 effectDistance { get; set; } = new Vector2(1, -1); }
	public class Outline : Shadow { }
	public class LayoutRebuilder { public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { } public static void MarkLayoutForRebuild(RectTransform rect) { } }
}
