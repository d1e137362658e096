// Stand-in for UnityEngine.Coroutine: a running coroutine (a stack of iterators and what it waits for).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal int lastFrame;
		internal bool done;
		private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		private object _waitFor;
		private float _resumeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			_stack.Push(routine);
		}

		internal bool ready
		{
			get
			{
				switch (_waitFor)
				{
					case WaitForSeconds _:
						return Time.time >= _resumeAt - 1e-4f;
					case WWW www:
						return www.isDone;
					case AsyncOperation operation:
						return operation.isDone;
					case Coroutine other:
						return other.done;
					default:
						return true;
				}
			}
		}

		// Runs to the next yield; a yielded IEnumerator runs nested, the caller resuming when it ends.
		internal void Advance()
		{
			lastFrame = PlayerLoop.frameCount;
			while (!done && _stack.Count > 0)
			{
				IEnumerator top = _stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					PlayerLoop.LogException(e);
					break;
				}
				if (!moved)
				{
					_stack.Pop();
					continue;
				}
				if (top.Current is IEnumerator nested)
				{
					_stack.Push(nested);
					continue;
				}
				_waitFor = top.Current;
				if (_waitFor is WaitForSeconds w)
				{
					_resumeAt = Time.time + w.seconds;
				}
				return;
			}
			done = true;
			owner.coroutines.Remove(this);
		}
	}
}
