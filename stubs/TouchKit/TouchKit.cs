// Stands in for TouchKit (gesture recognizers). No touch input exists here: recognizers are kept, and a swipe can
// be reported to them with TouchKit.SimulateSwipe (the host has no command for it yet).
using System;
using System.Collections.Generic;
using UnityEngine;

public enum TKSwipeDirection { Left = 1, Right = 2, Up = 4, Down = 8, Horizontal = Left | Right, Vertical = Up | Down, All = Horizontal | Vertical }

public abstract class TKAbstractGestureRecognizer
{
	internal abstract void Recognize(TKSwipeDirection direction);
}

public class TKSwipeRecognizer : TKAbstractGestureRecognizer
{
	private readonly TKSwipeDirection m_direction;
	public event Action<TKSwipeRecognizer> gestureRecognizedEvent;
	public TKSwipeDirection completedSwipeDirection { get; private set; }
	public float swipeVelocity { get; private set; }
	public TKSwipeRecognizer(TKSwipeDirection direction, float minimumDistanceCm, float timeToSwipe) { m_direction = direction; }
	internal override void Recognize(TKSwipeDirection direction)
	{
		if ((m_direction & direction) == 0) return;
		completedSwipeDirection = direction;
		gestureRecognizedEvent?.Invoke(this);
	}
}

public class TouchKit : MonoBehaviour
{
	private static readonly List<TKAbstractGestureRecognizer> s_recognizers = new List<TKAbstractGestureRecognizer>();
	public static void addGestureRecognizer(TKAbstractGestureRecognizer recognizer) { s_recognizers.Add(recognizer); }
	public static void removeGestureRecognizer(TKAbstractGestureRecognizer recognizer) { s_recognizers.Remove(recognizer); }
	public static void removeAllGestureRecognizers() { s_recognizers.Clear(); }
	public static void SimulateSwipe(TKSwipeDirection direction) { foreach (var r in s_recognizers.ToArray()) r.Recognize(direction); }
}
