/*
 * Shares one TouchKit swipe recognizer among all callers. The first add creates it with that
 * call's direction and registers it with TouchKit, and later calls only subscribe. Remove
 * unsubscribes a callback but leaves the recognizer registered.
 */
using System;
using GaltaRio.ToolBox;
using GaltaRio.ToolBox.Framework;
using UnityEngine;

public class TouchHandler
{
    static TKSwipeRecognizer s_swipeRecognizer = null;

    public static void AddSwipeCallback(System.Action<TKSwipeRecognizer> a_swipeCallback, TKSwipeDirection a_eDirection = TKSwipeDirection.Horizontal)
    {
        // The direction of any later call is ignored once the recognizer exists.
        if (s_swipeRecognizer == null)
        {
            //!< Add swipes
            s_swipeRecognizer = new TKSwipeRecognizer(a_eDirection, 0.5f, 0.5f);
            TouchKit.addGestureRecognizer(s_swipeRecognizer);
        }

        s_swipeRecognizer.gestureRecognizedEvent += a_swipeCallback;
    }

    public static void RemoveSwipeCallback(System.Action<TKSwipeRecognizer> a_swipeCallback)
    {
        // Removing before any add does nothing.
        if (s_swipeRecognizer == null)
        {
            return;
        }

        s_swipeRecognizer.gestureRecognizedEvent -= a_swipeCallback;
    }
}
