/*
 * Stand-in for Unity's object model: Object (deferred Destroy, "fake null" after destruction,
 * Instantiate of a whole hierarchy with its components), GameObject (Find rules, active state,
 * components, layers), Component, Behaviour and the attributes the scripts use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { if (!IsNull(obj)) Host.destroyQueue.Add(obj); }
        public static void DestroyObject(Object obj) { Destroy(obj); }
        internal virtual void DestroyNow() { destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else go.keepOnLoad = true;
        }

        /// <summary>
        /// Only a GameObject or a Component is cloned here; any other Object, such as a Material or
        /// Mesh, ends in a NullReferenceException, unlike Unity, which can instantiate any Object.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject go) return (T)(Object)go.Clone();
            Component c = original as Component;
            GameObject clone = c.gameObject.Clone();
            return (T)(Object)clone.components[c.gameObject.components.IndexOf(c)];
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object clone = Instantiate(original);
            Transform t = clone as GameObject != null ? ((GameObject)clone).transform : ((Component)clone).transform;
            t.position = position;
            t.rotation = rotation;
            return clone;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keepOnLoad;
        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Host.roots.Add(this);
            foreach (Type t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Host.Activate(this);
            else if (was && !activeInHierarchy) Host.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            c.OnAdded();
            if (c is MonoBehaviour mb && activeInHierarchy && !Host.building) Host.Wake(mb);
            return c;
        }
        void Attach(Component c) { c.gameObject = this; components.Add(c); Host.Register(c); }

        public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }
        /// <summary>
        /// includeInactive defaults to true in this stub, so inactive children are included;
        /// Unity's overload without the argument leaves them out.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = true)
        {
            return transform.Subtree().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in Host.roots.ToList())
                {
                    if (root.name != parts[0] || !root.activeInHierarchy) continue;
                    Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject root in Host.roots.ToList())
                foreach (Transform t in root.transform.Subtree())
                    if (t.name == name && t.gameObject.activeInHierarchy) return t.gameObject;
            return null;
        }

        internal GameObject Clone()
        {
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = Host.building;
            Host.building = true;
            GameObject clone = CloneInto(null, map);
            Host.building = wasBuilding;
            clone.name = name + "(Clone)";
            clone.transform.position = transform.position;
            clone.transform.rotation = transform.rotation;
            foreach (Component c in map.Values.OfType<Component>()) c.Remap(map);
            if (clone.activeInHierarchy && !Host.building) Host.Activate(clone);
            return clone;
        }

        GameObject CloneInto(Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(name, transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.layer = layer;
            go.active = active;
            map[this] = go;
            map[transform] = go.transform;
            transform.CopyTo(go.transform);
            if (parent != null) go.transform.SetParentLocal(parent);
            foreach (Component c in components.Where(c => !(c is Transform) && !c.destroyed))
            {
                Component copy = c.CloneFor(go);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in transform.children.ToList()) child.gameObject.CloneInto(go.transform, map);
            return go;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            bool wasActive = activeInHierarchy;
            foreach (Transform child in transform.children.ToList()) child.gameObject.DestroyNow();
            if (wasActive) Host.Deactivate(this);
            foreach (Component c in components) c.destroyed = true;
            destroyed = true;
            transform.SetParentLocal(null);
            Host.roots.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        internal virtual void OnAdded() { }
        internal virtual void OnDeactivated() { }
        internal virtual Component CloneFor(GameObject go)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = go;
            c.CloneState();
            return c;
        }
        internal virtual void CloneState() { }
        internal void Remap(Dictionary<Object, Object> map)
        {
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    Object v = f.GetValue(this) as Object;
                    if (!ReferenceEquals(v, null) && map.TryGetValue(v, out Object nv)) f.SetValue(this, nv);
                }
        }
        internal override void DestroyNow()
        {
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                // Only enabling sends OnEnable here; disabling sends no OnDisable, unlike Unity,
                // which calls OnDisable when an enabled Behaviour on an active object is disabled.
                if (value && this is MonoBehaviour mb && gameObject.activeInHierarchy) Host.Send(mb, "OnEnable");
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    /// <summary>
    /// The required type is ignored in this stub; Unity adds the required component when the script
    /// is added.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
