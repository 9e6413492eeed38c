// Stand-in for Unity's yield instructions, Coroutine and AsyncOperation as understood by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal int yieldFrame, yieldTick;
        internal double resumeTime;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool doneValue;
        Action<AsyncOperation> completedHandlers;

        public virtual bool isDone { get { return doneValue; } }
        /// <summary>
        /// Progress jumps straight from 0 to 1 here, while Unity reports intermediate values as the
        /// operation runs.
        /// </summary>
        public virtual float progress { get { return isDone ? 1f : 0f; } }

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone) { value(this); return; }
                completedHandlers += value;
                Frames.AddCompletion(this);
            }
            remove { completedHandlers -= value; }
        }

        internal void RaiseCompleted()
        {
            Action<AsyncOperation> handlers = completedHandlers;
            completedHandlers = null;
            handlers?.Invoke(this);
        }
    }
}
