// Stand-in for the Unity engine (not Unity's code): objects, components and the transform
// hierarchy, as far as the game's scripts use them. Engine.cs runs their messages and clock.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // Like Unity, a destroyed object counts as false in `if (obj)`.
        public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null) && !obj.destroyed;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Engine.QueueDestroy(obj);

        public static void DontDestroyOnLoad(Object target) => Engine.Keep(target);

        public static T FindObjectOfType<T>() where T : Object => Engine.Find<T>();

        /// <summary>
        /// Only a GameObject original is cloned here: for a Component, `as GameObject` yields null
        /// and that null goes to Engine.Clone, whereas Unity clones the component's GameObject and
        /// returns the copy's matching component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Engine.Clone(original as GameObject);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Engine.Clone(original, position, rotation);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            // Every GameObject gets a RectTransform in this stub, whereas Unity gives a plain
            // Transform to an object made with new GameObject().
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.Refresh(mb);
            return c;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects)
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb) Engine.Refresh(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);

        // Finds the (private) coroutine method by name, as Unity does for the string form; only
        // routines started this way stop by name.
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            object[] args = value == null ? new object[0] : new[] { value };
            var method = Engine.FindMethod(GetType(), methodName, args.Length);
            return Engine.StartRoutine(this, (IEnumerator)method.Invoke(this, args), methodName);
        }

        public void StopCoroutine(IEnumerator routine) => Engine.StopRoutine(this, routine);

        public void StopCoroutine(string methodName) => Engine.StopRoutines(this, methodName);

        public void StopAllCoroutines() => Engine.StopRoutines(this);

        internal override Component CopyTo(GameObject owner)
        {
            var copy = (MonoBehaviour)base.CopyTo(owner);
            copy.awoken = copy.started = copy.live = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        // The world position stays where it was, as Unity's parent setter and SetParent keep it.
        public void SetParent(Transform newParent)
        {
            // Only the world position is kept: localRotation and localScale stay as they were, so
            // world rotation and scale change with the new parent, whereas Unity's SetParent keeps
            // those too.
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = world;
            Engine.Refresh(gameObject);
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        Vector3 LossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.LossyScale, localScale);

        float WorldAngle => localRotation.eulerAngles.z + (parentTransform == null ? 0 : parentTransform.WorldAngle);

        // A 2D game: rotations turn about z only.
        static Vector3 Turn(Vector3 v, float degrees)
        {
            double a = degrees * Math.PI / 180;
            return new Vector3((float)(v.x * Math.Cos(a) - v.y * Math.Sin(a)), (float)(v.x * Math.Sin(a) + v.y * Math.Cos(a)), v.z);
        }

        Vector3 TransformPoint(Vector3 local) => position + Turn(Vector3.Scale(LossyScale, local), WorldAngle);

        Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 v = Turn(world - position, -WorldAngle), s = LossyScale;
            return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; }
    }
}
