// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform.
// Objects live in the stand-in's own scene (Engine); destroyed objects compare equal to null, Instantiate
// copies a hierarchy (remapping references inside it), SendMessage calls methods by reflection, and a
// placeholder GameObject (see Engine.MakePlaceholder) makes what the code asks of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastInstanceId;

        [NonSerialized] internal int m_InstanceID = System.Threading.Interlocked.Increment(ref lastInstanceId);
        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] string m_Name = "";

        public virtual string name {
            get { return m_Name; }
            set { m_Name = value; }
        }

        internal Object CloneShallow() {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceID = System.Threading.Interlocked.Increment(ref lastInstanceId);
            copy.m_Destroyed = false;
            return copy;
        }

        static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

        public static bool operator ==(Object a, Object b) {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public override bool Equals(object other) {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object)) return false;
            return this == o;
        }
        public override int GetHashCode() { return m_InstanceID; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        /// <summary>
        /// allowDestroyingAssets is ignored in this stub, and the object always goes to
        /// Engine.DestroyNow; Unity refuses to destroy an asset unless this flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) {
            if (IsNull(obj)) return;
            Engine.DestroyNow(obj);
        }
        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }

        public static void DontDestroyOnLoad(Object target) {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go != null) go.transform.root.gameObject.m_KeepOnLoad = true;
        }

        public static Object Instantiate(Object original) {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            return Cloner.Clone(original, null, null);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            return Cloner.Clone(original, position, rotation);
        }
        public static T Instantiate<T>(T original) where T : Object {
            return (T)Instantiate((Object)original);
        }

    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public enum Space
    {
        World = 0,
        Self = 1
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> m_Components = new List<Component>();
        [NonSerialized] internal bool m_Active = true;
        [NonSerialized] internal string m_Tag = "Untagged";
        [NonSerialized] internal int m_Layer;
        [NonSerialized] internal bool m_Placeholder;
        [NonSerialized] internal bool m_KeepOnLoad;
        // an asset (a prefab Resources or a bundle handed out): out of the scene, its behaviours do not run
        [NonSerialized] internal bool m_IsAsset;
        [NonSerialized] internal Transform m_Transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool register) {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (register) Engine.Register(this);
        }

        // A blank placeholder child of parent (an asset's children are assets too).
        internal static GameObject MakePlaceholderChild(string name, Transform parent) {
            GameObject go = new GameObject(name, !parent.gameObject.m_IsAsset);
            go.m_IsAsset = parent.gameObject.m_IsAsset;
            go.m_Placeholder = true;
            go.m_Layer = parent.gameObject.m_Layer;
            go.transform.SetParent(parent, false);
            return go;
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }

        public int layer { get { return m_Layer; } set { m_Layer = value; } }
        public string tag {
            get { return m_Tag; }
            // Any string is stored as the tag here, and null becomes "Untagged"; Unity rejects a
            // tag that is not defined in the project's tag list.
            set { m_Tag = value ?? "Untagged"; }
        }

        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy {
            get {
                if (m_Destroyed || !m_Active) return false;
                Transform p = m_Transform.m_Parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }
        public bool active {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value) {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            bool now = activeInHierarchy;
            if (was != now) Engine.ActivationChanged(this, now);
        }
        // ---- components
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type) {
            foreach (Component c in m_Components) {
                if (type.IsInstanceOfType(c)) return c;
            }
            // On a placeholder GameObject, a missing component of a makeable type is added and
            // returned; Unity returns null when no component of the type is attached.
            if (m_Placeholder && IsMakeable(type)) return AddComponent(type);
            return null;
        }

        internal Component FindComponent(Type type) {
            foreach (Component c in m_Components) {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        internal static bool IsMakeable(Type type) {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Transform)
                && !Engine.AddedByTheGame.Contains(type);
        }

        public T[] GetComponents<T>() {
            Component[] cs = GetComponents(typeof(T));
            T[] result = new T[cs.Length];
            for (int i = 0; i < cs.Length; i++) result[i] = (T)(object)cs[i];
            return result;
        }

        public Component[] GetComponents(Type type) {
            List<Component> found = new List<Component>();
            foreach (Component c in m_Components) {
                if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

        public Component GetComponentInChildren(Type type) {
            Component c = FindInChildren(this, type);
            // As in GetComponent, a placeholder adds the missing makeable component here, where
            // Unity would return null.
            if (c == null && m_Placeholder && IsMakeable(type)) return AddComponent(type);
            return c;
        }

        static Component FindInChildren(GameObject go, Type type) {
            if (!go.activeInHierarchy) return null;
            Component c = go.FindComponent(type);
            if (c != null) return c;
            foreach (Transform child in go.m_Transform.m_Children) {
                c = FindInChildren(child.gameObject, type);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) {
            Component[] cs = GetComponentsInChildren(typeof(T), includeInactive);
            T[] result = new T[cs.Length];
            for (int i = 0; i < cs.Length; i++) result[i] = (T)(object)cs[i];
            return result;
        }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) {
            List<Component> found = new List<Component>();
            CollectInChildren(this, type, includeInactive, found);
            return found.ToArray();
        }

        static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> found) {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components) {
                if (type.IsInstanceOfType(c)) found.Add(c);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) CollectInChildren(child.gameObject, type, includeInactive, found);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType) {
            return Engine.AddComponent(this, componentType);
        }

        public Component AddComponent(string className) {
            Type t = Engine.FindType(className);
            if (t == null) {
                Debug.LogError("AddComponent asking for invalid class name '" + className + "'");
                return null;
            }
            return AddComponent(t);
        }

        // ---- messages
        public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true, options); }
        public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false, options); }

        // ---- Unity-4 component shortcuts
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        // ---- finding
        public static GameObject Find(string name) {
            if (name == null) return null;
            if (name.IndexOf('/') < 0) {
                foreach (GameObject go in Engine.LiveObjects()) {
                    if (go.name == name && go.activeInHierarchy) return go;
                }
                return null;
            }
            bool rootOnly = name.StartsWith("/");
            string path = rootOnly ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? null : path.Substring(slash + 1);
            foreach (GameObject go in Engine.LiveObjects()) {
                if (go.name != first || (rootOnly && go.m_Transform.m_Parent != null)) continue;
                Transform found = rest == null ? go.m_Transform : go.m_Transform.FindPath(rest, false);
                if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        /// <summary>
        /// A tag that was never defined simply matches nothing and gives null in this stub, unlike
        /// Unity, which throws for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) {
            foreach (GameObject go in Engine.LiveObjects()) {
                if (go.m_Tag == tag && go.activeInHierarchy) return go;
            }
            return null;
        }

    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject != null ? m_GameObject.m_Transform : null; } }

        public override string name {
            get { return m_GameObject != null ? m_GameObject.name : base.name; }
            set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
        }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }

        // ---- Unity-4 component shortcuts
        public Collider collider { get { return m_GameObject.collider; } }
        public Renderer renderer { get { return m_GameObject.renderer; } }
        public Animation animation { get { return m_GameObject.animation; } }
        public ParticleSystem particleSystem { get { return m_GameObject.particleSystem; } }
        public ParticleEmitter particleEmitter { get { return m_GameObject.particleEmitter; } }
        public Camera camera { get { return m_GameObject.camera; } }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;

        public bool enabled {
            get { return m_Enabled; }
            set {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.EnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal bool m_OnEnableCalled;


        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) {
            return Engine.StartCoroutine(this, routine, null);
        }
        public Coroutine StartCoroutine(string methodName, object value) {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, value != null ? 1 : 0);
            if (m == null) m = Engine.FindMethod(GetType(), methodName, value != null ? 0 : 1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 1 ? new object[] { value } : new object[0];
            IEnumerator routine = (IEnumerator)m.Invoke(this, args);
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName, null); }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, null, routine); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, null, null); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return Engine.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        // ---- hierarchy
        public Transform parent {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p, bool worldPositionStays) {
            if (p == m_Parent) return;
            for (Transform t = p; t != null; t = t.m_Parent) {
                if (t == this) return;
            }
            bool was = gameObject.activeInHierarchy;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
            if (worldPositionStays) {
                position = pos;
                rotation = rot;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool now = gameObject.activeInHierarchy;
            if (was != now) Engine.ActivationChanged(gameObject, now);
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Transform root {
            get {
                Transform t = this;
                while (t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }

        public int childCount { get { return m_Children.Count; } }
        public int GetChildCount() { return m_Children.Count; }
        /// <summary>
        /// An out-of-range index throws the list's ArgumentOutOfRangeException here, where Unity
        /// raises its own "Transform child out of bounds" exception.
        /// </summary>
        public Transform GetChild(int index) { return m_Children[index]; }

        public void DetachChildren() {
            foreach (Transform child in m_Children.ToArray()) child.SetParent(null, true);
        }

        /// <summary>
        /// On a placeholder, a path part that names no existing child makes a new placeholder child
        /// instead of giving null as Unity does; a ".." above the root still gives null.
        /// </summary>
        public Transform Find(string name) { return FindPath(name, gameObject.m_Placeholder); }
        public Transform FindChild(string name) { return Find(name); }

        internal Transform FindPath(string path, bool make) {
            if (path == null) return null;
            Transform current = this;
            foreach (string part in path.Split('/')) {
                if (part.Length == 0) continue;
                Transform next = null;
                if (part == "..") {
                    next = current.m_Parent;
                } else {
                    foreach (Transform child in current.m_Children) {
                        if (child.name == part) { next = child; break; }
                    }
                    if (next == null && make) next = GameObject.MakePlaceholderChild(part, current).transform;
                }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

        // ---- local values
        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        // ---- world values, through the parent chain
        public Vector3 position {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }
        public Vector3 lossyScale {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Matrix4x4 localToWorldMatrix {
            get {
                Matrix4x4 local = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
                return m_Parent == null ? local : m_Parent.localToWorldMatrix * local;
            }
        }
        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

        public Vector3 TransformPoint(Vector3 position) {
            Vector3 p = m_LocalRotation * Vector3.Scale(m_LocalScale, position) + m_LocalPosition;
            return m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position) {
            Vector3 p = m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
            p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(Div(p.x, m_LocalScale.x), Div(p.y, m_LocalScale.y), Div(p.z, m_LocalScale.z));
        }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        // ---- moving
        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo) {
            if (relativeTo == Space.World) position += translation;
            else position += TransformDirection(translation);
        }
        public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }
        public void Rotate(Vector3 eulerAngles, Space relativeTo) {
            Quaternion q = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle) {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        // Unity-4 forms: the angle is in radians; the axis is in world space, or local space for RotateAroundLocal.
        public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation; }
        public void RotateAroundLocal(Vector3 axis, float angle) { m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis); }

        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(dir, worldUp);
        }
    }

    // ---- attributes the scripts put on their classes and fields
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
