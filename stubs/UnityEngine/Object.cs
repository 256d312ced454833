// Stand-in for the Unity engine (UnityEngine.Object, GameObject, Component, Behaviour): a plain
// object and component model that runs the project's MonoBehaviours. Not the engine: no
// rendering, no physics, no input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string name_;
        internal bool destroyed_;

        public virtual string name
        {
            get { return name_; }
            set { name_ = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed_;
            bool bNull = b is null || b.destroyed_;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : (other == null && destroyed_);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Unity's Object.ToString gives the name followed by the type in parentheses; this stub
        /// gives the name alone.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void Destroy(Object obj)
        {
            if (!(obj is null)) Host.DestroyAtFrameEnd(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad_ = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Host.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                T found = go.GetComponent<T>();
                if (found != null) return found;
            }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is null) throw new ArgumentException("The Object to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // An asset (a material): a copy of its values.
            if (source == null) return (T)original.MemberwiseClone();
            GameObject clone = GameObject.Clone(source);
            if (original is GameObject) return (T)(Object)clone;
            int index = source.components_.IndexOf((Component)(Object)original);
            return (T)(Object)clone.components_[index];
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components_ = new List<Component>();
        internal bool activeSelf_ = true;
        internal bool keepOnLoad_;
        internal bool isAsset_;
        private readonly Transform transform_;

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            isAsset_ = isAsset;
            // Unity gives a GameObject made with new a plain Transform; this stub gives every
            // GameObject a RectTransform.
            transform_ = new RectTransform();
            Attach(transform_);
            Host.Register(this);
        }

        public Transform transform { get { return transform_; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelf_; } }
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed_) return false;
                for (Transform t = transform_; t != null; t = t.parent)
                {
                    if (!t.gameObject.activeSelf_ || t.gameObject.isAsset_) return false;
                }
                return true;
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        private Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (activeInHierarchy) Host.Activate(component);
            return component;
        }

        private void Attach(Component component)
        {
            component.gameObject_ = this;
            component.name = name;
            components_.Add(component);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components_)
            {
                if (!c.destroyed_ && c is T t) return t;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(transform_, found, includeInactive);
            return found.ToArray();
        }

        private static void Collect<T>(Transform t, List<T> found, bool includeInactive)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            found.AddRange(t.gameObject.components_.Where(c => !c.destroyed_).OfType<T>());
            foreach (Transform child in t.children_) Collect(child, found, includeInactive);
        }

        public void SetActive(bool value)
        {
            if (activeSelf_ == value) return;
            bool before = activeInHierarchy;
            activeSelf_ = value;
            bool after = activeInHierarchy;
            if (before != after) Host.ActiveChanged(this, after);
        }

        /// <summary>
        /// Unity's Find also reads a name containing '/' as a path down the hierarchy; this stub
        /// only compares the whole name, so such a path matches only an object whose name is
        /// exactly that text.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Host.SceneObjects().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, as an unknown tag simply matches no
        /// object, unlike Unity, which throws for a tag missing from its tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Host.SceneObjects().FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        /// <summary>
        /// Copies a hierarchy with its components' field values, references inside the hierarchy
        /// pointing at their copies, as Unity's Instantiate does.
        /// </summary>
        internal static GameObject Clone(GameObject source)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, null, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            if (root.activeInHierarchy) Host.ActiveChanged(root, true);
            return root;
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeSelf_ = false;
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyFrom(source.transform);
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (Component c in source.components_)
            {
                if (c is Transform || c.destroyed_) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children_.ToList())
            {
                CloneTree(child.gameObject, copy.transform, map);
            }
            copy.activeSelf_ = source.activeSelf_;
            return copy;
        }

        /// <summary>
        /// Unity's Instantiate copies only serialized fields (public ones, or those marked
        /// SerializeField) and leaves the others as the new instance's own initialisers set them;
        /// this stub copies every instance field, public or private, of each type below Component.
        /// Read-only fields declared in UnityEngine types are the only ones skipped.
        /// </summary>
        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && f.DeclaringType.Namespace == "UnityEngine") continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        /// <summary>
        /// A field's value in the clone: a reference inside the hierarchy points at its copy, and
        /// arrays, lists, dictionaries and the project's [Serializable] classes and structs are
        /// copied, their references pointing so too, as Unity copies serialized values.
        /// </summary>
        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Events.UnityEventBase e) return e.CloneWith(d => Remap(d, map));
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; array.Rank == 1 && i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IDictionary dictionary)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry entry in dictionary) copy.Add(entry.Key, CopyValue(entry.Value, map));
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            // A field holding an instance of a type not marked [Serializable] keeps pointing at
            // the same instance in the clone, while Unity would not copy such a field and would
            // leave it as the new component's initialiser set it.
            if (value == null || value is Delegate || value.GetType().Assembly == typeof(object).Assembly
                || !value.GetType().IsDefined(typeof(SerializableAttribute), false)) return value;
            object clone = ShallowCopy(value);
            CopyFields(value, clone, map);
            return clone;
        }

        private static object ShallowCopy(object value)
        {
            return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
        }

        /// <summary>
        /// A listener of a cloned event, calling the clone's components where it called the
        /// source's: directly, or through the captured variables of a lambda.
        /// </summary>
        private static Delegate Remap(Delegate call, Dictionary<Object, Object> map)
        {
            object target = RemapTarget(call.Target, map);
            return target == call.Target ? call : Delegate.CreateDelegate(call.GetType(), target, call.Method);
        }

        private static object RemapTarget(object target, Dictionary<Object, Object> map)
        {
            if (target is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : target;
            if (target == null || !target.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false)) return target;
            object closure = ShallowCopy(target);
            foreach (FieldInfo f in closure.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                f.SetValue(closure, RemapTarget(f.GetValue(closure), map));
            }
            return closure;
        }
    }

    public class Component : Object
    {
        internal GameObject gameObject_;

        public GameObject gameObject { get { return gameObject_; } }
        public Transform transform { get { return gameObject_.transform; } }

        public override string name
        {
            get { return gameObject_ != null ? gameObject_.name : base.name; }
            set { if (gameObject_ != null) gameObject_.name = value; else base.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject_.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject_.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool enabled_ = true;
        internal bool awoken_;
        internal bool enabledCalled_;
        internal bool started_;

        public bool enabled
        {
            get { return enabled_; }
            set
            {
                if (enabled_ == value) return;
                enabled_ = value;
                Host.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return enabled_ && gameObject.activeInHierarchy; } }
    }
}
