// Stand-in for the Unity engine's player loop (not the engine): the host calls Loop.Frame() to run
// Start, Update, coroutines, Invoke and LateUpdate once, as a frame does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Loop
	{
		internal static readonly List<GameObject> Roots = new List<GameObject>();
		internal static readonly List<Coroutine> Routines = new List<Coroutine>();
		internal static readonly List<Pending> Invokes = new List<Pending>();
		static readonly List<MonoBehaviour> s_starts = new List<MonoBehaviour>();
		static readonly List<Object> s_destroy = new List<Object>();

		internal class Pending
		{
			internal MonoBehaviour m_mb; internal string m_strName; internal float m_fAt, m_fRepeat;
			internal Pending(MonoBehaviour mb, string n, float at, float rep) { m_mb = mb; m_strName = n; m_fAt = at; m_fRepeat = rep; }
		}

		internal static void QueueStart(MonoBehaviour mb) { if (!s_starts.Contains(mb)) s_starts.Add(mb); }

		/// <summary>The root objects of the loaded scene, as the host walks them.</summary>
		public static GameObject[] RootObjects { get { return Roots.Where(r => !r.m_bDestroyed).ToArray(); } }
		public static int FrameCount { get; private set; }

		public static void Frame()
		{
			FrameCount++;
			Time.Advance();
			RunStarts();
			foreach (MonoBehaviour mb in Behaviours()) if (mb.m_bStarted && mb.isActiveAndEnabled) mb.Send("Update");
			RunStarts();
			foreach (Pending p in Invokes.Where(p => p.m_fAt <= Time.time).ToArray())
			{
				if (p.m_fRepeat >= 0) p.m_fAt += Math.Max(p.m_fRepeat, Time.deltaTime); else Invokes.Remove(p);
				if (p.m_mb) p.m_mb.Send(p.m_strName);
			}
			foreach (Coroutine c in Routines.ToArray()) c.Step();
			Routines.RemoveAll(c => c.m_bDone);
			foreach (MonoBehaviour mb in Behaviours()) if (mb.m_bStarted && mb.isActiveAndEnabled) mb.Send("LateUpdate");
			Input.EndFrame();
			FlushDestroy();
		}

		static void RunStarts()
		{
			while (s_starts.Count > 0)
			{
				MonoBehaviour[] now = s_starts.ToArray();
				s_starts.Clear();
				foreach (MonoBehaviour mb in now)
					if (!mb.m_bStarted && mb && mb.isActiveAndEnabled) { mb.m_bStarted = true; mb.Send("Start"); }
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return Roots.ToArray().SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(false)).ToArray();
		}

		internal static void DestroyLater(Object o) { if (!s_destroy.Contains(o)) s_destroy.Add(o); }
		static void FlushDestroy()
		{
			Object[] l = s_destroy.ToArray();
			s_destroy.Clear();
			foreach (Object o in l) DestroyNow(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.m_bDestroyed) return;
			if (o is GameObject go)
			{
				foreach (Transform t in go.transform.Children.ToArray()) DestroyNow(t.gameObject);
				foreach (Component c in go.m_components.ToArray()) DestroyNow(c);
				go.m_bDestroyed = true;
				if (go.transform.parent != null) go.transform.parent.Children.Remove(go.transform);
				Roots.Remove(go);
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					foreach (Coroutine r in mb.m_routines) r.m_bDone = true;
					Invokes.RemoveAll(p => p.m_mb == mb);
					if (mb.m_bAwoken) { if (mb.isActiveAndEnabled) mb.Send("OnDisable"); mb.Send("OnDestroy"); }
				}
				c.gameObject.m_components.Remove(c);
				c.m_bDestroyed = true;
			}
			else o.m_bDestroyed = true;
		}

		/// <summary>Destroys every root object that was not kept with DontDestroyOnLoad, as a scene load does.</summary>
		internal static void ClearScene()
		{
			foreach (GameObject go in Roots.ToArray()) if (!go.m_bKeep) DestroyNow(go);
			s_starts.RemoveAll(mb => !mb);
		}
	}

	public class YieldInstruction { }
	public class CustomYieldInstruction : YieldInstruction, IEnumerator
	{
		public virtual bool keepWaiting { get { return false; } }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_fSeconds;
		public WaitForSeconds(float seconds) { m_fSeconds = seconds; }
	}
	public sealed class WaitForSecondsRealtime : YieldInstruction
	{
		internal float m_fSeconds;
		public WaitForSecondsRealtime(float seconds) { m_fSeconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Every AsyncOperation reads as done here, with progress 1, unless a subclass overrides
		/// Done; Unity reports the operation's real state.
		/// </summary>
		internal virtual bool Done { get { return true; } }
		public bool isDone { get { return Done; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}

	/// <summary>A running routine: a stack of nested enumerators stepped once a frame.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_root;
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		object m_wait;
		float m_fUntil;
		internal bool m_bDone;
		int m_nFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator e) { m_owner = owner; m_root = e; m_stack.Push(e); }

		bool Waiting()
		{
			switch (m_wait)
			{
				case null: return false;
				// WaitForSecondsRealtime is timed on the same game clock as WaitForSeconds, where
				// Unity uses real time. WaitForEndOfFrame and WaitForFixedUpdate fall to the
				// default case, so the routine resumes at the next frame's step, not at the end of
				// the current frame or after physics.
				case WaitForSeconds _: case WaitForSecondsRealtime _: return Time.time < m_fUntil;
				case Coroutine c: return !c.m_bDone;
				case AsyncOperation a: return !a.isDone;
				case WWW w: return !w.isDone;
				default: return false;
			}
		}

		internal void Step()
		{
			if (m_bDone || m_nFrame == Loop.FrameCount) return;
			m_nFrame = Loop.FrameCount;
			if (!m_owner || !m_owner.gameObject.activeInHierarchy) { m_bDone = true; return; }
			if (Waiting()) return;
			m_wait = null;
			while (m_stack.Count > 0)
			{
				IEnumerator top = m_stack.Peek();
				if (!top.MoveNext()) { m_stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { m_stack.Push(nested); continue; }
				if (y is CustomYieldInstruction cy) { if (cy.keepWaiting) { m_stack.Push(cy); } return; }
				m_wait = y;
				if (y is WaitForSeconds ws) m_fUntil = Time.time + ws.m_fSeconds;
				else if (y is WaitForSecondsRealtime wr) m_fUntil = Time.time + wr.m_fSeconds;
				return;
			}
			m_bDone = true;
		}
	}

	/// <summary>
	/// Time advances by a fixed 1/60 s each frame and ignores timeScale, so time, unscaledTime and
	/// realtimeSinceStartup all read one game clock; in Unity deltaTime follows the real frame
	/// length and is scaled by timeScale, and realtimeSinceStartup is wall-clock time.
	/// </summary>
	public static class Time
	{
		public static float deltaTime { get; private set; } = 1f / 60f;
		public static float time { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float unscaledDeltaTime { get { return deltaTime; } }
		public static float unscaledTime { get { return time; } }
		public static float realtimeSinceStartup { get { return time; } }
		public static float timeSinceLevelLoad { get { return time - s_fLevelStart; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get { return Loop.FrameCount; } }
		static float s_fLevelStart;
		internal static void Advance() { time += deltaTime; }
		internal static void LevelLoaded() { s_fLevelStart = time; }
	}
}
