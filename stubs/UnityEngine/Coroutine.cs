// Stand-in for the Unity engine: coroutines and the yield instructions they wait on.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	/// <summary>
	/// Coroutines are stepped against Time.frameCount and Time.time, and yielded waits are polled
	/// on each step rather than resumed by an engine.
	/// </summary>
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly System.Func<bool> predicate;

		public WaitUntil(System.Func<bool> predicate)
		{
			this.predicate = predicate;
		}

		public override bool keepWaiting { get { return !predicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress jumps from 0 to 1 when isDone is set, unlike Unity, which reports values in
		/// between.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		readonly IEnumerator first;
		internal readonly string methodName;
		object waitingOn;
		int resumeFrame;
		float resumeTime;
		internal bool endOfFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			first = routine;
			stack.Push(routine);
			string type = routine.GetType().Name;
			methodName = type.StartsWith("<") ? type.Substring(1, type.IndexOf('>') - 1) : type;
		}

		internal bool Runs(IEnumerator routine)
		{
			return ReferenceEquals(first, routine);
		}

		internal void Stop()
		{
			done = true;
			owner.coroutines.Remove(this);
		}

		bool Ready()
		{
			if (Time.frameCount < resumeFrame || Time.time < resumeTime)
				return false;
			if (waitingOn is Coroutine co)
				return co.done;
			if (waitingOn is AsyncOperation op)
				return op.isDone;
			if (waitingOn is CustomYieldInstruction cy)
				return !cy.keepWaiting;
			if (waitingOn is WWW www)
				return www.isDone;
			return true;
		}

		internal void Step()
		{
			while (!done && !owner.destroyed && Ready())
			{
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (System.Exception e)
				{
					Messages.Report(e);
					more = false;
					stack.Clear();
				}
				if (!more)
				{
					if (stack.Count > 0)
						stack.Pop();
					if (stack.Count == 0)
						Stop();
					waitingOn = null;
					continue;
				}
				object current = top.Current;
				waitingOn = current;
				endOfFrame = current is WaitForEndOfFrame;
				resumeFrame = Time.frameCount + (endOfFrame ? 0 : 1);
				resumeTime = current is WaitForSeconds ws ? Time.time + ws.seconds : 0f;
				if (current is IEnumerator nested && !(current is CustomYieldInstruction))
				{
					stack.Push(nested);
					waitingOn = null;
					resumeFrame = 0;
					continue;
				}
				if (current is Coroutine || current is AsyncOperation || current is CustomYieldInstruction || current is WWW)
					resumeFrame = 0;
				return;
			}
		}
	}
}
