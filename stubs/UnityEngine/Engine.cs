// Stand-in for the Unity engine's player loop (not Unity's code). A host (the example or a test)
// drives it: Reset, Run the clock, and Touch / Stay / Part to report the contacts that Unity's
// physics would find. Messages (Awake, OnEnable, Start, FixedUpdate, Update, OnDisable, contacts)
// are called by name through reflection, public or private, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        // Build index to scene name, set by the host.
        public static string[] BuildScenes = new string[0];

        // Every line given to Debug.Log since the last Reset.
        public static readonly List<string> Log = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static long frame;
        static string pendingScene;
        internal static Scene activeScene;

        // Floats read as the decimals they are written as (0.02f as 0.02), so long runs keep whole frames.
        internal static double Now => frame * (double)(decimal)FrameTime;

        // How far a change begun at start has come, 0 to 1, over duration seconds of the clock.
        internal static float Progress(float start, float duration)
        {
            double done = duration <= 0 ? 1 : (Now - start) / duration;
            return done > 1 - 1e-4 ? 1 : (float)Math.Max(done, 0);
        }

        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            kept.Clear();
            Log.Clear();
            frame = 0;
            pendingScene = null;
            activeScene = default;
            BuildScenes = new string[0];
            Input.Reset();
            Resources.Reset();
            SceneManager.Reset();
        }

        // Runs the player loop in fixed frames for the given seconds of the engine's clock.
        public static void Run(float seconds)
        {
            double end = Now + (double)(decimal)seconds - 1e-6;
            while (Now < end) Frame();
        }

        public static void Touch(GameObject a, GameObject b) => Contact(a, b, "Enter");
        public static void Stay(GameObject a, GameObject b) => Contact(a, b, "Stay");
        public static void Part(GameObject a, GameObject b) => Contact(a, b, "Exit");

        static void Frame()
        {
            frame++;
            for (var waiting = Behaviours(mb => !mb.started); waiting.Count > 0; waiting = Behaviours(mb => !mb.started))
                foreach (MonoBehaviour mb in waiting)
                    if (mb.live && !mb.started)
                    {
                        mb.started = true;
                        Send(mb, "Start");
                    }
            EachStarted("FixedUpdate");
            // Moves each active object by its velocity only; unlike Unity, no gravity, drag or
            // collision acts on a Rigidbody2D here.
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy && go.GetComponent<Rigidbody2D>() is Rigidbody2D body)
                    go.transform.position += (Vector3)body.velocity * FrameTime;
            EachStarted("Update");
            foreach (Routine r in routines.ToArray())
                if (!r.done && frame >= r.resumeFrame && Now >= r.due - 1e-6 && (r.waitFor == null || r.waitFor.done))
                    Step(r);
            foreach (Object o in doomed.ToArray()) DestroyNow(o);
            doomed.Clear();
            if (pendingScene != null) LoadPending();
            Input.EndFrame();
        }

        static List<MonoBehaviour> Behaviours(Func<MonoBehaviour, bool> which) =>
            objects.ToArray().SelectMany(go => go.components.ToArray()).OfType<MonoBehaviour>().Where(mb => mb.live && which(mb)).ToList();

        static void EachStarted(string message)
        {
            foreach (MonoBehaviour mb in Behaviours(mb => mb.started))
                if (mb.live) Send(mb, message);
        }

        // Awake on first activation, OnEnable / OnDisable when the behaviour goes live or stops
        // being live; switching its object off stops its coroutines.
        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) Refresh(mb);
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void Refresh(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (mb.gameObject.activeInHierarchy && !mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            bool live = mb.enabled && mb.gameObject.activeInHierarchy;
            if (live && !mb.live)
            {
                mb.live = true;
                Send(mb, "OnEnable");
            }
            else if (!live && mb.live)
            {
                mb.live = false;
                Send(mb, "OnDisable");
            }
            if (!mb.gameObject.activeInHierarchy) StopRoutines(mb);
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = found;
        }

        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo method = FindMethod(mb.GetType(), message, args.Length);
            if (method == null) return;
            // An exception in a message is rethrown to the host with its own stack trace and ends
            // the run; Unity logs it and goes on with the frame.
            try
            {
                method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        static void Contact(GameObject a, GameObject b, string phase)
        {
            Collider2D ca = EnabledCollider(a), cb = EnabledCollider(b);
            if (!a.activeInHierarchy || !b.activeInHierarchy || ca == null || cb == null) return;
            bool trigger = ca.isTrigger || cb.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            object forA = trigger ? cb : new Collision2D(cb), forB = trigger ? ca : new Collision2D(ca);
            foreach (MonoBehaviour mb in a.components.OfType<MonoBehaviour>().ToArray()) Send(mb, message, forA);
            foreach (MonoBehaviour mb in b.components.OfType<MonoBehaviour>().ToArray()) Send(mb, message, forB);
        }

        static Collider2D EnabledCollider(GameObject go) => go.components.OfType<Collider2D>().FirstOrDefault(c => c.enabled);

        // ---- coroutines ----

        class Routine : Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public long resumeFrame;
            public double due;
            public Coroutine waitFor;
            public string name;
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body, string name = null)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                // Logged as a plain line, and null is returned; Unity reports this case as an
                // error.
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Routine { owner = owner, body = body, name = name };
            routines.Add(r);
            Step(r);
            return r;
        }

        internal static void StopRoutine(MonoBehaviour owner, IEnumerator body) =>
            routines.RemoveAll(r => r.owner == owner && r.body == body && (r.done = true));

        internal static void StopRoutines(MonoBehaviour owner, string name = null) =>
            routines.RemoveAll(r => r.owner == owner && (name == null || r.name == name) && (r.done = true));

        static void Step(Routine r)
        {
            bool more;
            try
            {
                // A coroutine that throws is removed and the exception leaves Run; Unity logs it
                // and stops only that coroutine.
                more = r.body.MoveNext();
            }
            catch
            {
                r.done = true;
                routines.Remove(r);
                throw;
            }
            if (!more)
            {
                r.done = true;
                routines.Remove(r);
                return;
            }
            r.resumeFrame = frame + 1;
            r.due = r.body.Current is WaitForSeconds wait ? Now + wait.seconds : 0;
            r.waitFor = r.body.Current as Coroutine;
        }

        // ---- objects ----

        internal static T Find<T>() where T : Object
        {
            foreach (GameObject go in objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T found && !c.destroyed) return found;
            return null;
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj) doomed.Add(obj);
        }

        // At the end of a frame; iTween also uses it to replace a running tween at once.
        internal static void DestroyNow(Object obj)
        {
            if (obj == null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
                kept.Remove(go);
                return;
            }
            var component = (Component)obj;
            if (component is MonoBehaviour mb)
            {
                if (mb.live) Send(mb, "OnDisable");
                if (mb.awoken) Send(mb, "OnDestroy");
                mb.live = false;
                StopRoutines(mb);
            }
            component.destroyed = true;
            component.gameObject.components.Remove(component);
        }

        internal static void Keep(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            kept.Add(go);
        }

        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original, null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.localRotation = rotation;
            Refresh(copy);
            return copy;
        }

        internal static GameObject Clone(GameObject original) =>
            Clone(original, original.transform.localPosition, original.transform.localRotation);

        static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag, active = original.active };
            var from = (RectTransform)original.transform;
            var to = (RectTransform)copy.transform;
            to.SetParent(parent);
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.localRotation = from.localRotation;
            to.pivot = from.pivot;
            to.sizeDelta = from.sizeDelta;
            foreach (Component c in original.components)
                if (!(c is Transform)) copy.components.Add(c.CopyTo(copy));
            foreach (Transform child in from.children) Copy(child.gameObject, to);
            return copy;
        }

        // ---- scenes ----

        internal static void LoadScene(string name) => pendingScene = name;

        static void LoadPending()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !kept.Contains(go)) DestroyNow(go);
            // A name missing from BuildScenes still loads here, with build index -1; Unity refuses
            // to load a scene that is not in the build settings.
            activeScene = new Scene(name, Array.IndexOf(BuildScenes, name));
            SceneManager.Loaded(activeScene);
        }
    }
}
