// Stand-in for Unity's player loop: the loaded scene's objects, the messages that Unity sends them (Awake, Start,
// Update, OnGUI, OnDisable, OnTriggerEnter, OnTriggerStay, found by name, private ones too), coroutines, delayed
// destroys, level loading and quitting. The start (player/) builds each scene through Build and runs Frame about
// 60 times a second; the tests run Frame with their own delta times.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float until;
        }

        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>Builds the named scene's objects; set by the start.</summary>
        public static Action<string> Build;
        public static bool building, quit;
        public static string scene, pendingLevel;
        /// <summary>The keys down and the button clicked in the next frame.</summary>
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static string click;
        /// <summary>The GUI texts drawn by the last OnGUI pass.</summary>
        public static HashSet<string> shown = new HashSet<string>();
        static HashSet<string> drawing = new HashSet<string>();
        internal static readonly List<KeyValuePair<GameObject, float>> destroys = new List<KeyValuePair<GameObject, float>>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

        /// <summary>Unloads the scene, builds the named one and sends Awake to all its objects.</summary>
        public static void Load(string name)
        {
            Unload();
            scene = name;
            building = true;
            try { Build(name); }
            finally { building = false; }
            foreach (GameObject obj in objects.ToArray())
                Awake(obj);
        }

        /// <summary>The scene's objects go, with OnDisable, as on a scene change or on quitting.</summary>
        public static void Unload()
        {
            foreach (GameObject obj in objects.ToArray())
                Remove(obj);
            destroys.Clear();
            touching.Clear();
            shown.Clear();
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            if (click != null)
                foreach (Component component in All<Component>())
                    if (component.GetType().GetMethod(click, Type.EmptyTypes) != null)
                        Send(component, click);
            foreach (MonoBehaviour behaviour in All<MonoBehaviour>())
                if (behaviour.enabled && behaviour.awoken && !behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            SendToStarted("Update");
            Triggers();
            foreach (Routine routine in routines.ToArray())
                if (Time.time >= routine.until)
                    Step(routine);
            SendToStarted("OnGUI");
            HashSet<string> drawn = drawing;
            drawing = shown;
            drawing.Clear();
            shown = drawn;
            keys.Clear();
            click = null;
            foreach (var destroy in destroys.ToArray())
                if (destroy.Value <= Time.time)
                {
                    destroys.Remove(destroy);
                    Remove(destroy.Key);
                }
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                Load(level);
            }
            if (quit)
                Unload();
        }

        internal static T[] All<T>()
        {
            return objects.ToArray().SelectMany(obj => obj.components.OfType<T>()).ToArray();
        }

        internal static void Awake(GameObject obj)
        {
            foreach (Component component in obj.components.ToArray())
                Awake(component);
        }

        internal static void Awake(Component component)
        {
            if (component is MonoBehaviour behaviour && objects.Contains(behaviour.gameObject))
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
        }

        static void Remove(GameObject obj)
        {
            if (!objects.Remove(obj))
                return;
            routines.RemoveAll(routine => routine.owner.gameObject == obj);
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToArray())
            {
                if (behaviour.enabled && behaviour.awoken)
                    Send(behaviour, "OnDisable");
                behaviour.awoken = false;
            }
        }

        static void SendToStarted(string message)
        {
            foreach (MonoBehaviour behaviour in All<MonoBehaviour>())
                if (behaviour.enabled && behaviour.started && behaviour.awoken)
                    Send(behaviour, message);
        }

        /// <summary>Calls the component's method of that name, if it has one; an exception is logged, as Unity does.</summary>
        internal static void Send(Component component, string message, params object[] args)
        {
            var key = Tuple.Create(component.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        /// <summary>Two colliders that overlap, either of them a trigger, get OnTriggerEnter, then OnTriggerStay.</summary>
        static void Triggers()
        {
            Collider[] colliders = All<Collider>();
            var now = new HashSet<Tuple<Collider, Collider>>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || !a.Overlaps(b))
                        continue;
                    var pair = Tuple.Create(a, b);
                    now.Add(pair);
                    string message = touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                    Tell(a, message, b);
                    Tell(b, message, a);
                }
            touching = now;
        }

        static void Tell(Collider collider, string message, Collider other)
        {
            foreach (MonoBehaviour behaviour in collider.gameObject.components.OfType<MonoBehaviour>().ToArray())
                Send(behaviour, message, other);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            routines.RemoveAll(routine => routine.owner == owner);
        }

        static void Step(Routine routine)
        {
            bool more = false;
            try { more = routine.steps.MoveNext(); }
            catch (Exception e) { Debug.Log(e); }
            if (more)
                routine.until = Time.time + ((routine.steps.Current as WaitForSeconds)?.seconds ?? 0f);
            else
                routines.Remove(routine);
        }

        /// <summary>A GUI text is printed once, when it appears.</summary>
        internal static void Show(string text)
        {
            if (drawing.Add(text) && !shown.Contains(text))
                Debug.Log(text);
        }
    }
}
