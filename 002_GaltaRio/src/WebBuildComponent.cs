using UnityEngine;

public class WebBuildComponent : UnityEngine.MonoBehaviour {
	[SerializeField]
	[Tooltip("")]
	bool m_bShowInWebBuild;
	
	/// <summary>
	/// Disables this object in Start when the flag is set, except in a web build, and keeps it
	/// active when the flag is clear.
	/// </summary>
	void Start () {
		this.gameObject.SetActive(!m_bShowInWebBuild || Application.platform == RuntimePlatform.WebGLPlayer);
	}
}
