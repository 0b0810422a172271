// Stand-in for what the Unity player does around the scripts: scene loading, the frame loop
// (Start, FixedUpdate, Update, coroutines, end-of-frame destroys), messages called by name, and
// Instantiate's copy of a hierarchy. Not part of Unity's API: the example and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Engine
    {
        public const float FrameStep = 0.05f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Action> frameHooks = new List<Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), Action<Behaviour, object[]>> methods = new Dictionary<(Type, string, int), Action<Behaviour, object[]>>();
        internal static bool building;
        internal static double scaledTime;
        internal static string activeScene = "", pendingScene;
        static int frame;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Ends the running game: every object goes, and progress is read anew from dataPath.</summary>
        public static void Reset(string dataPath)
        {
            foreach (var g in roots.ToList()) DestroyNow(g);
            coroutines.Clear();
            doomed.Clear();
            pendingScene = null;
            Time.timeScale = 1;
            Application.persistentDataPath = dataPath;
        }

        /// <summary>Loads a scene at once, as the player does for the first scene.</summary>
        public static void Load(string scene)
        {
            pendingScene = scene;
            EndOfFrame();
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / FrameStep); n > 0; n--) Frame();
        }

        public static void Frame()
        {
            frame++;
            // Each frame advances by the fixed 0.05 s times timeScale. Unity's deltaTime is the
            // measured time of the last frame, so it varies.
            Time.deltaTime = FrameStep * Time.timeScale;
            scaledTime += Time.deltaTime;
            var live = Live();
            foreach (var b in live.Where(Runs).Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            // FixedUpdate runs exactly once per frame here. Unity runs it zero or more times per
            // frame, as often as its fixed timestep (0.02 s by default) requires.
            foreach (var b in live) if (Runs(b) && b.started) Send(b, "FixedUpdate");
            foreach (var b in live) if (Runs(b) && b.started) Send(b, "Update");
            foreach (var hook in frameHooks.ToList()) hook();
            foreach (var c in coroutines.ToList())
            {
                if (!c.owner.gameObject || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (!c.done && c.frame < frame && scaledTime >= c.resumeAt - 1e-4) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            EndOfFrame();
        }

        /// <summary>Sends OnApplicationQuit to every active behaviour, as the player does on exit.</summary>
        public static void Quit()
        {
            foreach (var b in Live()) Send(b, "OnApplicationQuit");
        }

        /// <summary>Marks a built object as a prefab asset: outside the scene, never awake, found by no lookup.</summary>
        public static GameObject MakeTemplate(GameObject g)
        {
            g.template = true;
            return g;
        }

        /// <summary>The k-th active object (from 1) with this name, in hierarchy order.</summary>
        public static GameObject Find(string name, int k = 1) =>
            All().Where(g => g.activeInHierarchy && g.name == name).ElementAtOrDefault(k - 1);

        public static IEnumerable<GameObject> All() => roots.ToList().SelectMany(g => g.Tree());

        /// <summary>Sends a message to every behaviour of an object, as physics does with trigger and collision messages.</summary>
        public static void SendMessage(GameObject g, string method, object arg)
        {
            foreach (var b in g.components.OfType<Behaviour>().ToList()) Send(b, method, arg);
        }

        /// <summary>The behaviours on objects active in the hierarchy, in hierarchy order.</summary>
        static List<Behaviour> Live()
        {
            var live = new List<Behaviour>();
            foreach (var root in roots.ToList()) Collect(root, live);
            return live;
        }

        static void Collect(GameObject g, List<Behaviour> live)
        {
            if (!g.self || g.template) return;
            foreach (var c in g.components) if (c is Behaviour b) live.Add(b);
            foreach (var child in g.transform.children) Collect(child.gameObject, live);
        }

        static IEnumerable<Behaviour> Behaviours(IEnumerable<GameObject> objects) =>
            objects.SelectMany(g => g.components).OfType<Behaviour>();

        static bool Runs(Behaviour b) => !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;

        internal static void Wake(IEnumerable<GameObject> objects, Component only = null)
        {
            var list = Behaviours(objects.Where(g => g.activeInHierarchy)).Where(b => only == null || b == only).ToList();
            foreach (var b in list.Where(b => !b.awoken && b.gameObject.activeInHierarchy))
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (var b in list) if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void Send(Behaviour b, string name, params object[] args)
        {
            var key = (b.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var call)) methods[key] = call = Compile(b.GetType(), name, args.Length);
            if (call == null || b.destroyed) return;
            try
            {
                call(b, args);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in " + b.GetType().Name + "." + name + ": " + e);
            }
        }

        /// <summary>A fast call of the instance method name, public or not, as Unity binds its messages.</summary>
        static Action<Behaviour, object[]> Compile(Type type, string name, int argCount)
        {
            MethodInfo method = null;
            for (var t = type; t != null && method == null; t = t.BaseType)
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            if (method == null) return null;
            var target = Expression.Parameter(typeof(Behaviour));
            var args = Expression.Parameter(typeof(object[]));
            var parameters = method.GetParameters().Select((p, i) =>
                Expression.Convert(Expression.ArrayIndex(args, Expression.Constant(i)), p.ParameterType));
            var body = Expression.Call(Expression.Convert(target, method.DeclaringType), method, parameters);
            return Expression.Lambda<Action<Behaviour, object[]>>(body, target, args).Compile();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.frame = frame;
            if (!c.routine.MoveNext())
            {
                c.done = true;
                return;
            }
            // Only WaitForSeconds delays the resume. Any other yielded value resumes on the next
            // frame after Update, including a Coroutine or WaitForEndOfFrame. Unity instead waits
            // for a yielded Coroutine to finish and resumes WaitForEndOfFrame at the end of the
            // frame.
            c.resumeAt = scaledTime + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
        }

        internal static GameObject Root(Object o)
        {
            var t = (o as GameObject ?? ((Component)o).gameObject).transform;
            while (t.parentT != null) t = t.parentT;
            return t.gameObject;
        }

        internal static void DestroyLater(Object o) => doomed.Add(o);

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            // Destroying here only marks objects and unlinks them. No OnDisable or OnDestroy
            // reaches their behaviours, also when a scene load removes them, unlike Unity, which
            // calls both.
            if (o is GameObject g)
            {
                foreach (var child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in g.components) c.destroyed = true;
                if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
                else roots.Remove(g);
            }
            else if (o is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (o is Component c)
            {
                // A single component is removed without its OnDestroy being called, unlike Unity.
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        static void EndOfFrame()
        {
            Flush();
            if (pendingScene == null) return;
            var scene = pendingScene;
            pendingScene = null;
            foreach (var g in roots.Where(r => !r.keep).ToList()) DestroyNow(g);
            var kept = roots.ToList();
            activeScene = scene;
            building = true;
            try
            {
                scenes[scene]();
            }
            finally
            {
                building = false;
            }
            Wake(roots.Except(kept).SelectMany(g => g.Tree()).ToList());
            Flush();
        }

        static void Flush()
        {
            foreach (var o in doomed.ToList()) DestroyNow(o);
            doomed.Clear();
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(source, map);
            foreach (var pair in map.Where(p => p.Key is Component)) CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (parent != null) parent.children.Add(copy.transform);
            else roots.Add(copy);
            copy.transform.parentT = parent;
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            if (!building && copy.activeInHierarchy) Wake(copy.Tree());
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform)
            {
                self = source.self, tag = source.tag, layer = source.layer
            };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Skip(1))
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var child in source.transform.children)
            {
                var t = CopyTree(child.gameObject, map).transform;
                t.parentT = copy.transform;
                copy.transform.children.Add(t);
            }
            return copy;
        }

        /// <summary>Copies the fields that Unity serializes: public ones and [SerializeField] ones.</summary>
        static void CopyFields(object source, object copy, Dictionary<Object, Object> map)
        {
            for (var t = source.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly && Copyable(f.FieldType))
                        f.SetValue(copy, CopyValue(f.GetValue(source), map));
        }

        static bool Copyable(Type t) =>
            t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray && Copyable(t.GetElementType()))
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Copyable(t.GetGenericArguments()[0]))
            || (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t));

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                case string _:
                case ValueType _:
                    return value;
                case Object o:
                    return map.TryGetValue(o, out var inside) ? inside : o;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList l:
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (var item in l) list.Add(CopyValue(item, map));
                    return list;
            }
            var copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
