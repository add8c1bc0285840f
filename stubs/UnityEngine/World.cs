// Stand-in for the Unity engine: the player loop (frames, lifecycle messages, coroutines, destruction, scene loading).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class World
    {
        public const float FrameTime = 1f / 60f;

        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        public static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
        public static readonly List<(string name, AsyncOperation operation)> PendingLoads = new List<(string, AsyncOperation)>();

        private static readonly List<Object> tracked = new List<Object>();
        private static readonly List<(Object target, double time)> destroyQueue = new List<(Object, double)>();

        public static bool DeferWake;
        public static bool InFixedStep;
        public static bool Quit;

        public static void Track(Object obj) => tracked.Add(obj);

        /// <summary>Removes by reference: a destroyed object equals null and every other destroyed object.</summary>
        public static void RemoveRef<T>(this List<T> list, T item) where T : class => list.RemoveAll(x => ReferenceEquals(x, item));

        /// <summary>Forgets every object without a message, as a fresh start of the player.</summary>
        public static void Clear()
        {
            foreach (var obj in tracked)
            {
                obj.destroyed = true;
            }

            tracked.Clear();
            Objects.Clear();
            Behaviours.Clear();
            Coroutines.Clear();
            Scenes.Clear();
            Assets.Clear();
            PendingLoads.Clear();
            destroyQueue.Clear();
            DeferWake = false;
            Quit = false;
        }

        public static void Wake(GameObject go)
        {
            if (DeferWake || !go.activeInHierarchy)
            {
                return;
            }

            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToArray())
            {
                WakeComponent(behaviour);
                if (!go.activeInHierarchy)
                {
                    return;
                }
            }

            foreach (var child in go.transform.children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        public static void WakeComponent(MonoBehaviour behaviour)
        {
            if (behaviour.destroyed)
            {
                return;
            }

            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                behaviour.SendMessage("Awake");
            }

            if (!behaviour.destroyed && behaviour.gameObject.activeInHierarchy && behaviour.enabled && !behaviour.isEnabledState)
            {
                behaviour.isEnabledState = true;
                behaviour.SendMessage("OnEnable");
            }
        }

        /// <summary>The hierarchy under go stopped being active: OnDisable, and its coroutines end.</summary>
        public static void Sleep(GameObject go)
        {
            foreach (var body in go.components.OfType<Rigidbody2D>())
            {
                body.velocity = Vector2.zero;
            }

            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToArray())
            {
                SleepComponent(behaviour);
                StopCoroutines(behaviour);
            }

            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Sleep(child.gameObject);
                }
            }
        }

        public static void SleepComponent(MonoBehaviour behaviour)
        {
            if (behaviour.isEnabledState)
            {
                behaviour.isEnabledState = false;
                behaviour.SendMessage("OnDisable");
            }
        }

        private static void StopCoroutines(MonoBehaviour behaviour)
        {
            foreach (var coroutine in Coroutines)
            {
                if (coroutine.owner == behaviour)
                {
                    coroutine.done = true;
                }
            }
        }

        public static void Destroy(Object target, float delay)
        {
            if (target == null)
            {
                return;
            }

            destroyQueue.Add((target, delay <= 0 ? double.MinValue : Time.time + delay));
        }

        public static void DestroyNow(Object target)
        {
            if (target == null)
            {
                return;
            }

            switch (target)
            {
                case GameObject go:
                    if (go.activeInHierarchy)
                    {
                        Sleep(go);
                    }

                    SendDestroy(go);
                    go.transform.SetParentSilently(null);
                    break;
                case MonoBehaviour behaviour:
                    SleepComponent(behaviour);
                    StopCoroutines(behaviour);
                    if (behaviour.awoken)
                    {
                        behaviour.SendMessage("OnDestroy");
                    }

                    Forget(behaviour);
                    break;
                case Component component when !(component is Transform):
                    Forget(component);
                    break;
                // A Transform reaches this case and is only flagged destroyed, where Unity refuses
                // to destroy a Transform and logs an error.
                default:
                    target.destroyed = true;
                    break;
            }
        }

        private static void SendDestroy(GameObject go)
        {
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToArray())
            {
                behaviour.SendMessage("OnDestroy");
            }

            foreach (var child in go.transform.children.ToArray())
            {
                SendDestroy(child.gameObject);
            }

            foreach (var component in go.components.ToArray())
            {
                Forget(component);
            }

            go.destroyed = true;
            Objects.RemoveRef(go);
        }

        private static void Forget(Component component)
        {
            component.destroyed = true;
            if (component is MonoBehaviour behaviour)
            {
                StopCoroutines(behaviour);
                Behaviours.RemoveRef(behaviour);
            }

            if (!(component is Transform))
            {
                component.gameObject.components.RemoveRef(component);
            }
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad (the newest first), then builds the scene.</summary>
        public static void LoadScene(string name)
        {
            foreach (var go in Objects.Where(o => o.transform.parent == null && !o.persistent).Reverse().ToArray())
            {
                DestroyNow(go);
            }

            Time.levelLoadTime = Time.time;

            if (!Scenes.TryGetValue(name, out var build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
                return;
            }

            var before = Objects.Count;
            DeferWake = true;
            try
            {
                build();
            }
            finally
            {
                DeferWake = false;
            }

            var created = Objects.Skip(before).ToList();
            foreach (var go in created.Where(o => o.transform.parent == null || !created.Contains(o.transform.parent.gameObject)))
            {
                Wake(go);
            }
        }

        public static void Frame()
        {
            Time.BeginFrame();
            var loads = PendingLoads.ToArray();
            PendingLoads.Clear();
            foreach (var load in loads)
            {
                LoadScene(load.name);
                load.operation.isDone = true;
            }

            while (Time.fixedTimeValue + Time.fixedDeltaTime <= Time.time + 1e-5)
            {
                Time.fixedTimeValue += Time.fixedDeltaTime;
                InFixedStep = true;
                Call("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                InFixedStep = false;
            }

            // Start runs only after the fixed steps, and Call skips behaviours that have not
            // started, so one added before this frame gets no FixedUpdate until the next frame; in
            // Unity, Start comes before the first FixedUpdate.
            foreach (var behaviour in Behaviours.ToArray())
            {
                if (behaviour.isEnabledState && !behaviour.started && !behaviour.destroyed)
                {
                    behaviour.started = true;
                    behaviour.SendMessage("Start");
                }
            }

            // No LateUpdate is sent after Update, unlike Unity's player loop.
            Call("Update");
            RunCoroutines(false);
            RunCoroutines(true);

            var due = destroyQueue.Where(e => e.time <= Time.time).ToArray();
            destroyQueue.RemoveAll(e => e.time <= Time.time);
            foreach (var entry in due)
            {
                DestroyNow(entry.target);
            }

            Input.EndFrame();
        }

        private static void Call(string message)
        {
            foreach (var behaviour in Behaviours.ToArray())
            {
                if (behaviour.isEnabledState && behaviour.started && !behaviour.destroyed)
                {
                    behaviour.SendMessage(message);
                }
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (var coroutine in Coroutines.ToArray())
            {
                if (coroutine.owner.destroyed)
                {
                    coroutine.done = true;
                }

                if (coroutine.IsReady(endOfFrame))
                {
                    coroutine.Step();
                }
            }

            Coroutines.RemoveAll(c => c.done);
        }

        public static void SendToAll(string message, params object[] args)
        {
            foreach (var behaviour in Behaviours.ToArray())
            {
                if (!behaviour.destroyed)
                {
                    behaviour.SendMessage(message, args);
                }
            }
        }

        public static void QuitApplication()
        {
            SendToAll("OnApplicationQuit");
            foreach (var go in Objects.Where(o => o.transform.parent == null).Reverse().ToArray())
            {
                DestroyNow(go);
            }

            Quit = true;
        }
    }
}
