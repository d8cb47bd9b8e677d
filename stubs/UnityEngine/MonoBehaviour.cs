// Stand-in for Unity's MonoBehaviour, coroutines and yield instructions (UnityEngine): run by Engine's frame loop.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // The stand-in's bookkeeping; Instantiate never copies it.
        internal bool awoken, onEnabledCalled, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartRoutine(this, routine);
        }
        public void StopCoroutine(Coroutine routine) => Engine.StopRoutines(c => c == routine);

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke(string methodName) => Engine.CancelInvokes(i => i.owner == this && i.method == methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int wait;          // 1 next frame, 2 seconds, 3 end of frame, 4 another coroutine, 5 async operation
        internal double until;
        internal int frame;
        internal bool atEndOfFrame;
        internal Coroutine child;
        internal AsyncOperation op;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        internal void Complete() => isDone = true;
    }
}
