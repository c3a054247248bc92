// Stand-in for the Unity engine's Transform (not the engine): parent and named children, poses
// kept as plain values, Find by slash path.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> Children = new List<Transform>();
		Transform m_parent;
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Transform parent { get { return m_parent; } set { SetParent(value); } }
		public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount { get { return Children.Count; } }
		public Transform GetChild(int i) { return Children[i]; }
		public int GetSiblingIndex() { return m_parent == null ? 0 : m_parent.Children.IndexOf(this); }
		public void SetSiblingIndex(int i) { if (m_parent == null) return; m_parent.Children.Remove(this); m_parent.Children.Insert(System.Math.Min(i, m_parent.Children.Count), this); }
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public void DetachChildren() { foreach (Transform t in Children.ToArray()) t.SetParent(null); }
		public IEnumerator GetEnumerator() { return Children.ToList().GetEnumerator(); }
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.m_parent) if (t == p) return true; return false; }

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.position + Vector3.Scale(m_parent.lossyScale, localPosition); }
			// position uses the parent's position and scale but not its rotation, unlike Unity.
			set { localPosition = m_parent == null ? value : Vector3.Scale(value - m_parent.position, Vector3.Inverse(m_parent.lossyScale)); }
		}
		public Vector3 lossyScale { get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }
		/// <summary>
		/// rotation ignores the parent here and equals localRotation; Unity combines the parents'
		/// rotations.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Vector3 eulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		/// <summary>
		/// forward, up and right are fixed world axes in this stub, whatever the rotation; Unity
		/// turns them by it.
		/// </summary>
		public Vector3 forward { get { return Vector3.forward; } }
		public Vector3 up { get { return Vector3.up; } }
		public Vector3 right { get { return Vector3.right; } }
		public void Translate(Vector3 v) { localPosition += v; }
		public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
		public void Rotate(Vector3 v) { eulerAngles += v; }
		public void Rotate(float x, float y, float z) { eulerAngles += new Vector3(x, y, z); }
		/// <summary>
		/// LookAt does nothing in this stub; Unity turns the transform toward the target.
		/// </summary>
		public void LookAt(Transform t) { }
		public void LookAt(Vector3 v) { }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (m_parent != null) m_parent.Children.Remove(this);
			else Loop.Roots.Remove(gameObject);
			m_parent = p;
			if (p != null) p.Children.Add(this);
			else if (!gameObject.m_bPrefab) Loop.Roots.Add(gameObject);
			if (p != null && !p.gameObject.m_bPrefab) gameObject.m_bPrefab = false;
		}

		internal Transform FindExisting(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				if (part == "..") { t = t.m_parent; if (t == null) return null; continue; }
				t = t.Children.FirstOrDefault(c => c.gameObject.name == part && !c.gameObject.m_bDestroyed);
				if (t == null) return null;
			}
			return t;
		}

		/// <summary>Finds a child by slash path; a scene would hold it, so a missing one is made blank.</summary>
		public Transform Find(string path)
		{
			Transform found = FindExisting(path);
			if (found != null) return found;
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform c = t.FindExisting(part);
				if (c == null)
				{
					GameObject go = new GameObject(part, false);
					go.m_bPrefab = gameObject.m_bPrefab;
					go.transform.SetParent(t);
					c = go.transform;
				}
				t = c;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		internal void CopyPose(Transform t) { localPosition = t.localPosition; localScale = t.localScale; localRotation = t.localRotation; }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
		public Vector2 anchoredPosition { get; set; }
		public Vector2 anchorMin { get; set; }
		public Vector2 anchorMax { get; set; }
		public Vector2 pivot { get; set; }
		public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
	}
}
