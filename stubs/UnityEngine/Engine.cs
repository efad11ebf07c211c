// Stand-in for the Unity engine's player loop, the one part that is not the engine's own API:
// RunFrame runs one frame (Start, Update, time, due Invokes, destroys at the end) and, for tests
// only, Reset clears every object and the time scale.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string methodName;
            public GameObject destroy;
            public float due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Invocation> destroys = new List<Invocation>();

        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> behaviours = objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(Running))
            {
                if (!behaviour.awoken)
                {
                    Awake(behaviour);
                }
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(Running))
            {
                Call(behaviour, "Update");
            }
            foreach (Invocation invocation in Due(invokes).Where(i => !i.target.destroyed))
            {
                Call(invocation.target, invocation.methodName);
            }
            foreach (GameObject gameObject in Due(destroys).Select(i => i.destroy).Where(o => !o.destroyed))
            {
                gameObject.destroyed = true;
                gameObject.components.ForEach(c => c.destroyed = true);
                objects.Remove(gameObject);
                foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => b.awoken))
                {
                    Call(behaviour, "OnDestroy");
                }
            }
        }

        public static void Reset()
        {
            objects.Clear();
            invokes.Clear();
            destroys.Clear();
            Time.timeScale = 1f;
            Time.time = 0f;
            PlayerPrefs.ints.Clear();
            AudioListener.volume = 1f;
            Application.loadedLevelName = null;
        }

        internal static void Destroy(GameObject gameObject, float delay)
        {
            destroys.Add(new Invocation { destroy = gameObject, due = Time.time + delay });
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            behaviour.awoken = true;
            Call(behaviour, "Awake");
        }

        internal static void Call(MonoBehaviour behaviour, string methodName, object value = null)
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // A method that is not found is skipped without a word: for Start, Update and
            // OnDestroy this is as in Unity, but an Invoke of a method that does not exist passes
            // silently here, where Unity logs an error.
            if (method != null)
            {
                object[] parameters = method.GetParameters().Length == 0 ? null : new[] { value };
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, parameters, null);
            }
        }

        static bool Running(MonoBehaviour behaviour)
        {
            return behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;
        }

        static List<Invocation> Due(List<Invocation> pending)
        {
            List<Invocation> due = pending.Where(i => i.due <= Time.time).ToList();
            pending.RemoveAll(due.Contains);
            return due;
        }
    }
}
