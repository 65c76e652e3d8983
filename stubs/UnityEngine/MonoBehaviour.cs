// Stand-in for the Unity engine (written for this project): MonoBehaviour, coroutines, Invoke.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
		internal virtual bool KeepWaiting => false;
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		internal override bool KeepWaiting => !isDone;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal object waitingFor;
		internal bool done;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner; this.routine = routine;
		}
		internal override bool KeepWaiting => !done;

		// Runs the routine to its next yield, unless what it yielded still waits. A yield of null, a WWW (already
		// done) or anything else resumes on the next frame.
		internal void Step()
		{
			if (done || waitingFor is YieldInstruction y && y.KeepWaiting) return;
			if (owner.destroyed || owner.go == null || owner.go.destroyed) { done = true; return; }
			try { done = !routine.MoveNext(); }
			catch (System.Exception e) { Engine.LogException(e); done = true; }
			waitingFor = done ? null : routine.Current;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> routines = new List<Coroutine>();
		public Coroutine StartCoroutine(IEnumerator routine) => Run(routine);
		Coroutine Run(IEnumerator e)
		{
			if (e == null) return null;
			var c = new Coroutine(this, e);
			c.Step();
			if (!c.done) routines.Add(c);
			return c;
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in routines) c.done = true;
			routines.Clear();
		}

		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
		public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);
	}
}
