// Stand-in for the Unity engine (written for this project): MonoBehaviour, coroutines, Invoke.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction
	{
		internal virtual bool KeepWaiting => false;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		readonly float until;
		public WaitForSeconds(float seconds) { until = Time.time + seconds; }
		internal override bool KeepWaiting => Time.time < until - 1e-5f;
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
		internal readonly string methodName;
		internal object waitingFor;
		internal bool done;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner; this.routine = routine; this.methodName = methodName;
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
		public Coroutine StartCoroutine(IEnumerator routine) => Run(routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			return Run(e, methodName);
		}
		Coroutine Run(IEnumerator e, string name)
		{
			if (e == null) return null;
			var c = new Coroutine(this, e, name);
			c.Step();
			if (!c.done) routines.Add(c);
			return c;
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in routines) if (c.methodName == methodName) c.done = true;
			routines.RemoveAll(c => c.done);
		}
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in routines) if (c.routine == routine) c.done = true;
			routines.RemoveAll(c => c.done);
		}
		public void StopCoroutine(Coroutine routine)
		{
			if (routine == null) return;
			routine.done = true; routines.Remove(routine);
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in routines) c.done = true;
			routines.Clear();
		}

		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Engine.CancelInvoke(this, null);
		public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
		public bool IsInvoking() => Engine.IsInvoking(this, null);
		public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);
	}
}
