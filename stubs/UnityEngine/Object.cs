// Stand-in for the Unity engine (UnityEngine): scene objects, components and scripts, with only the
// members that the game's scripts and the host call. Not the engine; Engine.cs is the host's side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int count;
        readonly int id = ++count;
        internal bool destroyed;

        public string name { get; set; }

        public int GetInstanceID() => id;

        // A destroyed object equals null and tests false, as in Unity.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => id;

        public static void Destroy(Object obj, float t = 0) => Engine.doomed.Add((obj, Time.time + t));

        internal virtual void Remove() => destroyed = true;

        public static T[] FindObjectsOfType<T>() =>
            Engine.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>
        /// Copies the hierarchy with its components' fields; references into it, also inside lists,
        /// point at the copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = Clone(original, map);
            clone.name += "(Clone)";
            object Remap(object value)
            {
                if (value is IList list && value.GetType().IsGenericType)
                {
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        copy.Add(Remap(item));
                    }
                    return copy;
                }
                return value != null && map.TryGetValue(value, out object c) ? c : value;
            }
            // Every instance field declared below Component is copied here, private and
            // unserialised fields included. Unity copies only serialised fields.
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
            {
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key)));
                    }
                }
            }
            clone.transform.SetParent(parent);
            Engine.scene.AddRange(map.Values.OfType<GameObject>());
            // Only Awake is called here. Unity also calls OnEnable on the active copies.
            foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy))
            {
                Engine.Call(b, "Awake");
            }
            return clone;
        }

        static GameObject Clone(GameObject original, Dictionary<object, object> map)
        {
            var clone = new GameObject(original.name, false) { tag = original.tag };
            clone.SetActive(original.activeSelf);
            map[original] = clone;
            foreach (Component c in original.components)
            {
                map[c] = c == original.transform ? clone.transform : clone.Attach((Component)Activator.CreateInstance(c.GetType()));
            }
            foreach (Transform child in original.transform.children)
            {
                Clone(child.gameObject, map);
            }
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool join)
        {
            this.name = name;
            transform = Attach(new Transform());
            if (join)
            {
                Engine.scene.Add(this);
            }
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// This only sets the flag. Unity also calls OnEnable or OnDisable on the scripts when the
        /// active state in the hierarchy changes, and Awake on the first activation.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string t) => tag == t;

        internal T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = Attach(new T());
            if (c is MonoBehaviour b && activeInHierarchy)
            {
                Engine.Call(b, "Awake");
            }
            return c;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Where(c => c.gameObject.activeInHierarchy)
                .Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public T GetComponentInParent<T>() where T : class =>
            GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();

        /// <summary>Calls the named method, private ones included, on every script of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(b, methodName, value == null ? new object[0] : new[] { value });
            }
        }

        internal override void Remove()
        {
            base.Remove();
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Remove();
            }
            components.ForEach(c => c.destroyed = true);
            transform.SetParent(null);
            Engine.scene.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() where T : class => gameObject.GetComponentInParent<T>();

        internal override void Remove()
        {
            base.Remove();
            gameObject.components.Remove(this);
        }
    }

    /// <summary>Position is the parent's position plus localPosition; rotation and scale are not applied.</summary>
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                SetParent(value);
                position = p;
            }
        }

        internal void SetParent(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void Translate(Vector3 translation) => localPosition += translation;
        /// <summary>
        /// relativeTo is ignored and the angles are simply summed, while Unity composes the
        /// rotation in the chosen space.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo) => localEulerAngles += eulers;
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin, offsetMax;
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// This is a plain field, so changing it calls neither OnEnable nor OnDisable, unlike
        /// Unity's property.
        /// </summary>
        public bool enabled = true;
        internal bool started;

        /// <summary>
        /// Returns nothing, while Unity returns a Coroutine handle that can be passed to
        /// StopCoroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
        public static void print(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
