// Stand-in for Unity's engine (MonoBehaviour, coroutines, yield instructions): scripts and their coroutines, run by EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started, m_OnEnableCalled;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		// Runs the routine to its first yield at once; Unity refuses on an inactive object.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
				return null;
			if (m_Destroyed || !m_GameObject.m_Live || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			EngineHost.s_Coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.m_Owner == this)
				routine.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in EngineHost.s_Coroutines.ToArray())
				if (c.m_Owner == this)
					c.Stop();
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	// A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		private object m_Wait;
		private float m_ResumeAt;
		private int m_LastFrame = -1;
		internal bool m_Done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Stack.Push(routine);
		}

		internal void Stop()
		{
			m_Done = true;
			m_Stack.Clear();
		}

		// True when the thing yielded last has finished (checked once a frame, after Update).
		internal bool Ready
		{
			get
			{
				if (m_Done || m_LastFrame == Time.frameCount)
					return false;
				switch (m_Wait)
				{
					case WaitForSeconds _: return Time.time >= m_ResumeAt;
					case Coroutine c: return c.m_Done;
					case AsyncOperation op: return op.isDone;
					case WWW www: return www.isDone;
					case Experimental.Networking.UnityWebRequest req: return req.isDone;
					default: return true; // null, numbers and anything else: the next frame
				}
			}
		}

		// A coroutine waiting on this one resumes in the same frame, as in Unity.
		private void Finish()
		{
			m_Done = true;
			foreach (Coroutine c in EngineHost.s_Coroutines.ToArray())
				if (c.m_Wait == this && !c.m_Done)
					c.Step();
		}

		internal void Step()
		{
			m_LastFrame = Time.frameCount;
			while (!m_Done)
			{
				IEnumerator top = m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (m_Done)
					return; // stopped from inside its own step
				if (!moved)
				{
					m_Stack.Pop();
					if (m_Stack.Count == 0)
						Finish();
					continue;
				}
				if (top.Current is IEnumerator nested)
				{
					m_Stack.Push(nested);
					continue;
				}
				m_Wait = top.Current;
				if (m_Wait is WaitForSeconds w)
					m_ResumeAt = Time.time + w.m_Seconds;
				return;
			}
		}
	}
}
