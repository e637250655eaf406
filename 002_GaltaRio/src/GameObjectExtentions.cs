/*
 * Extension methods that find a UI Text, Animator or GraphicRaycaster on a GameObject and read or
 * change it. If the component is missing, each method logs an error and changes nothing, and
 * GetText returns an empty string.
 */
using UnityEngine;
using UnityEngine.UI;

public static class GameObjectExtentions {
	public static string GetText (this GameObject a_GameObject) {
		Text l_Text = a_GameObject.GetComponent<Text>();
		if (l_Text != null) return l_Text.text;

		Debug.LogError("No Text component attached to game object");
		return string.Empty;
    }

	public static void SetText (this GameObject a_GameObject, string a_strText) {
		Text l_Text = a_GameObject.GetComponent<Text>();
		if (l_Text != null) l_Text.text = a_strText;
		else Debug.LogError("No Text component attached to game object");
    }

	public static void EmptyText (this GameObject a_GameObject) {
		a_GameObject.SetText(string.Empty);
    }

	public static void PlayAnimation (this GameObject a_GameObject, string a_strAnimation, bool a_bRebind = false, float a_fSpeed = 1f) {
		Animator l_Animator = a_GameObject.GetComponent<Animator>();
		if (l_Animator != null) {
			// forces the animator to initializes from its start pose
			if (a_bRebind) l_Animator.Rebind();

			l_Animator.speed = a_fSpeed;
			l_Animator.Play(a_strAnimation);
			// Enabling the Animator here means that a disabled one starts running. A speed of 1
			// plays at normal rate, and 0 holds the pose.
			l_Animator.enabled = true;
		}
		else Debug.LogError("No Animator component attached to game object");
    }

	public static void EnableGraphicRaycaster (this GameObject a_GameObject, bool a_bFlag) {
		GraphicRaycaster l_GraphicRaycaster = a_GameObject.GetComponent<GraphicRaycaster>();
		// Disabling the raycaster stops this canvas's graphics from receiving pointer clicks.
		if (l_GraphicRaycaster != null) l_GraphicRaycaster.enabled = a_bFlag;
		else Debug.LogError("No GraphicRaycaster component attached to game object");
    }
}
