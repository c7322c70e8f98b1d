// Stand-in for the Unity engine's player loop, not Unity itself: the scenes of the build, frames with their
// fixed steps, Invoke, the wake-up order, plain physics with triggers along z, and key presses. The host
// (example/) registers the scenes, runs frames and presses keys through it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FixedStep = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static int sceneIndex = -1;
        internal static string sceneName = "";

        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static Dictionary<Collider, float> lastZ = new Dictionary<Collider, float>();
        static HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        static int requestedScene = -1;
        static bool building;
        static double gameTime, fixedTimeOwed;
        static long frame, invokeCount;

        /// <summary>Set by Application.Quit: the host ends.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Every object of the loaded scene, inactive ones and pool copies too.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public long frame, order;
        }

        /// <summary>Adds the next scene of the build; its index is its place in the order of adding.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Loads a scene at once, as the player does at start-up.</summary>
        public static void Load(string name)
        {
            RequestLoad(SceneIndex(name), name);
            LoadRequested();
        }

        /// <summary>A fresh start: no scene, empty prefs, time and volume back to normal. Scenes stay added.</summary>
        public static void Reset()
        {
            Drop();
            sceneIndex = -1;
            sceneName = "";
            requestedScene = -1;
            QuitRequested = false;
            keysPressed.Clear();
            keysDown.Clear();
            keysUp.Clear();
            Time.timeScale = 1f;
            AudioListener.volume = 1f;
            PlayerPrefs.DeleteAll();
            AdmobAd.Restart();
        }

        /// <summary>Takes an object the host built out of the scene, so that it serves only as a prefab.</summary>
        public static GameObject MakePrefab(GameObject prefab)
        {
            foreach (GameObject obj in Hierarchy(prefab, false))
            {
                objects.Remove(obj);
                components.RemoveAll(c => c.gameObject == obj);
            }
            return prefab;
        }

        /// <summary>The key is down in the next frame and up in the one after.</summary>
        public static void Press(KeyCode key) => keysPressed.Add(key);

        /// <summary>One frame of FixedStep seconds of real time.</summary>
        public static void Frame()
        {
            frame++;
            keysUp = keysDown;
            keysDown = keysPressed;
            keysPressed = new HashSet<KeyCode>();

            float scaled = FixedStep * Time.timeScale;
            gameTime += scaled;
            fixedTimeOwed += scaled;
            while (fixedTimeOwed >= FixedStep - 1e-6)
            {
                fixedTimeOwed -= FixedStep;
                Time.deltaTime = FixedStep;
                Send("FixedUpdate");
                PhysicsStep();
            }
            Time.deltaTime = scaled;
            Send("Update");
            if (Time.timeScale > 0)
                RunInvokes();
            LoadRequested();
        }

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        internal static void RequestLoad(int index, object asked)
        {
            if (index < 0 || index >= scenes.Count)
                Debug.Log("Error: scene " + asked + " couldn't be loaded: it is not in the build's scene list");
            else
                requestedScene = index;
        }

        static void LoadRequested()
        {
            if (requestedScene < 0)
                return;
            int index = requestedScene;
            requestedScene = -1;
            // Clearing the lists drops the old scene without calling OnDisable or OnDestroy on its
            // scripts, unlike Unity, which sends both as a scene is unloaded.
            Drop();
            sceneIndex = index;
            sceneName = scenes[index].name;
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            foreach (Component component in components.ToList())
                if (!component.awake && component.gameObject.activeInHierarchy)
                    Enable(component);
        }

        static void Drop()
        {
            objects.Clear();
            components.Clear();
            invokes.Clear();
            lastZ.Clear();
        }

        internal static void ActiveChanged(GameObject root)
        {
            if (building || !objects.Contains(root))
                return;
            bool active = root.activeInHierarchy;
            foreach (GameObject obj in Hierarchy(root, true))
                foreach (Component component in obj.components.ToList())
                {
                    if (active)
                        Enable(component);
                    else if (component.awake)
                        Disable(component);
                }
        }

        static void Enable(Component component)
        {
            bool first = !component.awake;
            component.awake = true;
            if (first)
                Call(component, "Awake");
            Call(component, "OnEnable");
            component.Enabled(true);
        }

        static void Disable(Component component)
        {
            Call(component, "OnDisable");
            component.Enabled(false);
        }

        /// <summary>The object and its descendants; with activeOnly, not below a child that is off itself.</summary>
        static IEnumerable<GameObject> Hierarchy(GameObject root, bool activeOnly)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
                if (!activeOnly || child.gameObject.activeSelf)
                    foreach (GameObject obj in Hierarchy(child.gameObject, activeOnly))
                        yield return obj;
        }

        internal static GameObject Instantiate(GameObject original)
        {
            GameObject copy = Copy(original, null);
            if (copy.activeInHierarchy)
                ActiveChanged(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            // The copy keeps the original's name, unlike Unity, which adds "(Clone)" to the name
            // of an instantiated object.
            GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.parent = parent;
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component clone = component.Copy();
                clone.awake = clone.started = false;
                copy.Attach(clone);
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, copy.transform);
            return copy;
        }

        /// <summary>Sends a frame message to every active script, with Start before its first one.</summary>
        static void Send(string message)
        {
            foreach (Component component in components.ToList())
            {
                if (!(component is MonoBehaviour) || !component.awake || !component.gameObject.activeInHierarchy)
                    continue;
                if (!component.started)
                {
                    component.started = true;
                    Call(component, "Start");
                }
                Call(component, message);
            }
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay) =>
            invokes.Add(new Invocation { target = target, method = method, due = gameTime + delay, frame = frame, order = invokeCount++ });

        static void RunInvokes()
        {
            List<Invocation> due = invokes.Where(i => i.frame < frame && i.due <= gameTime + 1e-6)
                .OrderBy(i => i.due).ThenBy(i => i.order).ToList();
            foreach (Invocation invocation in due)
            {
                invokes.Remove(invocation);
                if (Find(invocation.target.GetType(), invocation.method, 0) == null)
                    Debug.Log("Trying to Invoke method: " + invocation.target.GetType().Name + "." + invocation.method + " couldn't be called.");
                else
                    Call(invocation.target, invocation.method);
            }
        }

        /// <summary>Moves every active rigidbody by its velocity, then tells colliders that passed each
        /// other in z since the last step.</summary>
        static void PhysicsStep()
        {
            // Bodies move only by their velocity, with no gravity or drag, unlike a Unity
            // Rigidbody, which falls under gravity by default.
            foreach (Rigidbody body in components.OfType<Rigidbody>().Where(b => b.gameObject.activeInHierarchy))
                body.transform.position = Vector3.Add(body.transform.position, Vector3.Times(body.velocity, FixedStep));

            List<Collider> active = components.OfType<Collider>().Where(c => c.gameObject.activeInHierarchy).ToList();
            Dictionary<Collider, float> z = active.ToDictionary(c => c, c => c.transform.position.z);
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < active.Count; i++)
                for (int j = i + 1; j < active.Count; j++)
                {
                    Collider a = active[i], b = active[j];
                    if (!lastZ.TryGetValue(a, out float lastA) || !lastZ.TryGetValue(b, out float lastB))
                        continue;
                    float before = lastA - lastB, now = z[a] - z[b];
                    // Two colliders meet here when their order along z flips between steps,
                    // whatever their x, y or size, and neither needs to be a trigger or have a
                    // rigidbody; Unity instead tests the shapes and needs a trigger collider and a
                    // rigidbody for OnTriggerEnter.
                    if ((before < 0 && now >= 0) || (before > 0 && now <= 0))
                        entered.Add((a, b));
                }
            lastZ = z;
            foreach ((Collider a, Collider b) in entered)
            {
                TriggerEnter(a.gameObject, b);
                TriggerEnter(b.gameObject, a);
            }
        }

        static void TriggerEnter(GameObject obj, Collider other)
        {
            // The message goes only to scripts on the collider's own object, while Unity also
            // sends it to the object that carries the attached rigidbody.
            foreach (Component component in obj.components.ToList())
                if (component is MonoBehaviour && component.gameObject.activeInHierarchy)
                    Call(component, "OnTriggerEnter", other);
        }

        /// <summary>The script's own method of that name and parameter count, of any access.</summary>
        static MethodInfo Find(Type type, string name, int parameterCount)
        {
            if (methods.TryGetValue((type, name, parameterCount), out MethodInfo found))
                return found;
            for (Type declaring = type; declaring != null && found == null; declaring = declaring.BaseType)
                found = declaring.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
            return methods[(type, name, parameterCount)] = found;
        }

        /// <summary>Calls a script's message if it has one; what it throws is logged and the frame goes on.</summary>
        static void Call(Component target, string name, params object[] args)
        {
            if (!(target is MonoBehaviour))
                return;
            MethodInfo method = Find(target.GetType(), name, args.Length);
            try
            {
                method?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
    }
}
