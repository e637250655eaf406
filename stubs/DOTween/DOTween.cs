// Stands in for DG.Tweening (DOTween): linear tweens of a float getter/setter and of Transform position/local
// position/scale, with SetDelay, OnStart, OnComplete and Kill (also of a Transform's tweens, DOKill). They advance with the
// engine's game time: EngineLoop.Step calls DOTween.Tick each frame.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public abstract class ABSSequentiable { }

	public abstract class Tween : ABSSequentiable
	{
		internal float m_delay, m_duration, m_elapsed;
		internal bool m_started, m_killed, m_complete;
		internal TweenCallback m_onStart, m_onComplete;
		public bool IsActive() { return !m_killed && !m_complete; }
		public void Kill(bool complete = false)
		{
			if (m_killed) return;
			if (complete && !m_complete) { Apply(1f); m_complete = true; m_onComplete?.Invoke(); }
			m_killed = true;
		}
		internal abstract void Begin();
		internal abstract void Apply(float t);
		internal void Tick(float dt)
		{
			if (m_killed || m_complete) return;
			m_elapsed += dt;
			if (m_elapsed < m_delay) return;
			if (!m_started) { m_started = true; Begin(); m_onStart?.Invoke(); }
			// Apply gets the raw time fraction, with no easing step; DOTween would pass it through
			// the tween's ease, OutQuad by default, and SetEase does not exist here.
			float t = m_duration <= 0 ? 1f : Mathf.Clamp01((m_elapsed - m_delay) / m_duration);
			Apply(t);
			if (t >= 1f) { m_complete = true; m_onComplete?.Invoke(); }
		}
	}

	public abstract class Tweener : Tween { }

	internal sealed class FloatTweener : Tweener
	{
		private readonly DOGetter<float> m_getter; private readonly DOSetter<float> m_setter; private readonly float m_end; private float m_start;
		public FloatTweener(DOGetter<float> getter, DOSetter<float> setter, float end, float duration) { m_getter = getter; m_setter = setter; m_end = end; m_duration = duration; }
		internal override void Begin() { m_start = m_getter(); }
		internal override void Apply(float t) { m_setter(m_start + (m_end - m_start) * t); }
	}

	internal sealed class VectorTweener : Tweener
	{
		private readonly Func<Vector3> m_getter; private readonly Action<Vector3> m_setter; private readonly Vector3 m_end; private Vector3 m_start; internal readonly UnityEngine.Object m_target;
		public VectorTweener(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration) { m_target = target; m_getter = getter; m_setter = setter; m_end = end; m_duration = duration; }
		internal override void Begin() { m_start = m_getter(); }
		internal override void Apply(float t)
		{
			if (m_target == null) { m_killed = true; return; }
			m_setter(Vector3.LerpUnclamped(m_start, m_end, t));
		}
	}

	public static class DOTween
	{
		private static readonly List<Tween> s_tweens = new List<Tween>();
		internal static T Add<T>(T t) where T : Tween { s_tweens.Add(t); return t; }
		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) { return Add(new FloatTweener(getter, setter, endValue, duration)); }
		internal static int Kill(UnityEngine.Object target, bool complete)
		{
			var n = 0;
			foreach (var t in s_tweens.ToArray()) if (t is VectorTweener v && v.m_target == target && v.IsActive()) { v.Kill(complete); n++; }
			return n;
		}
		public static int KillAll(bool complete = false) { var n = s_tweens.Count; foreach (var t in s_tweens.ToArray()) t.Kill(complete); s_tweens.Clear(); return n; }
		/// <summary>Advances every tween by the frame's time (called by the engine's frame loop).</summary>
		public static void Tick(float deltaTime)
		{
			foreach (var t in s_tweens.ToArray()) t.Tick(deltaTime);
			s_tweens.RemoveAll(t => !t.IsActive());
		}
	}

	public static class ShortcutExtensions
	{
		public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
		/// <summary>
		/// snapping is ignored here and in DOLocalMove, while DOTween rounds the tweened values to
		/// whole numbers when it is true.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.Add(new VectorTweener(target, () => target.position, v => target.position = v, endValue, duration));
		}
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.Add(new VectorTweener(target, () => target.localPosition, v => target.localPosition = v, endValue, duration));
		}
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Add(new VectorTweener(target, () => target.localScale, v => target.localScale = v, endValue, duration));
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_onComplete = action; return t; }
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.m_onStart = action; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.m_delay = delay; return t; }
	}
}
