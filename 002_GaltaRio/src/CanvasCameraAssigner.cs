/*
 * Points the attached canvas at the main camera during Awake.
 */
using UnityEngine;

[RequireComponent(typeof(Canvas))]
public class CanvasCameraAssigner : MonoBehaviour
{
	private void Awake()
	{
		Canvas canvas = GetComponent<Canvas>();
		canvas.worldCamera = Camera.main;
	}
}
