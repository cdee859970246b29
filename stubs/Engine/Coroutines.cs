// Stand-in for Unity's engine core: coroutines and their yield instructions, and pending Invoke calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Something a coroutine yields to wait on.
	/// </summary>
	public class YieldInstruction
	{
	}

	/// <summary>
	/// Resumes the coroutine once Time.time has advanced by that many seconds.
	/// </summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// Resumes the coroutine after the next fixed step.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	/// <summary>
	/// A running coroutine; yielding it waits until it has finished. Anything else yielded (null
	/// included) waits one frame; a yielded IEnumerator is started as a coroutine and waited on.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		/// <summary>
		/// A pending MonoBehaviour.Invoke call.
		/// </summary>
		internal sealed class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public int frame;
		}

		internal static readonly List<Coroutine> running = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();

		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		bool done;
		object waitingOn;
		Coroutine waiter;
		int frame;
		int fixedStep;
		double until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		/// <summary>
		/// Runs to the next yield (or the end, which resumes the coroutine waiting on this one).
		/// </summary>
		internal void Step()
		{
			while (!done)
			{
				try
				{
					if (!routine.MoveNext())
					{
						done = true;
						waiter?.Step();
						return;
					}
				}
				catch (Exception e)
				{
					Host.Report(e);
					done = true;
					return;
				}
				waitingOn = routine.Current is IEnumerator nested ? owner.StartCoroutine(nested) : routine.Current;
				frame = Host.frame;
				fixedStep = Host.fixedStep;
				if (waitingOn is Coroutine other)
				{
					if (other.done)
					{
						continue;
					}
					other.waiter = this;
				}
				else if (waitingOn is WaitForSeconds wait)
				{
					until = Host.now + wait.seconds;
				}
				return;
			}
		}

		bool Due(bool fixedPhase)
		{
			if (done || waitingOn is Coroutine)
			{
				return false;
			}
			if (waitingOn is WaitForFixedUpdate)
			{
				return fixedPhase && Host.fixedStep > fixedStep;
			}
			return !fixedPhase && Host.frame > frame && (!(waitingOn is WaitForSeconds) || Host.now >= until - 1e-9);
		}

		/// <summary>
		/// Resumes the coroutines whose wait is over: after a fixed step those waiting for it,
		/// otherwise the others, then the Invoke calls that are due.
		/// </summary>
		internal static void Resume(bool fixedPhase)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.Due(fixedPhase))
				{
					c.Step();
				}
			}
			running.RemoveAll(c => c.done);
			if (fixedPhase)
			{
				return;
			}
			foreach (Invocation call in invokes.ToArray())
			{
				if (Host.frame > call.frame && Host.now >= call.due - 1e-9 && invokes.Remove(call))
				{
					Host.Call(call.owner, call.method);
				}
			}
		}

		/// <summary>
		/// Stops every coroutine of that component.
		/// </summary>
		internal static void Stop(Component owner)
		{
			foreach (Coroutine c in running)
			{
				c.done |= ReferenceEquals(c.owner, owner);
			}
		}
	}
}
