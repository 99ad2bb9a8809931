// Stand-in for Unity (the engine's frame loop): Start before the first Update, Update each frame on
// active objects, then coroutines resumed once a frame. The host calls EngineHost.RunFrames.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        private readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private Coroutine waitingFor;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool OwnerActive => owner && owner.gameObject.activeInHierarchy;

        /// <summary>Runs to the next yield; a yielded IEnumerator or Coroutine is waited for, anything else waits a frame. True once finished.</summary>
        internal bool Step()
        {
            while (stack.Count > 0)
            {
                if (waitingFor != null && !waitingFor.done)
                    return false;
                waitingFor = null;
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                    stack.Push(nested);
                else if (top.Current is Coroutine other)
                    waitingFor = other;
                else
                    return false;
            }
            done = true;
            return true;
        }
    }

    public static class EngineHost
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        /// <summary>Empties the scene so that a new program can start.</summary>
        public static void Reset()
        {
            scene.Clear();
            coroutines.Clear();
            started.Clear();
            Time.time = 0;
        }

        public static void RunFrames(int count, float step)
        {
            for (int i = 0; i < count; i++)
            {
                Time.deltaTime = Time.smoothDeltaTime = step;
                Time.time += step;
                foreach (MonoBehaviour b in Running())
                    if (started.Add(b) && Call(b, "Start") is IEnumerator routine)
                        b.StartCoroutine(routine);
                foreach (MonoBehaviour b in Running())
                    Call(b, "Update");
                // Coroutines stop when their object is deactivated or destroyed, as in Unity.
                coroutines.RemoveAll(c => c.done || !c.OwnerActive);
                foreach (Coroutine c in coroutines.ToList())
                    if (c.OwnerActive && c.Step())
                        coroutines.Remove(c);
            }
        }

        private static List<MonoBehaviour> Running() => scene.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled && b).ToList();

        internal static object Call(MonoBehaviour b, string method)
        {
            for (System.Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                    | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                if (m != null)
                    return m.Invoke(b, null);
            }
            return null;
        }
    }
}
