// Unity namespaces
using UnityEngine;
using UnityEngine.UI;

using GaltaRio.ToolBox;

public class SidePopOutTextBgSizer : MonoBehaviour
{
	// properties
	const float POP_IN_OUT_SPEED_MAX = 0.8f; 

	/// <summary>
	/// This is the left offset captured in Start, and the pop-out target is measured from it.
	/// </summary>
	float m_fBaseLeftValue;
	float m_fNextLeftValue;

	RectTransform m_RectTransform;

	// public properties and member variables
	public Text m_Text;

	#region MonoBehaviour Callbacks
	void Start() 
	{
		m_RectTransform = GetComponent<RectTransform>();
		m_fBaseLeftValue = m_RectTransform.offsetMin.x;
		ReCalculateBGSize ();
	}
	#endregion
	#region Public Methods
	public void SetText(string a_strText)
	{
		m_Text.text = a_strText;
		ReCalculateBGSize ();
	}
	#endregion

	#region local methods

	public void ReCalculateBGSize()
	{
		// The target is the base left offset minus the text's pixel width, so the background grows
		// leftward. For example, a base of -10 with a width of 120 gives -130.
		m_fNextLeftValue = m_fBaseLeftValue - m_Text.font.GetPixelWidth (m_Text.text, m_Text.fontSize);
	}

	void FixedUpdate()
	{
		// Each physics step moves the left edge at most 0.8 units toward the target, so a width
		// change animates rather than jumps.
		m_RectTransform.offsetMin = new Vector2 (Mathf.MoveTowards (m_RectTransform.offsetMin.x, m_fNextLeftValue, POP_IN_OUT_SPEED_MAX), m_RectTransform.offsetMin.y);
	}

	void Update()
	{
		// Recalculating every frame keeps the target current even when m_Text is changed directly
		// instead of through SetText.
		ReCalculateBGSize ();
	}
	#endregion local methods
}
