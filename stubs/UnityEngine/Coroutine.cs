// Stand-in for the Unity engine's coroutine types: Coroutine and the yield instructions that
// Engine's frame loop waits on (WaitForSeconds on game time, WaitForEndOfFrame, AsyncOperation).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal static readonly object s_nextFrame = new object();
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_method;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal float m_until;
		internal bool m_done;
		internal bool m_started;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; } = true;

		public float progress
		{
			get { return isDone ? 1f : 0f; }
		}
	}
}
