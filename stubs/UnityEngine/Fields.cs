// Stand-in for Unity's serializer and for the inspector wiring a scene file holds (no engine on these machines):
// new components get their serialized defaults, Instantiate copies serialized values, Spawn/prefabs wire fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Fields
    {
        static readonly Assembly stubs = typeof(Fields).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
        static readonly string[] clickable = { "UIButton", "UIToggle", "UIPopupList", "UIInput", "UIEventListener" };

        static bool EngineBase(Type t) => t == typeof(object) || t == typeof(Object) || t == typeof(Component)
            || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);

        // Unity's serialized fields: public or [SerializeField], not static/readonly/[NonSerialized]; in stand-in types
        // also auto-property backing fields (their values, e.g. Collider.enabled), but no other private state.
        internal static FieldInfo[] Of(Type type)
        {
            if (cache.TryGetValue(type, out FieldInfo[] found)) return found;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && !EngineBase(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || (t.Assembly == stubs && f.Name.StartsWith("<"))))
                        list.Add(f);
            return cache[type] = list.ToArray();
        }

        // A [Serializable] class of the project or a stand-in, stored inline by Unity.
        internal static bool IsPlain(Type t) => t.IsClass && !t.IsAbstract && (t.Attributes & TypeAttributes.Serializable) != 0
            && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && !(t.Namespace ?? "").StartsWith("System") && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        // Strings "", arrays and lists empty, [Serializable] classes created (nested too).
        internal static void InitSerialized(object o, int depth)
        {
            foreach (FieldInfo f in Of(o.GetType()))
            {
                Type t = f.FieldType;
                object v = f.GetValue(o);
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray && t.GetArrayRank() == 1) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (IsList(t)) v = Activator.CreateInstance(t);
                    else if (IsPlain(t) && depth < 7) v = Activator.CreateInstance(t, true);
                    else continue;
                    f.SetValue(o, v);
                }
                if (IsPlain(t) && depth < 7) InitSerialized(v, depth + 1);
            }
        }

        internal static void Copy(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Of(src.GetType()))
                if (Value(f.GetValue(src), f.FieldType, map, out object v)) f.SetValue(dst, v);
        }

        // A copy of a serialized value; false for values Unity does not serialize (delegates, dictionaries...).
        static bool Value(object v, Type t, Dictionary<Object, Object> map, out object r)
        {
            r = v;
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object o) { if (map.TryGetValue(o, out Object m)) r = m; return true; }
            if (v is Array a && t.IsArray)
            {
                Type et = t.GetElementType();
                Array n = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) { if (!Value(a.GetValue(i), et, map, out object e)) return false; n.SetValue(e, i); }
                r = n;
                return true;
            }
            if (IsList(t) && v.GetType() == t)
            {
                Type et = t.GetGenericArguments()[0];
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) { if (!Value(e, et, map, out object x)) return false; n.Add(x); }
                r = n;
                return true;
            }
            if (!IsPlain(v.GetType())) return false;
            object copy = Activator.CreateInstance(v.GetType(), true);
            foreach (FieldInfo f in Of(v.GetType()))
                if (Value(f.GetValue(v), f.FieldType, map, out object x)) f.SetValue(copy, x);
            r = copy;
            return true;
        }

        // EngineHost.Spawn's and the prefabs' wiring: a clickable widget gets a BoxCollider; each unassigned
        // GameObject/Component field of a project component (and of its [Serializable] groups) gets a child named
        // after the field carrying that type; created project components are wired in turn, to depth 3.
        internal static void Wire(Component c, int depth)
        {
            bool click = c is MonoBehaviour && (Engine.Declares(c.GetType(), "OnClick") || Engine.Declares(c.GetType(), "OnPress"));
            for (Type t = c.GetType(); t != null && !click; t = t.BaseType) click = Array.IndexOf(clickable, t.Name) >= 0;
            if (click && c.GetComponent<Collider>() == null) c.gameObject.AddComponent<BoxCollider>();
            if (c.GetType().Assembly != stubs && depth <= 3) WireFields(c, c, depth, 0);
        }

        static void WireFields(object holder, Component owner, int depth, int nest)
        {
            foreach (FieldInfo f in Of(holder.GetType()))
            {
                Type t = f.FieldType;
                object v = f.GetValue(holder);
                if (v != null) { if (IsPlain(t) && nest < 7) WireFields(v, owner, depth, nest + 1); continue; }
                if (t == typeof(GameObject)) f.SetValue(holder, new GameObject(f.Name, owner.transform));
                else if (t == typeof(Transform) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !EngineBase(t)))
                {
                    GameObject g = new GameObject(f.Name, owner.transform);
                    Component n = g.AddComponent(t);
                    f.SetValue(holder, n);
                    if (n != g.transform) Wire(n, depth + 1);
                }
            }
        }
    }
}
