// Stand-in for the Unity engine: the host's part (scene list, prefabs, inspector fields, frames,
// reset) and scene loading (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static List<Behaviour> waiting;
        private static int frame;

        // Set by Application.Quit: the host stops its frame loop.
        public static bool HasQuit { get; internal set; }

        public static void AddScene(string name, Action build) => scenes[name] = build;

        public static GameObject Prefab(string name) => new GameObject(name) { isPrefab = true };

        public static void Set(object target, string field, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, Members);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        public static void Frame(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (Behaviour behaviour in Running(false).Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            // This stub calls FixedUpdate exactly once per frame whatever deltaTime is; Unity
            // calls it on a fixed timestep, zero or more times per frame.
            Send("FixedUpdate");
            Send("Update");
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (!coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(coroutine);
                }
                else if (coroutines.Contains(coroutine) && !Waiting(coroutine) && !Step(coroutine))
                {
                    coroutines.Remove(coroutine);
                }
            }
            Send("LateUpdate");
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList())
            {
                Destroy(go);
            }
            objects.Clear();
            coroutines.Clear();
            scenes.Clear();
            waiting = null;
            frame = 0;
            PlayerPrefs.Clear();
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
            SceneManager.Reset();
            HasQuit = false;
        }

        internal static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.persistent).ToList())
            {
                Destroy(go);
            }
            SceneManager.Activate(name);
            Build(build);
            SceneManager.Loaded();
        }

        internal static IEnumerable<GameObject> Active() => objects.Where(go => go.InScene && go.activeInHierarchy).ToList();

        // Awake and OnEnable wait until the whole scene or copy exists.
        private static void Build(Action build)
        {
            List<Behaviour> outer = waiting;
            waiting = outer ?? new List<Behaviour>();
            try
            {
                build();
            }
            finally
            {
                if (outer == null)
                {
                    List<Behaviour> built = waiting;
                    waiting = null;
                    built.ForEach(Wake);
                }
            }
        }

        internal static void Wake(Behaviour behaviour)
        {
            if (!behaviour || !behaviour.gameObject.InScene)
            {
                return;
            }
            if (waiting != null)
            {
                waiting.Add(behaviour);
                return;
            }
            bool active = behaviour.gameObject.activeInHierarchy;
            if (active && !behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            bool on = active && behaviour.isEnabled && behaviour;
            if (on != behaviour.running)
            {
                behaviour.running = on;
                Call(behaviour, on ? "OnEnable" : "OnDisable");
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList())
                {
                    Destroy(child.gameObject);
                }
                foreach (Component component in go.components.Where(c => !(c is Transform)).ToList())
                {
                    Destroy(component);
                }
                go.transform.SetParent(null);
                go.transform.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component component)
            {
                if (component is Behaviour behaviour)
                {
                    if (behaviour.running)
                    {
                        behaviour.running = false;
                        Call(behaviour, "OnDisable");
                    }
                    if (behaviour.awoken)
                    {
                        Call(behaviour, "OnDestroy");
                    }
                }
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        internal static GameObject Copy(GameObject original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            var copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = null;
            Build(() =>
            {
                copy = Clone(original, copies);
                copy.name = original.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                {
                    CopyFields((Component)pair.Key, (Component)pair.Value, copies);
                }
                copy.transform.SetParent(parent);
                copy.transform.position = position ?? original.transform.position;
                copy.transform.rotation = rotation ?? original.transform.rotation;
            });
            return copy;
        }

        private static GameObject Clone(GameObject source, Dictionary<Object, Object> copies)
        {
            var go = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            go.transform.position = source.transform.position;
            go.transform.rotation = source.transform.rotation;
            copies[source] = go;
            copies[source.transform] = go.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                copies[component] = go.Attach((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, copies).transform.SetParent(go.transform);
            }
            return go;
        }

        // Field values are copied; references inside the copied hierarchy point at the copies.
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> copies)
        {
            if (from is Behaviour behaviour)
            {
                ((Behaviour)to).isEnabled = behaviour.isEnabled;
            }
            for (Type type = from.GetType(); type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(Members))
                {
                    object value = field.GetValue(from);
                    field.SetValue(to, value is Object reference && copies.TryGetValue(reference, out Object copied) ? copied : value);
                }
            }
        }

        private static IEnumerable<Behaviour> Running(bool started)
        {
            return objects.Where(go => go.InScene).SelectMany(go => go.components.OfType<Behaviour>()).ToList()
                .Where(b => b.running && (!started || b.started));
        }

        private static void Send(string message)
        {
            foreach (Behaviour behaviour in Running(true))
            {
                Call(behaviour, message);
            }
        }

        // A coroutine resumes a frame after its yield, or once its WaitForSeconds has passed.
        private static bool Waiting(Coroutine coroutine)
        {
            return coroutine.frame == frame
                || coroutine.routine.Current is WaitForSeconds wait && Time.time < coroutine.since + wait.seconds;
        }

        internal static bool Step(Coroutine coroutine)
        {
            coroutine.frame = frame;
            coroutine.since = Time.time;
            return coroutine.routine.MoveNext();
        }

        // Messages are found by name, private or public.
        internal static void Call(Behaviour behaviour, string message, params object[] args)
        {
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                {
                    method = t.GetMethod(message, Members);
                }
                messages[(type, message)] = method;
            }
            if (method != null)
            {
                object[] parameters = method.GetParameters().Length == args.Length ? args : null;
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, parameters, null);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        private static Scene active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// This stub loads immediately: the old scene is destroyed and the new one built before
        /// LoadScene returns. Unity completes a LoadScene on the following frame.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);

        internal static void Activate(string name) => active = new Scene { name = name };

        internal static void Loaded() => sceneLoaded?.Invoke(active, LoadSceneMode.Single);

        internal static void Reset()
        {
            active = default;
            sceneLoaded = null;
        }
    }
}
