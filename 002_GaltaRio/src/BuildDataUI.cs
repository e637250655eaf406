/*
 * Shows a small box with the bundle identifier, app version, a frames-per-second reading and the
 * build type, placed near the bottom-right of the screen. OnGUI lays the box out twice: first
 * invisibly to measure it, then again behind spacers sized from that measurement.
 */
using UnityEngine;
using System.Collections;

public class BuildDataUI : MonoBehaviour
{
  #region Variables
  /// <summary>
  /// Box size from the last repaint; until the first repaint, the 300 by 100 default is used for
  /// placement.
  /// </summary>
  Rect renderingRect = new Rect(0f, 0f, 300f, 100f);

  [SerializeField]
  Vector2 m_UIOffset = Vector2.zero;
  #endregion

  #region Variables Private
  string m_strFPS = string.Empty;
  #endregion

  #region Mono
  IEnumerator Start()
  {
    while (enabled)
    {
      // Uses only the last frame's time, so 0.02 s gives "50.0"; the text is refreshed once a
      // second.
      this.m_strFPS = (1f / Time.deltaTime).ToString("00.0");
      yield return new WaitForSeconds(1);
    }
  }

  void OnGUI()
  {
    var previousColor = GUI.color;
    // Fully transparent, so the measuring pass draws nothing but still produces a layout rect.
    GUI.color = new Color(0, 0, 0, 0);
    this.RenderUI();
    GUI.color = previousColor;

    if (Event.current.type == EventType.Repaint)
    {
      // GetLastRect is only valid during Repaint, so other events reuse the stored size.
      renderingRect = GUILayoutUtility.GetLastRect();
    }

    GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
    GUILayout.Space(Screen.height - this.renderingRect.height - m_UIOffset.x);
    GUILayout.BeginHorizontal();
    GUILayout.Space(Screen.width - this.renderingRect.width - m_UIOffset.y);
    this.RenderUI();
    GUILayout.EndHorizontal();
    GUILayout.EndArea();
  }

  void RenderUI()
  {
    GUILayout.BeginVertical(GUI.skin.box);
    GUILayout.Label("Bundle ID: " + Application.bundleIdentifier, GUI.skin.label, GUILayout.ExpandWidth(false));
    GUILayout.Label("Ver: " + Application.version + " FPS: " + this.m_strFPS + ", " + (Debug.isDebugBuild ? "Debug" : "Release"), GUI.skin.label, GUILayout.ExpandWidth(false));
    GUILayout.EndVertical();
  }
  #endregion
}
