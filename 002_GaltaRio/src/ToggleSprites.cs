// Unity namespaces
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleSprites : MonoBehaviour
{
    // serialized properties
    public Sprite Inactive;
    public Sprite Active;

    // properties
    Toggle _Toggle;
    Image _Background;

    #region MonoBehaviour Callbacks
    void Awake()
    {
        _Toggle = GetComponent<Toggle>();
        // GetComponentInChildren also checks this object itself first, so the hidden Image may be
        // one on this object.
        _Background = transform.GetComponentInChildren<Image>();
        if (_Background != null) _Background.enabled = false;
    }
    #endregion MonoBehaviour Callbacks

    #region Public methods
    public void Toggle()
    {
        if (_Background == null) return;

        // The background is shown while the toggle is off and hidden while it is on. A missing
        // Toggle counts as off.
        if (_Toggle != null && _Toggle.isOn == true)
        {
            _Background.enabled = false;
        }
        else
        {
            _Background.enabled = true;

        }
    }
    #endregion Public methods
}
