// Part of the Unity engine stand-in: what a coroutine may yield.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class YieldInstruction
	{
		/// <summary>True while the coroutine that yielded this must wait.</summary>
		internal virtual bool Waiting => false;
	}

	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed partial class WaitForEndOfFrame : YieldInstruction { }
	public sealed partial class WaitForFixedUpdate : YieldInstruction { }

	public abstract partial class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	/// <summary>A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what the top one waits for.</summary>
	public sealed partial class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float resumeAt;
		internal int yieldedFrame;
		internal bool done;

		internal override bool Waiting => !done;
	}

	public partial class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;
		public bool isDone => m_Done;
		public virtual float progress => m_Done ? 1f : 0f;
		public int priority { get; set; }
		internal override bool Waiting => !isDone;
	}
}
