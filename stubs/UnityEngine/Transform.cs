// Stands in for UnityEngine.Transform and RectTransform: the parent/child tree (enumerable over children), with
// plain positions (world = parent world + local, rotation and scale kept but not composed into positions).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> m_children = new List<Transform>();
		internal Transform m_parent;
		[SerializeField] private Vector3 m_localPosition;
		[SerializeField] private Vector3 m_localScale = Vector3.one;
		[SerializeField] private Quaternion m_localRotation = Quaternion.identity;

		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }
		public IEnumerator GetEnumerator() { return m_children.ToList().GetEnumerator(); }

		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_parent) return;
			var world = position;
			var before = EngineLoop.SnapshotActive(gameObject);
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = p;
			if (p != null) p.m_children.Add(this);
			EngineLoop.Reparented(gameObject);
			if (worldPositionStays) position = world;
			EngineLoop.ApplyActiveChange(before);
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (var part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				t = t.m_children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string n) { return Find(n); }

		public void SetSiblingIndex(int index)
		{
			if (m_parent == null) return;
			m_parent.m_children.Remove(this);
			m_parent.m_children.Insert(Mathf.Clamp(index, 0, m_parent.m_children.Count), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.position + m_localPosition; }
			set { m_localPosition = m_parent == null ? value : value - m_parent.position; }
		}
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 lossyScale { get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		public void Rotate(Vector3 eulers) { m_localRotation = m_localRotation * Quaternion.Euler(eulers); }
	}

	public class RectTransform : Transform
	{
		[SerializeField] private Vector2 m_sizeDelta = new Vector2(100f, 100f);
		[SerializeField] private Vector2 m_pivot = new Vector2(0.5f, 0.5f);

		public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }
		public Vector2 pivot { get { return m_pivot; } set { m_pivot = value; } }
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
			set { var d = value - offsetMin; sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - pivot); }
		}
		/// <summary>
		/// Unity works rect out from the anchors and the parent's rect, so it equals this
		/// sizeDelta-and-pivot box only when both anchors meet at one point. This stub has no
		/// anchors and always gives that box.
		/// </summary>
		public Rect rect { get { return new Rect(-m_sizeDelta.x * m_pivot.x, -m_sizeDelta.y * m_pivot.y, m_sizeDelta.x, m_sizeDelta.y); } }
	}
}
