// Stand-in for the Unity player's frame loop: the scene's objects, script messages reached by name,
// coroutines, delayed destroys and scene loads. The host (play/) registers scenes and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<(Object target, double due)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        internal static bool inFixedUpdate;
        static bool building;
        static double fixedTime;
        static int? pendingScene;

        /// <summary>The scene that is loaded now.</summary>
        public static int Scene { get; private set; }

        public static void AddScene(int index, Action build) => scenes[index] = build;

        /// <summary>Removes every object and clears time, input and the ad SDK, as a fresh start.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList())
            {
                Remove(go);
            }
            coroutines.Clear();
            destroys.Clear();
            pendingScene = null;
            fixedTime = 0;
            Time.time = 0;
            Time.timeScale = 1;
            Input.Clear();
            Physics2D.contacts.Clear();
            AppodealAds.Unity.Api.Appodeal.Reset();
        }

        /// <summary>Keeps the object and its children out of the scene: no messages, not found, no physics.</summary>
        public static GameObject Prefab(GameObject root)
        {
            root.prefab = true;
            objects.Remove(root);
            foreach (var child in root.transform.children)
            {
                Prefab(child.gameObject);
            }
            return root;
        }

        /// <summary>Destroys the scene objects not kept across loads and builds the registered scene.</summary>
        public static void Load(int index)
        {
            foreach (var go in objects.Where(o => !Root(o).kept).ToList())
            {
                Remove(go);
            }
            Scene = index;
            building = true;
            scenes[index]();
            building = false;
            foreach (var root in objects.Where(o => o.transform.parent == null).ToList())
            {
                Activated(root);
            }
        }

        internal static void LoadAtEndOfFrame(int index) => pendingScene = index;

        static GameObject Root(GameObject go) => go.transform.parent == null ? go : Root(go.transform.parent.gameObject);

        internal static void Add(GameObject go) => objects.Add(go);

        internal static void Remove(GameObject go)
        {
            go.destroyed = true;
            foreach (var component in go.components)
            {
                component.destroyed = true;
            }
            objects.Remove(go);
            foreach (var child in go.transform.children.ToList())
            {
                Remove(child.gameObject);
            }
        }

        internal static void DestroyLater(Object target, float seconds) => destroys.Add((target, Time.time + seconds));

        /// <summary>The scene's objects that are active in the hierarchy.</summary>
        public static IEnumerable<GameObject> ActiveObjects() => objects.Where(o => o.activeInHierarchy).ToList();

        /// <summary>Awake for the scripts of an object, and its children, that has become active at run time.</summary>
        internal static void Activated(GameObject go)
        {
            if (building || go.prefab || go.destroyed || !go.activeInHierarchy)
            {
                return;
            }
            foreach (var script in go.components.OfType<MonoBehaviour>().Where(s => !s.awoken).ToList())
            {
                script.awoken = true;
                Send(script, "Awake");
            }
            foreach (var child in go.transform.children.ToList())
            {
                Activated(child.gameObject);
            }
        }

        static List<MonoBehaviour> Scripts() =>
            ActiveObjects().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(s => s.awoken).ToList();

        /// <summary>One frame of dt seconds: Start, FixedUpdate with physics every 0.02 s of scaled
        /// time, Update, coroutines, delayed destroys, then a pending scene load.</summary>
        public static void Frame(float dt)
        {
            frame++;
            float scaled = dt * Time.timeScale;
            foreach (var script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            fixedTime += scaled;
            while (fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                inFixedUpdate = true;
                SendAll("FixedUpdate");
                Physics2D.Step();
                inFixedUpdate = false;
            }
            Time.time += scaled;
            Time.frameDeltaTime = scaled;
            SendAll("Update");
            Input.Clear();
            foreach (var coroutine in coroutines.ToList())
            {
                if (coroutine.owner.destroyed)
                {
                    coroutine.done = true;
                }
                else if (!coroutine.done && coroutine.steppedFrame < frame && coroutine.resumeAt <= Time.time)
                {
                    coroutine.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var due in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(due);
                Object.Destroy(due.target);
            }
            if (pendingScene is int index)
            {
                pendingScene = null;
                Load(index);
            }
        }

        static void SendAll(string message)
        {
            foreach (var script in Scripts().Where(s => s.started && !s.destroyed))
            {
                Send(script, message);
            }
        }

        /// <summary>Sends a message to every script on the object.</summary>
        internal static void SendMessage(GameObject go, string message, object argument)
        {
            foreach (var script in go.components.OfType<MonoBehaviour>().ToList())
            {
                Send(script, message, argument);
            }
        }

        /// <summary>Calls the script's method of that name, private or public, if it has one; an
        /// exception is printed, as Unity's console does, and the frame goes on.</summary>
        static void Send(MonoBehaviour script, string message, params object[] arguments)
        {
            var key = (script.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
            {
                method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[key] = method;
            }
            try
            {
                method?.Invoke(script, method.GetParameters().Length == 0 ? null : arguments);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine($"{e.InnerException.GetType().Name} in {script.GetType().Name}.{message}: {e.InnerException.Message}");
            }
        }
    }
}
