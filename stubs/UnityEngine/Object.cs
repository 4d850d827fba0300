// Stand-in for the Unity engine: objects, components and the scene they live in. It draws nothing;
// it keeps the objects and runs their scripts the way Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name;
        public virtual string name { get { return _name; } set { _name = value; } }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static Object Instantiate(Object original) { return GameObject.Clone(original, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return GameObject.Clone(original, go => { go.transform.position = position; go.transform.rotation = rotation; });
        }

        public static void Destroy(Object obj)
        {
            // Destroy acts at once here and accepts only a GameObject, so passing a component
            // fails the cast; Unity defers destruction to the end of the frame and, given a
            // component, removes just that component.
            GameObject go = (GameObject)obj;
            go.destroyed = true;
            go.transform.parent?.children.Remove(go.transform);
            foreach (Transform child in go.transform.children.ToList()) Destroy(child.gameObject);
            foreach (Component c in go.components) c.destroyed = true;
            GameObject.scene.Remove(go);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            ((GameObject)obj).keep = true;
        }

        // Components of the given type on active scene objects; prefab assets are not in the scene.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab, keep;
        bool active = true;
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform), false);
            scene.Add(this);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy && Engine.building == 0) Engine.Wake(this, true);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T), true); }

        internal Component AddComponent(Type type, bool wake)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (wake && Engine.building == 0 && activeInHierarchy) Engine.Wake(c, false);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        // This object and its descendants; inactive objects are left out, disabled components are not.
        public T[] GetComponentsInChildren<T>()
        {
            if (!activeInHierarchy) return new T[0];
            return components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched here too, whereas Unity's GetComponentInParent returns
            // components only on active GameObjects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null) { Engine.Send(this, methodName, new[] { value }, false); }

        // Clones the original's hierarchy: components with their serialized fields, references into
        // the hierarchy pointed at the clone's matching objects. setup runs before the clone wakes.
        internal static Object Clone(Object original, Action<GameObject> setup)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, null, map);
            root.transform.position = source.transform.position;
            root.transform.rotation = source.transform.rotation;
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Transform || !(pair.Key is Component)) continue;
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Only arrays get fresh copies through Remap, so any other reference, such
                        // as a List field, is shared between original and clone; public fields
                        // marked NonSerialized are copied too. Unity's Instantiate serializes
                        // Lists and serializable classes into new objects and leaves NonSerialized
                        // fields at their defaults.
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly)
                            f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
                    }
                }
            }
            setup?.Invoke(root);
            if (Engine.building == 0 && root.activeInHierarchy) Engine.Wake(root, false);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name) { layer = source.layer, active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null) go.transform.Attach(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            foreach (Component c in source.components)
            {
                if (!(c is Transform)) map[c] = go.AddComponent(c.GetType(), false);
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object && map.TryGetValue((Object)value, out mapped)) return mapped;
            Array array = value as Array;
            if (array == null) return value;
            Array copy = (Array)array.Clone();
            for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                bool was = m_Enabled;
                m_Enabled = value;
                // Turning enabled off calls nothing here, where Unity sends OnDisable.
                if (value && !was && awoken && gameObject.activeInHierarchy) Engine.Call(this, "OnEnable", null, false);
            }
        }

        internal bool live { get { return !destroyed && m_Enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
        public static void print(object message) { Debug.Log(message); }
    }

    // Rotations about z alone and no scale: the game is 2D.
    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation;

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
            set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Transform parent { get { return _parent; } set { SetParent(value); } }

        // The world position and rotation stay.
        public void SetParent(Transform parent)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            Attach(parent);
            position = p;
            rotation = r;
        }

        internal void Attach(Transform parent)
        {
            _parent?.children.Remove(this);
            _parent = parent;
            parent?.children.Add(this);
        }
    }
}
