// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): a scene graph with Unity's rules for names, hierarchy, activation, destruction and cloning.
// Scene and prefab data are not part of this project: an object marked IsPlaceholder stands for one that
// the absent scene data would hold, so Transform.Find makes a missing child and GetComponent adds a missing
// component (see Placeholder).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool Destroyed;
        string _name = "";
        public virtual string name { get => _name; set => _name = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.Destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) && IsNull(b) || ReferenceEquals(a, b) && !IsNull(a);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return go.Clone();
            if (original is Component c) return c.gameObject.Clone().GetComponent(c.GetType());
            throw new ArgumentException("The Object you want to instantiate is null.");
        }

        /// <summary>As in Unity, the object goes at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) EngineLoop.PendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.Destroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> Components = new List<Component>();
        public Transform transform { get; }
        public GameObject gameObject => this;
        public string tag = "Untagged";
        bool _activeSelf = true;
        /// <summary>Stand-in flag: the object stands for one that the absent scene or prefab data would hold.</summary>
        public bool IsPlaceholder;
        /// <summary>Stand-in flag: a prefab asset from Resources.Load; it takes no part in the player loop.</summary>
        public bool IsAsset;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            All.Add(this);
            transform = new Transform { GameObjectOf = this };
            Components.Add(transform);
        }

        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && !Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            var before = activeInHierarchy;
            _activeSelf = value;
            if (before != activeInHierarchy) EngineLoop.ActiveChanged(this, !before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = New(type);
            c.GameObjectOf = this;
            Components.Add(c);
            if (IsPlaceholder) Placeholder.Setup(c);
            if (c is Behaviour b) EngineLoop.Register(b);
            return c;
        }

        public T GetComponent<T>() where T : class => GetComponent(typeof(T)) as T;

        public Component GetComponent(Type type)
        {
            var found = Components.FirstOrDefault(c => type.IsInstanceOfType(c));
            if (found != null || !IsPlaceholder || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return found;
            if (Placeholder.OptionalComponents.Contains(type) && EngineLoop.Current != null && EngineLoop.Current.gameObject == this) return null;
            return AddComponent(type);
        }

        public T[] GetComponents<T>() where T : class => Components.OfType<T>().ToArray();

        internal void RemoveComponent(Component c)
        {
            if (c is Behaviour b) EngineLoop.Unregister(b);
            c.Destroyed = true;
            Components.Remove(c);
        }

        internal void DestroyNow()
        {
            if (Destroyed) return;
            if (activeInHierarchy) EngineLoop.ActiveChanged(this, false);
            foreach (Transform child in transform) child.gameObject.DestroyNow();
            foreach (var c in Components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.AwakeCalled) EngineLoop.Send(mb, "OnDestroy");
                RemoveComponent(c);
            }
            transform.DetachFromParent();
            Destroyed = true;
            All.Remove(this);
        }

        internal GameObject Clone()
        {
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(this, map, true);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component src) CopyFields(src, (Component)pair.Value, map);
            foreach (var c in copy.AllComponents().ToArray())
                if (c is Behaviour b) EngineLoop.Register(b);
            return copy;
        }

        internal IEnumerable<Component> AllComponents()
        {
            foreach (var c in Components) yield return c;
            foreach (Transform child in transform)
                foreach (var c in child.gameObject.AllComponents()) yield return c;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, bool root)
        {
            var copy = new GameObject(root ? src.name + "(Clone)" : src.name)
            {
                IsPlaceholder = src.IsPlaceholder, tag = src.tag, _activeSelf = src._activeSelf
            };
            map[src] = copy;
            map[src.transform] = copy.transform;
            copy.transform.CopyLocal(src.transform);
            foreach (var c in src.Components)
            {
                if (c is Transform) continue;
                var cc = New(c.GetType());
                cc.GameObjectOf = copy;
                copy.Components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in src.transform)
                CloneTree(child.gameObject, map, false).transform.AttachTo(copy.transform);
            return copy;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        yield return f;
        }

        /// <summary>As Unity's serialiser does, a new component's serialised arrays, lists and strings are empty, never null.</summary>
        static Component New(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            foreach (var f in SerializedFields(type))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType == typeof(string)) f.SetValue(c, "");
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
            return c;
        }

        /// <summary>Copies what Unity serialises: public fields and [SerializeField] ones, with references into the cloned tree remapped.</summary>
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Transform) return;
            foreach (var f in SerializedFields(src.GetType()))
                f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (value is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }

    /// <summary>
    /// Stand-in rules for objects whose scene data is absent. A placeholder makes a missing child on Find and
    /// adds a missing component on GetComponent, except where the object's own scripts only probe for
    /// something optional while running: such component types and child names are listed here by the host.
    /// </summary>
    public static class Placeholder
    {
        public static readonly HashSet<Type> OptionalComponents = new HashSet<Type>();
        public static Func<string, bool> IsOptionalChild = name => false;
        /// <summary>Gives a component added to a placeholder the data its prefab would hold, before its Awake.</summary>
        public static Action<Component> Setup = component => { };
    }

    public class Component : Object
    {
        internal GameObject GameObjectOf;
        public GameObject gameObject => GameObjectOf;
        public override string name { get => GameObjectOf.name; set => GameObjectOf.name = value; }
        public Transform transform => GameObjectOf.transform;
        public string tag => GameObjectOf.tag;
        public T GetComponent<T>() where T : class => GameObjectOf.GetComponent<T>();
        public Component GetComponent(Type type) => GameObjectOf.GetComponent(type);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool AwakeCalled, Started, EnabledSent;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy && AwakeCalled) EngineLoop.SetEnabledState(mb, value);
            }
        }

        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> Coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            Coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in Coroutines) co.Done = true;
            Coroutines.Clear();
        }
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> _children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        float _localAngle;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var pos = position;
            var angle = WorldAngle;
            var scale = lossyScale;
            var wasActive = gameObject.activeInHierarchy;
            DetachFromParent();
            AttachTo(newParent);
            if (worldPositionStays)
            {
                position = pos;
                _localAngle = angle - (newParent == null ? 0 : newParent.WorldAngle);
                var ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (wasActive != gameObject.activeInHierarchy) EngineLoop.ActiveChanged(gameObject, !wasActive);
        }

        static float Div(float a, float b) => b == 0 ? a : a / b;

        internal void AttachTo(Transform newParent)
        {
            _parent = newParent;
            newParent?._children.Add(this);
        }

        internal void DetachFromParent()
        {
            _parent?._children.Remove(this);
            _parent = null;
        }

        internal void CopyLocal(Transform src)
        {
            localPosition = src.localPosition;
            localScale = src.localScale;
            _localAngle = src._localAngle;
        }

        float WorldAngle => _localAngle + (_parent == null ? 0 : _parent.WorldAngle);

        public Vector3 lossyScale
        {
            get
            {
                if (_parent == null) return localScale;
                var p = _parent.lossyScale;
                return new Vector3(localScale.x * p.x, localScale.y * p.y, localScale.z * p.z);
            }
        }

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => Quaternion.Euler(0, 0, WorldAngle);
            set => _localAngle = value.zAngle - (_parent == null ? 0 : _parent.WorldAngle);
        }

        public void Rotate(float x, float y, float z) => _localAngle += z;
        public void Rotate(Vector3 axis, float angle) => _localAngle += axis.z * angle;
        /// <summary>Only read in the editor's edit mode, which this stand-in never runs.</summary>
        public bool hasChanged;

        Vector3 TransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var a = WorldAngle * Math.PI / 180;
            float x = p.x * s.x, y = p.y * s.y;
            return position + new Vector3((float)(x * Math.Cos(a) - y * Math.Sin(a)), (float)(x * Math.Sin(a) + y * Math.Cos(a)), p.z * s.z);
        }

        Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var a = -WorldAngle * Math.PI / 180;
            var d = p - position;
            float x = (float)(d.x * Math.Cos(a) - d.y * Math.Sin(a)), y = (float)(d.x * Math.Sin(a) + d.y * Math.Cos(a));
            return new Vector3(Div(x, s.x), Div(y, s.y), Div(d.z, s.z));
        }

        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];
        public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();

        /// <summary>Finds a descendant by a path of child names. A placeholder makes what is missing (see Placeholder).</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                var next = t._children.FirstOrDefault(c => c.name == part);
                if (next == null)
                {
                    if (!t.gameObject.IsPlaceholder) return null;
                    if (Placeholder.IsOptionalChild(part) && EngineLoop.Current != null && EngineLoop.Current.gameObject == gameObject) return null;
                    var child = new GameObject(part) { IsPlaceholder = true, IsAsset = t.gameObject.IsAsset };
                    child.transform.AttachTo(t);
                    next = child.transform;
                }
                t = next;
            }
            return t;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }
}
