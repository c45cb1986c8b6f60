// Stand-in for UnityEngine's Resources (no engine on these machines): files under the Resources folder next to the
// running assembly. X.prefab (a JSON object tree) loads as an asset GameObject outside the scene, X.png as a
// Texture2D, any other file as a TextAsset; EngineHost.SetResourceText overrides a path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, TextAsset> overrides = new Dictionary<string, TextAsset>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static void Reset() { cache.Clear(); overrides.Clear(); }

        internal static void SetText(string path, string text) => overrides[path] = new TextAsset(text) { name = Path.GetFileName(path) };

        internal static IEnumerable<GameObject> AssetRoots() => cache.Values.OfType<GameObject>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            if (overrides.TryGetValue(path, out TextAsset text) && type.IsInstanceOfType(text)) return text;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Path.GetFileName(path);
            IEnumerable<string> files = Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == file && !f.EndsWith(".meta"))
                .OrderBy(f => f.EndsWith(".prefab") ? 0 : f.EndsWith(".png") ? 1 : 2).ThenBy(f => f, StringComparer.Ordinal);
            foreach (string f in files)
            {
                if (!cache.TryGetValue(f, out Object o)) cache[f] = o = LoadFile(f);
                if (o != null && type.IsInstanceOfType(o)) return o;
            }
            return null;
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> found = Engine.Collect(type, false, true);
            found.AddRange(cache.Values.Concat(overrides.Values).Where(o => !(o is GameObject) && type.IsInstanceOfType(o)));
            return found.ToArray();
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray();

        static Object LoadFile(string f)
        {
            string ext = Path.GetExtension(f).ToLowerInvariant();
            if (ext == ".png") return Texture2D.FromPngFile(f);
            if (ext != ".prefab") return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) };
            Engine.buildingAssets++;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(f)))
                {
                    List<(Component, JsonElement)> made = new List<(Component, JsonElement)>();
                    GameObject root = Node(doc.RootElement, null, made);
                    foreach ((Component c, JsonElement fields) in made)
                        if (fields.ValueKind == JsonValueKind.Object)
                            foreach (JsonProperty p in fields.EnumerateObject()) Set(c, p.Name, p.Value, root);
                    foreach ((Component c, JsonElement _) in made) Fields.Wire(c, 1);
                    return root;
                }
            }
            catch (Exception e)
            {
                Engine.Log("Error: prefab " + f + ": " + e.Message);
                return null;
            }
            finally { Engine.buildingAssets--; }
        }

        static GameObject Node(JsonElement e, Transform parent, List<(Component, JsonElement)> made)
        {
            GameObject go = new GameObject(e.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject", parent);
            if (e.TryGetProperty("active", out JsonElement a)) go.self = a.GetBoolean();
            if (e.TryGetProperty("position", out JsonElement p)) go.transform.localPosition = (Vector3)Read(p, typeof(Vector3), go, null);
            if (e.TryGetProperty("rotation", out JsonElement r)) go.transform.localEulerAngles = (Vector3)Read(r, typeof(Vector3), go, null);
            if (e.TryGetProperty("scale", out JsonElement s)) go.transform.localScale = (Vector3)Read(s, typeof(Vector3), go, null);
            if (e.TryGetProperty("components", out JsonElement cs))
                foreach (JsonElement c in cs.EnumerateArray())
                {
                    string typeName = c.GetProperty("type").GetString();
                    Type t = FindType(typeName) ?? throw new InvalidDataException("unknown component type " + typeName);
                    made.Add((go.AddComponent(t), c.TryGetProperty("fields", out JsonElement fs) ? fs : default(JsonElement)));
                }
            if (e.TryGetProperty("children", out JsonElement ch))
                foreach (JsonElement c in ch.EnumerateArray()) Node(c, go.transform, made);
            return go;
        }

        static void Set(object target, string name, JsonElement value, GameObject root)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, all);
                if (f != null) { f.SetValue(target, Read(value, f.FieldType, root, f.GetValue(target))); return; }
                PropertyInfo p = t.GetProperty(name, all);
                if (p != null && p.CanWrite) { p.SetValue(target, Read(value, p.PropertyType, root, p.CanRead ? p.GetValue(target) : null)); return; }
            }
            throw new InvalidDataException(target.GetType().Name + " has no member " + name);
        }

        static object Read(JsonElement v, Type t, GameObject root, object existing)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (v.ValueKind == JsonValueKind.String && v.GetString().StartsWith("@") && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)))
            {
                string rel = v.GetString().Substring(1);
                Transform at = rel.Length == 0 ? root.transform : root.transform.Find(rel);
                object target = at == null ? null : t == typeof(GameObject) ? at.gameObject : (object)at.GetComponent(t);
                return target ?? throw new InvalidDataException("no " + t.Name + " at " + v.GetString());
            }
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
            if (t == typeof(Vector3) || t == typeof(Vector2) || t == typeof(Color))
            {
                float[] f = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
                if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
                if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
                return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f);
            }
            if (t.IsArray || Fields.IsList(t))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                foreach (JsonElement x in v.EnumerateArray()) items.Add(Read(x, et, root, null));
                if (!t.IsArray) return items;
                Array array = Array.CreateInstance(et, items.Count);
                items.CopyTo(array, 0);
                return array;
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                object o = existing ?? Activator.CreateInstance(t, true);
                foreach (JsonProperty p in v.EnumerateObject()) Set(o, p.Name, p.Value, root);
                return o;
            }
            throw new InvalidDataException("cannot read " + v.GetRawText() + " as " + t.Name);
        }

        // A component type by simple (or full) name in any loaded assembly.
        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                catch (NotSupportedException) { continue; }
                found = all.FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x));
                if (found != null) break;
            }
            if (found != null) types[name] = found;
            return found;
        }
    }
}
