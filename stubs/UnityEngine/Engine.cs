// Stand-in for the Unity engine's player loop (the host program, not rebuilt here). The host
// (the example, or a test) drives it: Engine.Step / Run advance frames, Pause sends
// OnApplicationPause, Reset destroys every object for a fresh start.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UniRx;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        public const float FrameTime = 1f / 60;

        static Engine()
        {
            // Delay and Interval measure time on the engine's clock, as they do in a running game.
            Scheduler.DefaultSchedulers.TimeBasedOperations = new EngineClockScheduler();
        }

        public static void Run(float seconds, float deltaTime = FrameTime)
        {
            for (double end = Time.now + seconds - 1e-6; Time.now < end;) Step(deltaTime);
        }

        /// <summary>
        /// FixedUpdate runs exactly once per step whatever deltaTime is, whereas Unity runs it zero
        /// or more times per frame at Time.fixedDeltaTime.
        /// </summary>
        public static void Step(float deltaTime = FrameTime)
        {
            Time.frameCount++;
            // timeScale is not applied: deltaTime always equals unscaledDeltaTime and
            // WaitForSeconds counts unscaled time. Unity multiplies deltaTime by timeScale and
            // scales WaitForSeconds.
            Time.deltaTime = Time.unscaledDeltaTime = deltaTime;
            Time.now += deltaTime;
            foreach (var b in Behaviours().Where(b => !b.started).ToList())
            {
                b.started = true;
                if (b.Send("Start") is IEnumerator routine) b.StartCoroutine(routine);
            }
            Send("FixedUpdate");
            Resume(w => w is WaitForFixedUpdate);
            Send("Update");
            Resume(w => w == null || w is WaitForSeconds || w is Coroutine);
            Send("LateUpdate");
            Resume(w => w is WaitForEndOfFrame, true);
            while (destroyQueue.Count > 0)
            {
                var o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        public static void Pause(bool paused)
        {
            foreach (var b in Behaviours().ToList()) b.Send("OnApplicationPause", paused);
        }

        public static void Reset()
        {
            foreach (var o in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(o);
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            Time.frameCount = 0;
            Time.now = 0;
        }

        static IEnumerable<MonoBehaviour> Behaviours() => Components(false).OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled);

        internal static IEnumerable<Component> Components(bool includeInactive) =>
            objects.Where(o => !o.dying && (includeInactive || o.activeInHierarchy)).SelectMany(o => o.components).Where(c => !c.dying).ToList();

        static void Send(string message)
        {
            foreach (var b in Behaviours().ToList())
                if (b.isActiveAndEnabled) b.Send(message);
        }

        internal static void DestroyNow(Object o)
        {
            // Destroying a Transform destroys its GameObject here, whereas Unity refuses to
            // destroy a Transform and logs an error.
            if (o is Transform t) o = t.gameObject;
            if (o is null || o.dying) return;
            o.dying = true;
            if (o is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.Skip(1).ToList()) DestroyNow(c);
                go.destroyed = go.transform.destroyed = true;
                go.transform.parentTransform?.children.Remove(go.transform);
                objects.Remove(go);
                return;
            }
            if (o is MonoBehaviour b)
            {
                b.Deactivate();
                if (b.awoken) b.Send("OnDestroy");
                coroutines.Where(c => c.owner == b).ToList().ForEach(c => c.done = true);
            }
            o.destroyed = true;
        }

        internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false, false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Skip(1)) map[c] = copy.AddComponent(c.GetType());
            foreach (var child in source.transform.children)
            {
                var cc = Clone(child.gameObject, map);
                cc.transform.SetParent(copy.transform, false);
                cc.SetActive(child.gameObject.activeSelf, true);
            }
            return copy;
        }

        // Copies what Unity would serialize: engine objects (remapped into the copy), plain values,
        // strings and enums.
        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Fields of other types are not copied, such as Vector3, arrays, lists and
            // [Serializable] classes, though Unity copies them.
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    var v = f.GetValue(from);
                    if (v is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(to, mapped);
                    else if (v is Object || f.FieldType.IsPrimitive || f.FieldType.IsEnum || v is string) f.SetValue(to, v);
                }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Resume(Func<object, bool> phase, bool sameFrame = false)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || !phase(c.waitingFor) || (!sameFrame && c.yieldFrame >= Time.frameCount)) continue;
                if (c.waitingFor is WaitForSeconds && Time.now < c.resumeAt - 1e-5) continue;
                if (c.waitingFor is Coroutine other && !other.done) continue;
                Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                // Deactivating the owner's GameObject leaves its coroutines running here, whereas
                // Unity stops them.
                if (c.owner == null) { c.done = true; break; }
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; break; }
                if (!more)
                {
                    c.stack.Pop();
                    c.done = c.stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitingFor = top.Current;
                c.yieldFrame = Time.frameCount;
                if (c.waitingFor is WaitForSeconds w) c.resumeAt = Time.now + w.seconds;
                break;
            }
        }

        // The main-thread scheduler, with Now read off the engine's clock.
        class EngineClockScheduler : IScheduler, ISchedulerPeriodic, ISchedulerQueueing
        {
            static readonly DateTimeOffset start = DateTimeOffset.UtcNow;
            public DateTimeOffset Now => start.AddSeconds(Time.now);
            public IDisposable Schedule(Action action) => Scheduler.MainThread.Schedule(action);
            public IDisposable Schedule(TimeSpan dueTime, Action action) => Scheduler.MainThread.Schedule(dueTime, action);
            public IDisposable SchedulePeriodic(TimeSpan period, Action action) => ((ISchedulerPeriodic)Scheduler.MainThread).SchedulePeriodic(period, action);
            public void ScheduleQueueing<T>(ICancelable cancel, T state, Action<T> action) => ((ISchedulerQueueing)Scheduler.MainThread).ScheduleQueueing(cancel, state, action);
        }
    }

    public static class Time
    {
        internal static double now;
        public static int frameCount { get; internal set; }
        public static float time => (float)now;
        public static float unscaledTime => (float)now;
        public static float fixedTime => (float)now;
        /// <summary>
        /// realtimeSinceStartup, fixedTime and unscaledTime all read the simulated clock. In Unity,
        /// realtimeSinceStartup follows the wall clock and fixedTime advances in fixed steps.
        /// </summary>
        public static float realtimeSinceStartup => (float)now;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }
}
