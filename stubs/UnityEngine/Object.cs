// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and the hierarchy. No drawing.
// Destroyed objects equal null; Instantiate copies a whole hierarchy and points references inside it at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj, float t = 0f) => FrameRunner.ScheduleDestroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Marks the root of the target's hierarchy as kept even when the target is a child;
            // Unity warns and keeps nothing unless the target is on a root object.
            if (go != null) go.transform.root.gameObject.kept = true;
        }

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, null, false);
        /// <summary>
        /// The rotation argument is ignored, since Quaternion here holds no rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, null, position, true);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Clone(original, parent, position, true);

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        /// <summary>
        /// Searches components only, so asking for GameObject gives an empty array, whereas Unity
        /// returns the active game objects.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type) =>
            FrameRunner.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).Cast<Object>().ToArray();

        static T Clone<T>(T original, Transform parent, Vector3? position, bool worldPosition) where T : Object
        {
            if (!(original is GameObject) && !(original is Component))
            {
                Object asset = (Object)original.MemberwiseClone();
                asset.name = original.name + "(Clone)";
                return (T)asset;
            }
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = CopyObject(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (copy.activeInHierarchy) FrameRunner.Activate(copy);
            return (T)map[original];
        }

        static GameObject CopyObject(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = copy;
            Transform from = source.transform, to = copy.transform;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;
            foreach (Component c in source.components.Skip(1))
                map[c] = copy.AddComponentQuietly(c.GetType());
            foreach (Transform child in from.children)
                CopyObject(child.gameObject, map).transform.SetParent(to, false);
            return copy;
        }

        // Copies what Unity would serialize: public (or [SerializeField]) fields of plain values, object references,
        // arrays and lists; references into the copied hierarchy point at the copies.
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Class-typed fields other than arrays and lists keep what the new component's
                    // constructor set, and arrays are copied shallowly; Unity copies
                    // [Serializable] class values in full.
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    Type ft = f.FieldType;
                    object value = f.GetValue(from);
                    if (ft.IsValueType || ft == typeof(string)) f.SetValue(to, value);
                    else if (typeof(Object).IsAssignableFrom(ft)) f.SetValue(to, Remap(value, map));
                    else if (ft.IsArray && value != null)
                    {
                        var array = (Array)((Array)value).Clone();
                        for (int i = 0; i < array.Length; i++) array.SetValue(Remap(array.GetValue(i), map), i);
                        f.SetValue(to, array);
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && value != null)
                    {
                        var list = (IList)Activator.CreateInstance(ft);
                        foreach (object o in (IList)value) list.Add(Remap(o, map));
                        f.SetValue(to, list);
                    }
                }
        }

        static object Remap(object value, Dictionary<object, object> map) =>
            value != null && map.TryGetValue(value, out object copy) ? copy : value;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, asset;
        public bool activeSelf { get; internal set; } = true;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            // Every game object gets a RectTransform, where Unity gives objects outside UI a plain
            // Transform.
            components.Add(new RectTransform { owner = this });
            FrameRunner.Register(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            bool was = activeInHierarchy;
            if (!value && was) FrameRunner.Deactivate(this);
            activeSelf = value;
            if (value && activeInHierarchy && !asset) FrameRunner.Activate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Component c = AddComponentQuietly(type);
            if (!asset && !FrameRunner.loading && activeInHierarchy && c is MonoBehaviour mb) FrameRunner.Wake(mb);
            return c;
        }
        internal Component AddComponentQuietly(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, found, includeInactive);
            return found.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> found, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform.children) Collect(child.gameObject, found, includeInactive);
        }

        public bool CompareTag(string t) => tag == t;
        /// <summary>
        /// Matches the whole name only; Unity's Find also accepts a path of names split by '/'.
        /// </summary>
        public static GameObject Find(string name) => FrameRunner.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => FrameRunner.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so changing it sends no OnEnable or OnDisable, unlike Unity's enabled
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => FrameRunner.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = FrameRunner.FindMethod(GetType(), methodName, Type.EmptyTypes);
            // A name with no matching method throws a NullReferenceException here, where Unity
            // logs that the coroutine couldn't be started.
            return FrameRunner.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }
        public void StopCoroutine(string methodName) => FrameRunner.StopCoroutines(c => c.owner == this && c.methodName == methodName);
        public void StopCoroutine(Coroutine routine) => FrameRunner.StopCoroutines(c => c == routine);
        public void StopCoroutine(IEnumerator routine) => FrameRunner.StopCoroutines(c => c.routine == routine);
        public void StopAllCoroutines() => FrameRunner.StopCoroutines(c => c.owner == this);

        public void Invoke(string methodName, float time) => FrameRunner.Invoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => FrameRunner.Invoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => FrameRunner.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => FrameRunner.CancelInvoke(this, methodName);
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        internal Vector2 sizeDelta;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
        /// <summary>
        /// With no rotation, world and local points differ only by the parents' scale and offset.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }
        public Vector3 TransformPoint(Vector3 p) => position + Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 d = p - position, s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
        }
        public void SetAsLastSibling() { if (parentTransform != null) { parentTransform.children.Remove(this); parentTransform.children.Add(this); } }
        public void SetAsFirstSibling() { if (parentTransform != null) { parentTransform.children.Remove(this); parentTransform.children.Insert(0, this); } }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public new Vector2 sizeDelta { get { return base.sizeDelta; } set { base.sizeDelta = value; } }
        /// <summary>
        /// Assumes the pivot is at the centre; Unity's rect depends on the pivot.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
        /// <summary>
        /// Equals the local position, whereas Unity measures it from the anchors.
        /// </summary>
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
    }
}
