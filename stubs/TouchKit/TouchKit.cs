// Stands in for TouchKit (gesture recognizers). No touch input exists here, so no gesture is ever recognized.
using System;
using UnityEngine;

public enum TKSwipeDirection { Left = 1, Right = 2, Horizontal = Left | Right }

public abstract class TKAbstractGestureRecognizer { }

public class TKSwipeRecognizer : TKAbstractGestureRecognizer
{
	public event Action<TKSwipeRecognizer> gestureRecognizedEvent;
	public TKSwipeRecognizer(TKSwipeDirection direction, float minimumDistanceCm, float timeToSwipe) { }
}

public class TouchKit : MonoBehaviour
{
	public static void addGestureRecognizer(TKAbstractGestureRecognizer recognizer) { }
}
