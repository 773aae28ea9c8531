// Stand-in for Unity's player loop (scenes, lifecycle messages, coroutines, Invoke, Instantiate, Destroy), driven by the host: not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static float step = 0.02f;
        public static int exceptions;
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<Coroutine> invokes = new List<Coroutine>();
        internal static double time;
        internal static int frame;
        internal static int loadedLevel;
        static int sceneToLoad = -1;
        static int deferred = 1;
        static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        public static void Reset()
        {
            foreach (GameObject g in roots.ToList())
            {
                DestroyNow(g);
            }
            foreach (Object asset in Resources.assets.Values)
            {
                asset.destroyed = true;
            }
            Resources.assets.Clear();
            scenes.Clear();
            destroyQueue.Clear();
            routines.Clear();
            invokes.Clear();
            time = 0;
            frame = 0;
            sceneToLoad = -1;
            deferred = 1;
            exceptions = 0;
            Time.timeScale = 1;
            AudioListener.pause = false;
            Input.Release();
            PlayerPrefs.Reset();
        }

        public static void AddScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static string SceneName
        {
            get { return scenes[loadedLevel].Key; }
        }

        internal static void RequestLoad(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            RequestLoad(index);
        }

        internal static void RequestLoad(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            sceneToLoad = index;
        }

        public static void LoadScene(int index)
        {
            foreach (GameObject g in roots.ToList())
            {
                if (!g.keep)
                {
                    DestroyNow(g);
                }
            }
            loadedLevel = index;
            deferred = 1;
            scenes[index].Value();
            deferred = 0;
            foreach (GameObject g in roots.Where(r => r.active).ToList())
            {
                Enable(g, true, true);
            }
            FlushDestroy();
        }

        public static IEnumerable<GameObject> Objects()
        {
            return roots.ToList().SelectMany(Tree);
        }

        static IEnumerable<GameObject> Tree(GameObject g)
        {
            return new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));
        }

        internal static bool CanWake(GameObject g)
        {
            return deferred == 0 && !g.asset;
        }

        internal static void MarkAsset(GameObject g)
        {
            roots.Remove(g);
            foreach (GameObject part in Tree(g))
            {
                part.asset = true;
            }
        }

        internal static void Enable(GameObject g, bool on, bool onlyNew)
        {
            if (!CanWake(g))
            {
                return;
            }
            foreach (MonoBehaviour behaviour in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (on && (!onlyNew || !behaviour.awake))
                {
                    Wake(behaviour, !behaviour.awake);
                }
                else if (!on && behaviour.awake)
                {
                    Send(behaviour, "OnDisable");
                }
            }
            foreach (Transform child in g.transform.children.Where(c => c.gameObject.active).ToList())
            {
                Enable(child.gameObject, on, onlyNew);
            }
        }

        internal static void Wake(MonoBehaviour behaviour, bool firstTime)
        {
            if (firstTime)
            {
                behaviour.awake = true;
                Send(behaviour, "Awake");
            }
            Send(behaviour, "OnEnable");
        }

        public static void Send(Component target, string message, params object[] args)
        {
            string key = target.GetType().FullName + "." + message + args.Length;
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                messages[key] = method;
            }
            try
            {
                method?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        static void Report(Exception e)
        {
            exceptions++;
            Console.WriteLine("Exception: " + e);
        }

        internal static T Clone<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            int outer = deferred;
            deferred = 1;
            GameObject copy = CopyTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
            {
                // Copies only public fields, unlike Unity's Instantiate, which also copies private
                // fields marked SerializeField and leaves public fields of types it cannot
                // serialize at their defaults.
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                }
            }
            copy.name = source.name + "(Clone)";
            if (parent != null && worldPositionStays)
            {
                copy.transform.parent = parent;
            }
            else if (parent != null)
            {
                copy.transform.SetParent(parent);
            }
            deferred = outer;
            if (copy.activeInHierarchy)
            {
                Enable(copy, true, true);
            }
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component added = (Component)Activator.CreateInstance(component.GetType());
                added.gameObject = copy;
                copy.components.Add(added);
                map[component] = added;
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }

        /// <summary>
        /// Marks objects destroyed and unhooks them without sending OnDisable or OnDestroy, unlike
        /// Unity, which sends both to the behaviours being destroyed.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj is GameObject g)
            {
                if (g.transform.parent != null)
                {
                    g.transform.parent.children.Remove(g.transform);
                }
                roots.Remove(g);
                foreach (GameObject part in Tree(g))
                {
                    part.destroyed = true;
                    part.components.ForEach(c => c.destroyed = true);
                }
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void FlushDestroy()
        {
            List<Object> queue = destroyQueue.ToList();
            destroyQueue.Clear();
            queue.ForEach(DestroyNow);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, string name, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, name = name, routine = routine };
            if (Advance(coroutine))
            {
                routines.Add(coroutine);
            }
            return coroutine;
        }

        static bool Advance(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                return false;
            }
            object yielded = coroutine.routine.Current;
            coroutine.endOfFrame = yielded is WaitForEndOfFrame;
            coroutine.resumeFrame = coroutine.endOfFrame ? frame : frame + 1;
            coroutine.resumeTime = time + (yielded is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }

        static bool Alive(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in routines.ToList())
            {
                if (!routines.Contains(coroutine) || coroutine.endOfFrame != endOfFrame
                    || frame < coroutine.resumeFrame || time < coroutine.resumeTime)
                {
                    continue;
                }
                try
                {
                    if (!Alive(coroutine.owner) || !Advance(coroutine))
                    {
                        routines.Remove(coroutine);
                    }
                }
                catch (Exception e)
                {
                    routines.Remove(coroutine);
                    Report(e);
                }
            }
        }

        /// <summary>
        /// Runs FixedUpdate exactly once per frame, even at a time scale of 0, unlike Unity, which
        /// runs it on its own fixed step and not at all while timeScale is 0.
        /// </summary>
        public static void Frame()
        {
            frame++;
            // deltaTime is always the fixed step times timeScale, not the measured frame time as
            // in Unity.
            Time.deltaTime = step * Time.timeScale;
            time += Time.deltaTime;
            List<MonoBehaviour> behaviours = Objects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awake).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started).ToList())
            {
                if (Alive(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (string message in new[] { "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    if (behaviour.started && Alive(behaviour))
                    {
                        Send(behaviour, message);
                    }
                }
            }
            RunRoutines(false);
            foreach (Coroutine call in invokes.Where(i => time >= i.resumeTime).ToList())
            {
                invokes.Remove(call);
                if (!call.owner.destroyed)
                {
                    Send(call.owner, call.name);
                }
            }
            RunRoutines(true);
            Input.EndFrame();
            FlushDestroy();
            if (sceneToLoad >= 0)
            {
                int index = sceneToLoad;
                sceneToLoad = -1;
                LoadScene(index);
            }
        }

        public static void Play(float seconds)
        {
            for (float t = 0; t < seconds; t += step)
            {
                Frame();
            }
        }
    }
}
