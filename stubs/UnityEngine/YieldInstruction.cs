// Stand-in for the Unity engine (UnityEngine): what a coroutine can wait for, and AsyncOperation.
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

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal double resumeAt;
        internal int lastFrame;
        internal bool done;

        internal Coroutine() { }
    }

    // Done by the next frame; then its completion (e.g. a level load) has been carried out.
    public sealed class AsyncOperation : YieldInstruction
    {
        internal int doneFrame;
        internal Action completion;

        internal AsyncOperation() { }

        public bool isDone { get; internal set; }
    }
}
