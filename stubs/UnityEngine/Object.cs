// Stand-in for UnityEngine's Object (no engine on these machines): name, fake null (a destroyed object == null),
// and the static Instantiate/Destroy/DontDestroyOnLoad/FindObjectsOfType calls, run by the plain engine in Engine.cs.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static Object Instantiate(Object original) => Engine.Instantiate(original);
        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = Engine.GameObjectOf(target);
            if (go != null) go.persistent = true;
        }

        // Scene objects on active GameObjects only, as Unity.
        public static Object[] FindObjectsOfType(Type type) => Engine.Collect(type, true, false).ToArray();

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        internal Object CloneObject() => (Object)MemberwiseClone();
    }
}
