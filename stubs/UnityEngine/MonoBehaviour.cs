// Stand-in for UnityEngine.MonoBehaviour: the script base whose messages (Awake, OnEnable, Start,
// Update, ...) the loop finds by name; coroutines, Invoke/InvokeRepeating and print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool enabledSent;    // OnEnable sent, OnDisable not yet
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

        public static void print(object message)
        {
            Debug.Log(message);
        }

        // --- coroutines ---

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.FindMethod(GetType(), methodName, value);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object result = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            IEnumerator routine = result as IEnumerator;
            return routine == null ? null : Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.Routine == routine)
                    c.Stop();
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.Stop();
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.MethodName == methodName)
                    c.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
                c.Stop();
        }

        // --- invoke ---

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new InvokeEntry { MethodName = methodName, Due = Time.time + time, Repeat = -1f });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new InvokeEntry { MethodName = methodName, Due = Time.time + time, Repeat = repeatRate });
        }

        public void CancelInvoke()
        {
            invokes.Clear();
        }

        public void CancelInvoke(string methodName)
        {
            invokes.RemoveAll(i => i.MethodName == methodName);
        }

        public bool IsInvoking()
        {
            return invokes.Count > 0;
        }

        public bool IsInvoking(string methodName)
        {
            return invokes.Exists(i => i.MethodName == methodName);
        }

        // Runs the invokes that are due (called by the loop once a frame).
        internal void RunDueInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (destroyed || e.Due > Time.time || !invokes.Contains(e))
                    continue;
                if (e.Repeat > 0f)
                    e.Due += e.Repeat;
                else
                    invokes.Remove(e);
                Messages.Call(this, e.MethodName);
            }
        }

        internal class InvokeEntry
        {
            public string MethodName;
            public float Due;
            public float Repeat;
        }
    }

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

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    // A running coroutine; yielding it from another coroutine waits for its end.
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, FixedUpdate, Other, Async }

        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal string MethodName;
        internal bool Done;
        internal Wait WaitKind;
        internal float ResumeAt;
        internal int YieldFrame;
        internal Coroutine WaitingOn;
        internal AsyncOperation WaitingAsync;
        internal Coroutine Parent;

        internal void Stop()
        {
            if (Done)
                return;
            Done = true;
            Owner.coroutines.Remove(this);
            Coroutines.Remove(this);
        }
    }

    // Runs coroutines: steps them when what they wait for has come.
    internal static class Coroutines
    {
        static readonly List<Coroutine> all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
                return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { Owner = owner, Routine = routine, MethodName = methodName };
            owner.coroutines.Add(c);
            all.Add(c);
            Step(c);
            return c;
        }

        internal static void Remove(Coroutine c)
        {
            all.Remove(c);
        }

        internal static void Clear()
        {
            all.Clear();
        }

        // Moves a coroutine to its next yield, or ends it.
        static void Step(Coroutine c)
        {
            if (c.Done)
                return;
            bool more;
            try
            {
                more = c.Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (c.Done)
                return;
            if (!more)
            {
                c.Stop();
                Coroutine parent = c.Parent;
                if (parent != null && parent.WaitingOn == c)
                {
                    parent.WaitingOn = null;
                    Step(parent);
                }
                return;
            }
            object y = c.Routine.Current;
            c.YieldFrame = Time.frameCount;
            c.WaitingOn = null;
            c.WaitingAsync = null;
            if (y is WaitForSeconds)
            {
                c.WaitKind = Coroutine.Wait.Seconds;
                c.ResumeAt = Time.time + ((WaitForSeconds)y).seconds;
            }
            else if (y is WaitForEndOfFrame)
                c.WaitKind = Coroutine.Wait.EndOfFrame;
            else if (y is WaitForFixedUpdate)
                c.WaitKind = Coroutine.Wait.FixedUpdate;
            else if (y is AsyncOperation)
            {
                c.WaitKind = Coroutine.Wait.Async;
                c.WaitingAsync = (AsyncOperation)y;
            }
            else if (y is Coroutine || y is IEnumerator)
            {
                Coroutine child = y as Coroutine;
                if (child == null)
                {
                    child = new Coroutine { Owner = c.Owner, Routine = (IEnumerator)y, Parent = c };
                    c.Owner.coroutines.Add(child);
                    all.Add(child);
                    c.WaitKind = Coroutine.Wait.Other;
                    c.WaitingOn = child;
                    Step(child);
                    return;
                }
                if (child.Done)
                {
                    c.WaitKind = Coroutine.Wait.NextFrame;
                    return;
                }
                child.Parent = c;
                c.WaitKind = Coroutine.Wait.Other;
                c.WaitingOn = child;
            }
            else
                c.WaitKind = Coroutine.Wait.NextFrame;
        }

        // Steps the coroutines that wait for the given kind of moment and whose wait is over.
        internal static void Run(Coroutine.Wait kind)
        {
            foreach (Coroutine c in all.ToArray())
            {
                if (c.Done || c.WaitingOn != null)
                    continue;
                bool due;
                switch (c.WaitKind)
                {
                    case Coroutine.Wait.NextFrame:
                        due = kind == Coroutine.Wait.NextFrame && c.YieldFrame < Time.frameCount;
                        break;
                    case Coroutine.Wait.Seconds:
                        due = kind == Coroutine.Wait.NextFrame && Time.time >= c.ResumeAt;
                        break;
                    case Coroutine.Wait.Async:
                        due = kind == Coroutine.Wait.NextFrame && c.WaitingAsync.isDone;
                        break;
                    default:
                        due = c.WaitKind == kind;
                        break;
                }
                if (due)
                    Step(c);
            }
        }
    }
}
