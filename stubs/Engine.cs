/*
 * Stand-in for Unity's player loop, for the host (example/ and tests/) to drive: it builds the scene
 * of a build index from the code registered for it, runs frames of 1/60 s with fixed steps of 0.02 s
 * of scaled time, sends the scripts their messages by name, runs coroutines and repeated invokes,
 * moves rigidbodies and reports trigger overlaps. Its state is static, as the engine's is.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        public const float FixedStep = 0.02f;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double resumeAt;
            public int frame;
        }

        private class Invoke
        {
            public MonoBehaviour owner;
            public MethodInfo method;
            public double next;
            public float rate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static double time;
        internal static int activeScene;
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<Invoke> invokes = new List<Invoke>();
        private static readonly HashSet<GameObject> doomed = new HashSet<GameObject>();
        private static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
        private static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        private static readonly List<Action> clicks = new List<Action>();
        private static int? sceneToLoad;
        private static double fixedTime;
        private static int frame;

        public static bool QuitRequested { get; internal set; }

        /// <summary>Registers the code that builds the scene of a build index.</summary>
        public static void Register(int buildIndex, Action build)
        {
            scenes[buildIndex] = build;
        }

        /// <summary>Clears everything, kept objects too, loads a scene and runs its first frame, as pressing Play does.</summary>
        public static void Begin(int buildIndex)
        {
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            doomed.Clear();
            touching.Clear();
            keysNext.Clear();
            keysDown.Clear();
            clicks.Clear();
            axes.Clear();
            sceneToLoad = null;
            time = fixedTime = 0;
            Time.timeScale = 1;
            QuitRequested = false;
            Load(buildIndex);
            Frame();
        }

        /// <summary>Makes an object that stays out of the scene until Instantiate puts a copy in.</summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, false);
        }

        /// <summary>Sets a field of a component, private ones too, as loading a scene does.</summary>
        public static void Set(Object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        public static void Press(KeyCode key)
        {
            keysNext.Add(key);
        }

        /// <summary>A UI click, made in the next frame's Update, as the event system does.</summary>
        public static void Click(Action click)
        {
            clicks.Add(click);
        }

        public static void Hold(string axis, float value)
        {
            axes[axis] = value;
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            frame++;
            keysDown = keysNext;
            keysNext = new HashSet<KeyCode>();
            time += FrameTime * Time.timeScale;

            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }

            while (fixedTime + FixedStep <= time + 1e-6)
            {
                fixedTime += FixedStep;
                Time.deltaTime = FixedStep;
                SendAll("FixedUpdate");
                Step();
            }

            Time.deltaTime = FrameTime * Time.timeScale;
            SendAll("Update");
            clicks.ToList().ForEach(click => click());
            clicks.Clear();

            // A repeat due several times within one frame is called once, as frames are the finest grain here.
            foreach (var invoke in invokes.ToList().Where(i => time >= i.next && i.owner.gameObject.activeSelf))
            {
                while (invoke.next <= time)
                {
                    invoke.next += invoke.rate;
                }
                invoke.method.Invoke(invoke.owner, null);
            }

            foreach (var routine in routines.ToList().Where(r => r.frame < frame && time >= r.resumeAt))
            {
                if (routines.Contains(routine))
                {
                    Resume(routine);
                }
            }

            foreach (var gameObject in doomed)
            {
                Remove(gameObject);
            }
            doomed.Clear();

            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                Load(index);
            }
        }

        internal static IEnumerable<GameObject> Active()
        {
            return objects.Where(g => g.activeSelf).ToList();
        }

        internal static void LoadScene(int buildIndex)
        {
            sceneToLoad = buildIndex;
        }

        internal static void Destroy(GameObject gameObject)
        {
            doomed.Add(gameObject);
        }

        internal static void Awake(GameObject gameObject)
        {
            // An object that is inactive when it is made or loaded never gets Awake here, not even
            // once it is activated. Unity wakes it on first activation.
            if (gameObject.activeSelf)
            {
                foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    Send(behaviour, "Awake");
                }
            }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Resume(routine);
        }

        internal static void StopRoutines(GameObject gameObject)
        {
            routines.RemoveAll(r => r.owner.gameObject == gameObject);
        }

        internal static void Repeat(MonoBehaviour owner, string methodName, float delay, float rate)
        {
            var method = owner.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            invokes.Add(new Invoke { owner = owner, method = method, next = time + delay, rate = rate });
        }

        private static void Load(int buildIndex)
        {
            foreach (var gameObject in objects.Where(g => !g.kept).ToList())
            {
                Remove(gameObject);
            }

            int first = objects.Count;
            activeScene = buildIndex;
            scenes[buildIndex]();
            Console.WriteLine($"[scene] loaded build index {buildIndex}");

            foreach (var gameObject in objects.Skip(first).ToList())
            {
                Awake(gameObject);
            }
        }

        private static void Remove(GameObject gameObject)
        {
            objects.Remove(gameObject);
            StopRoutines(gameObject);
            invokes.RemoveAll(i => i.owner.gameObject == gameObject);
        }

        private static void Resume(Routine routine)
        {
            routine.frame = frame;
            if (!routine.steps.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            // Only WaitForSeconds delays a routine. Any other yielded value just waits one frame,
            // a yielded IEnumerator included, which Unity would run as a nested coroutine.
            routine.resumeAt = time + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Active().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        }

        private static void SendAll(string message)
        {
            foreach (var behaviour in Behaviours().Where(b => b.started))
            {
                Send(behaviour, message);
            }
        }

        private static void Send(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            if (behaviour.gameObject.activeSelf)
            {
                behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, arguments);
            }
        }

        /// <summary>One physics step: gravity, motion, then trigger messages to the moving bodies.</summary>
        private static void Step()
        {
            var active = Active();
            var bodies = active.Select(g => g.GetComponent<Rigidbody>()).Where(b => b != null).ToList();
            var triggers = active.SelectMany(g => g.components).OfType<BoxCollider>().Where(c => c.isTrigger).ToList();
            var overlaps = new HashSet<(BoxCollider, BoxCollider)>();

            foreach (var body in bodies)
            {
                if (body.useGravity)
                {
                    body.velocity += new Vector3(0, -9.81f * FixedStep, 0);
                }
                body.transform.position += body.velocity * FixedStep;
            }

            foreach (var body in bodies)
            {
                var own = body.GetComponent<BoxCollider>();
                // Trigger messages go only to the behaviours on the moving body's object. No
                // OnTriggerExit is ever sent. Unity sends trigger messages to the trigger's object
                // as well, and sends OnTriggerExit when the overlap ends.
                foreach (var trigger in triggers.Where(t => own != null && t.gameObject != body.gameObject && own.Overlaps(t)))
                {
                    overlaps.Add((own, trigger));
                    foreach (var behaviour in body.gameObject.components.OfType<MonoBehaviour>().ToList())
                    {
                        if (!touching.Contains((own, trigger)))
                        {
                            Send(behaviour, "OnTriggerEnter", trigger);
                        }
                        Send(behaviour, "OnTriggerStay", trigger);
                    }
                }
            }
            touching = overlaps;
        }
    }
}
