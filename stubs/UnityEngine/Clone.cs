// Stand-in for the Unity engine: Object.Instantiate. A GameObject (or a component's GameObject) is copied
// with its whole hierarchy; each component's serialized fields (public or [SerializeField], of types Unity
// serializes) are copied, engine components copy their own state, and references that point inside the
// copied hierarchy are remapped to the copies. Awake/OnEnable then run on the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null) {
                Object copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = go ?? comp.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyObjects(source, null, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map)) {
                Component from = pair.Key as Component;
                if (from != null) CopyFields(from, (Component)pair.Value, map);
            }
            // A placeholder's copy is a placeholder: what its components left unset gets blanks, as when they were added.
            foreach (Object copy in new List<Object>(map.Values)) {
                Component c = copy as Component;
                if (c != null && !(c is Transform) && c.m_GameObject.m_Placeholder) Engine.FillPlaceholder(c);
            }
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            Register(root);
            Wake(root);
            return go != null ? (Object)root : map[comp];
        }

        static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<Object, Object> map) {
            GameObject dst = new GameObject(src.name, false);
            dst.m_Active = src.m_Active;
            dst.m_Tag = src.m_Tag;
            dst.m_Layer = src.m_Layer;
            dst.m_Placeholder = src.m_Placeholder;
            map[src] = dst;
            map[src.transform] = dst.transform;
            Transform t = dst.transform;
            t.m_LocalPosition = src.transform.m_LocalPosition;
            t.m_LocalRotation = src.transform.m_LocalRotation;
            t.m_LocalScale = src.transform.m_LocalScale;
            if (parent != null) {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            foreach (Component c in src.m_Components) {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = dst;
                dst.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.m_Children) {
                if (!child.m_Destroyed) CopyObjects(child.gameObject, t, map);
            }
            return dst;
        }

        static void Register(GameObject go) {
            Engine.Register(go);
            foreach (Transform child in go.transform.m_Children) Register(child.gameObject);
        }

        static void Wake(GameObject go) {
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            Collect(go, all);
            foreach (MonoBehaviour mb in all) Engine.Adopt(mb);
            foreach (MonoBehaviour mb in all) {
                if (!mb.m_Destroyed && mb.m_GameObject != null && mb.m_GameObject.activeInHierarchy) {
                    Engine.EnabledChanged(mb);
                    if (!mb.m_Enabled) Engine.Awake(mb);
                }
            }
        }

        static void Collect(GameObject go, List<MonoBehaviour> all) {
            foreach (Component c in go.m_Components) {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) all.Add(mb);
            }
            foreach (Transform child in go.transform.m_Children) Collect(child.gameObject, all);
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType) {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (t == typeof(Transform)) continue;
                    if (!engine) {
                        if (f.IsInitOnly) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                        if (!Serializable(f.FieldType)) continue;
                    }
                    f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, engine));
                }
            }
        }

        static bool Serializable(Type t) {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsAbstract || t.IsInterface || t.IsGenericType) return false;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object value, Type declared, Dictionary<Object, Object> map, bool engine) {
            // A null field stays null in the copy here, whereas Unity's serializer gives a
            // serialized null array or List an empty one and a null field of a [Serializable]
            // class a new instance.
            if (value == null) return null;
            Object uo = value as Object;
            if (uo != null) {
                Object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            Array array = value as Array;
            if (array != null) {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), t.GetElementType(), map, engine), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(CopyValue(item, t.GetGenericArguments()[0], map, engine));
                return list;
            }
            if (t.Assembly == typeof(Object).Assembly || engine) return value;
            if (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)) {
                // nested serializable objects are copied seven levels deep at most, as Unity does
                if (depth >= 7) return null;
                depth++;
                try {
                    return CopySerializable(value, t, map);
                } finally {
                    depth--;
                }
            }
            return value;
        }

        [ThreadStatic] static int depth;

        static object CopySerializable(object value, Type t, Dictionary<Object, Object> map) {
            object copy = t.IsValueType ? value : Activator.CreateInstance(t, true);
            if (t.IsValueType) {
                // boxed copy: remap any engine references inside
                copy = System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(value);
            }
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType) {
                foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (!Serializable(f.FieldType)) continue;
                    f.SetValue(copy, CopyValue(f.GetValue(value), f.FieldType, map, false));
                }
            }
            return copy;
        }
    }
}
