// Stand-in for UnityEngine's GameObject (no engine on these machines): active state, components and messages;
// the life cycle behind them runs in Engine.cs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true, asset, persistent;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }

        // parent != null links the new object under it at once (local identity); else it is a scene root.
        internal GameObject(string name, Transform parent)
        {
            this.name = name;
            asset = parent != null ? parent.gameObject.asset : Engine.buildingAssets > 0;
            transform = new Transform { go = this };
            components.Add(transform);
            if (parent != null) { transform.parentT = parent; parent.children.Add(transform); }
            else if (!asset) Engine.roots.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parentT == null || transform.parentT.go.activeInHierarchy);
        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();

        public void SetActive(bool value) => Engine.SetActive(this, value);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType) => Engine.AddComponent(this, componentType);

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        // Unity 4: self first, then children depth-first; active objects only.
        public T GetComponentInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(this, found, false, true);
            return found.Count > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, found, includeInactive, false);
            return found.ToArray();
        }

        static bool Collect<T>(GameObject go, List<T> found, bool includeInactive, bool first)
        {
            if (!includeInactive && !go.activeInHierarchy) return false;
            foreach (Component c in go.components)
                if (!c.destroyed && c is T t) { found.Add(t); if (first) return true; }
            foreach (Transform child in go.transform.children.ToArray())
                if (Collect(child.go, found, includeInactive, first) && first) return true;
            return false;
        }

        // Active scene objects only, by name or by "A/B" path.
        public static GameObject Find(string name) => Engine.FindPath(name, true);

        public void SendMessage(string methodName) => Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Engine.SendMessage(this, methodName, value, true, options);
        public void SendMessage(string methodName, SendMessageOptions options) => Engine.SendMessage(this, methodName, null, false, options);
    }
}
