/*
 * Runs one-line text commands against the live scene through reflection and EngineHost. Run splits
 * a line with Split, picks the command by its first word and hands the remaining words to Add,
 * Set, Call, a click, frame stepping, level loading or Show. Every failure, including a missing
 * word, ends as one "error:" line on the output delegate rather than an escaping exception. Member
 * paths resolve through Target and Walk to an object and its type. FindField and FindProperty
 * search base classes, Guard turns away the two membership-record types, and Convert turns
 * argument text into the member or parameter type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The host's command console: one command a line, each acting on the running world the way the
/// inspector, NGUI or the player would (add, set, call, click, frames, wait, load, show).
/// </summary>
public class CommandConsole
{
    /// <summary>
    /// Asks for both visibilities and for both instance and static members; FindField, FindProperty
    /// and Call then drop the non-public static ones.
    /// </summary>
    const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    /// <summary>
    /// Receives every result and error line; the console keeps no other state, so one instance can
    /// run any number of lines.
    /// </summary>
    readonly Action<string> output;

    public CommandConsole(Action<string> output)
    {
        this.output = output;
    }

    public void Run(string line)
    {
        // Blank lines and lines that start with "#" after trimming are skipped, so command scripts
        // can hold comments.
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
            return;
        string[] words = Split(line);
        try
        {
            // A command with too few words throws IndexOutOfRangeException on its words index, and
            // the catch below reports it as an error line.
            switch (words[0])
            {
                case "add": Add(words[1], words[2]); break;
                // Everything after the member path is rejoined with single spaces, so `set Obj
                // UILabel.text Hello   there` stores "Hello there"; quoting the value keeps the
                // runs of spaces.
                case "set": Set(words[1], words[2], string.Join(" ", words.Skip(3))); break;
                case "call": Call(words[1], words[2], words.Skip(3).ToArray()); break;
                case "click": output("click " + words[1] + ": " + (EngineHost.Click(Find(words[1])) ? "delivered" : "no enabled collider")); break;
                case "frames": EngineHost.Step(int.Parse(words[1])); output("ran " + words[1] + " frames"); break;
                // Invariant culture makes "0.5" parse the same on every machine.
                case "wait": EngineHost.StepSeconds(float.Parse(words[1], CultureInfo.InvariantCulture)); output("waited " + words[1] + " s"); break;
                // One frame is stepped after LoadLevel before loadedLevelName is read, so the
                // reported name is the one in effect after that frame.
                case "load": Application.LoadLevel(words[1]); EngineHost.Step(1); output("loaded " + Application.loadedLevelName); break;
                case "show": output(Show(words.Length > 1 ? Find(words[1]) : null)); break;
                default: output("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e)
        {
            // Reflection wraps exceptions from invoked methods and accessors in
            // TargetInvocationException; the inner message is printed so the line shows the real
            // cause.
            output("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message);
        }
    }

    /// <summary>
    /// Words split at spaces; a word in double quotes may hold spaces ("UI Root/Login").
    /// </summary>
    static string[] Split(string line)
    {
        // Example: `click "UI Root/Login" x` gives ["click", "UI Root/Login", "x"]; quotes toggle
        // anywhere, so a"b c"d gives "ab cd".
        List<string> words = new List<string>();
        StringBuilder word = new StringBuilder();
        // any marks a started word, so an empty pair "" still yields an empty word while repeated
        // spaces yield none.
        bool quoted = false, any = false;
        foreach (char c in line)
        {
            if (c == '"') { quoted = !quoted; any = true; }
            else if (c == ' ' && !quoted)
            {
                if (any) words.Add(word.ToString());
                word.Clear();
                any = false;
            }
            else { word.Append(c); any = true; }
        }
        if (any) words.Add(word.ToString());
        return words.ToArray();
    }

    static GameObject Find(string path)
    {
        GameObject go = EngineHost.Find(path);
        // A missing object becomes an ArgumentException naming the path instead of a null used
        // later.
        if (go == null)
            throw new ArgumentException("no object " + path);
        return go;
    }

    public static Type FindType(string name)
    {
        // Assemblies are scanned in AppDomain order and the first short-name or full-name match
        // wins, so a short name shared by two types resolves to the first one found; the full name
        // picks another.
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type type = assembly.GetTypes().FirstOrDefault(t => t.Name == name || t.FullName == name);
            if (type != null)
                return type;
        }
        throw new ArgumentException("no type " + name);
    }

    void Add(string path, string typeNames)
    {
        // Names are comma-separated with no spaces, e.g. "UILabel,UIInput"; one unknown name
        // throws before anything is spawned.
        Type[] types = typeNames.Split(',').Select(FindType).ToArray();
        EngineHost.Spawn(path, types);
        output("added " + path + " with " + typeNames);
    }

    /// <summary>
    /// The component of that type on the object, the object itself for "GameObject", or null for
    /// the static members of a type when the path is "-".
    /// </summary>
    static object Target(string path, string typeName, out Type type)
    {
        // "GameObject" is special-cased because it is not a component; every other type passes
        // Guard, static access included.
        type = typeName == "GameObject" ? typeof(GameObject) : Guard(FindType(typeName));
        // A null target makes the later reflection read and write the type's static members.
        if (path == "-")
            return null;
        GameObject go = Find(path);
        if (type == typeof(GameObject))
            return go;
        return go.GetComponent(type) ?? throw new ArgumentException(path + " has no " + typeName);
    }

    /// <summary>
    /// "Type.member.member.last": the object that holds the last member, its type, and that name.
    /// </summary>
    static object Walk(string path, string memberPath, out Type type, out string last)
    {
        // Example: "LoginManager.userNameField.value" takes the LoginManager component, reads
        // userNameField and returns that object with last set to "value"; with only "Type.member"
        // the loop does not run.
        string[] parts = memberPath.Split('.');
        object target = Target(path, parts[0], out type);
        for (int i = 1; i < parts.Length - 1; i++)
            target = GetMember(target, type, parts[i]);
        // The runtime type replaces the declared one, so members a subclass declares are found; a
        // null target keeps the declared type.
        type = Guard(target?.GetType() ?? type);
        last = parts[parts.Length - 1];
        return target;
    }

    void Set(string path, string memberPath, string value)
    {
        string[] parts = memberPath.Split('.');
        object target = Target(path, parts[0], out Type type);
        SetAlong(target, type, parts, 1, value);
        output("set " + path + " " + memberPath + " = " + value);
    }

    /// <summary>
    /// Sets the member path from parts[i] on; a struct on the way is changed as a copy, so it is
    /// written back to the member that holds it.
    /// </summary>
    static void SetAlong(object target, Type type, string[] parts, int i, string value)
    {
        // Uses the runtime type of the current object when there is one, like Walk.
        type = Guard(target?.GetType() ?? type);
        FieldInfo field = FindField(type, parts[i]);
        // FindField searches the whole base chain before any property is tried, so a field wins
        // over a property of the same name.
        PropertyInfo property = field == null ? FindProperty(type, parts[i]) : null;
        if (field == null && property == null)
            throw new ArgumentException(type.Name + " has no " + parts[i]);
        Type memberType = field != null ? field.FieldType : property.PropertyType;
        object member;
        if (i < parts.Length - 1)
        {
            member = field != null ? field.GetValue(target) : property.GetValue(target);
            SetAlong(member, memberType, parts, i + 1, value);
            // Example: `set Obj Transform.position.x 5` reads the Vector3 property as a boxed copy
            // and sets x = 5 in that box through the recursion. Because Vector3 is a value type,
            // the box is then written back through the setter. A reference-type member already
            // holds the change, so the method returns.
            if (!memberType.IsValueType)
                return;
        }
        else
            member = Convert(value, memberType);
        if (field != null)
            field.SetValue(target, member);
        else
            property.SetValue(target, member);
    }

    void Call(string path, string typeAndMethod, string[] args)
    {
        object target = Walk(path, typeAndMethod, out Type type, out string name);
        MethodInfo method = null;
        // Searches from the runtime type up the base chain, declared members only at each level,
        // so the most derived method with that name and parameter count wins. Non-public static
        // methods are never matched.
        for (Type t = type; t != null && method == null; t = t.BaseType)
            method = t.GetMethods(Members | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length && (m.IsPublic || !m.IsStatic));
        // With no arguments and no matching method, the name is read as a field or property, so
        // `call Obj UIInput.value` prints the current value.
        if (method == null && args.Length == 0)
        {
            output(typeAndMethod + " = " + GetMember(target, type, name));
            return;
        }
        if (method == null)
            throw new ArgumentException(typeAndMethod + " with " + args.Length + " arguments not found");
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = new object[args.Length];
        for (int i = 0; i < args.Length; i++)
            values[i] = Convert(args[i], parameters[i].ParameterType);
        object result = method.Invoke(method.IsStatic ? null : target, values);
        output("called " + typeAndMethod + (method.ReturnType == typeof(void) ? "" : " -> " + result));
    }

    /// <summary>
    /// Like the inspector, the console reaches no hidden static state, and the membership record is
    /// the MMS server's alone: only a test's own call hands it another.
    /// </summary>
    static Type Guard(Type type)
    {
        // Target, Walk, SetAlong and GetMember all pass their type through here, so these types
        // are refused whether named directly, used for static access or reached as a walked
        // value's runtime type.
        if (type == typeof(DalviRel.Security.MMSData) || type == typeof(DalviRel.Security.MmsServer))
            throw new ArgumentException("the membership record is the MMS server's");
        return type;
    }

    static FieldInfo FindField(Type type, string name)
    {
        for (; type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, Members | BindingFlags.DeclaredOnly);
            // A non-public static field is skipped and the search goes on in the base type.
            if (field != null && (field.IsPublic || !field.IsStatic))
                return field;
        }
        return null;
    }

    static PropertyInfo FindProperty(Type type, string name)
    {
        for (; type != null; type = type.BaseType)
        {
            PropertyInfo property = type.GetProperty(name, Members | BindingFlags.DeclaredOnly);
            // Judged by the getter: a property without one is accepted, and one with a non-public
            // static getter is skipped.
            if (property != null && (property.GetMethod == null || property.GetMethod.IsPublic || !property.GetMethod.IsStatic))
                return property;
        }
        return null;
    }

    static object GetMember(object target, Type type, string name)
    {
        type = Guard(target?.GetType() ?? type);
        FieldInfo field = FindField(type, name);
        if (field != null)
            return field.GetValue(target);
        PropertyInfo property = FindProperty(type, name);
        if (property == null)
            throw new ArgumentException(type.Name + " has no " + name);
        return property.GetValue(target);
    }

    static object Convert(string value, Type type)
    {
        // element is the array element type or the single generic argument.
        Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericArguments().Length == 1 ? type.GetGenericArguments()[0] : null;
        // Arrays, List<T> and any type a T[] assigns to take comma-separated items, each converted
        // recursively; "a,,b" gives two items and an empty value an empty collection.
        if (element != null && (type.IsAssignableFrom(element.MakeArrayType()) || type == typeof(List<>).MakeGenericType(element)))
        {
            string[] items = value.Split(',', StringSplitOptions.RemoveEmptyEntries);
            Array array = Array.CreateInstance(element, items.Length);
            for (int i = 0; i < items.Length; i++)
                array.SetValue(Convert(items[i], element), i);
            // List<T> is built through its constructor that takes the array.
            return type.IsInstanceOfType(array) ? array : Activator.CreateInstance(type, array);
        }
        if (type == typeof(Vector3))
        {
            // Needs three comma-separated invariant numbers such as "0,1.5,-2"; fewer throws.
            float[] xyz = value.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(xyz[0], xyz[1], xyz[2]);
        }
        // "@path" gives the object itself for a GameObject target, otherwise its component of the
        // requested type.
        if (value.StartsWith("@"))
        {
            GameObject go = Find(value.Substring(1));
            if (type == typeof(GameObject))
                return go;
            return go.GetComponent(type) ?? throw new ArgumentException(value + " has no " + type.Name);
        }
        if (type == typeof(string))
            return value;
        if (type.IsEnum)
            return Enum.Parse(type, value, true);
        // Everything else goes through IConvertible with invariant culture, e.g. "0.25" to float
        // or "true" to bool.
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Active objects (all of them, or those under one object) with what a player would read on them.
    /// </summary>
    public static string Show(GameObject under)
    {
        StringBuilder text = new StringBuilder();
        // An inactive root gives one line rather than an empty listing.
        if (under != null && !under.activeInHierarchy)
            return under.name + " (inactive)";
        foreach (GameObject go in EngineHost.SceneObjects())
        {
            if (!go.activeInHierarchy || (under != null && !IsUnder(go.transform, under.transform)))
                continue;
            int depth = 0;
            // Depth counts every ancestor in the scene, not just those below the given root, so UI
            // Root/Login/Username indents four spaces in either listing.
            for (Transform t = go.transform.parent; t != null; t = t.parent)
                depth++;
            text.Append(new string(' ', depth * 2)).Append(go.name);
            UILabel label = go.GetComponent<UILabel>();
            // Newlines show as \n so each object stays on one line.
            if (label != null && label.text.Length > 0)
                text.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
            UIInput input = go.GetComponent<UIInput>();
            if (input != null)
                text.Append(" [input: ").Append(input.value).Append(']');
            UIToggle toggle = go.GetComponent<UIToggle>();
            if (toggle != null)
                text.Append(toggle.value ? " [on]" : " [off]");
            UIPopupList popup = go.GetComponent<UIPopupList>();
            if (popup != null)
                text.Append(" [popup: ").Append(popup.value).Append(']');
            text.Append('\n');
        }
        // With no active objects the result is an empty string.
        return text.ToString().TrimEnd('\n');
    }

    static bool IsUnder(Transform t, Transform root)
    {
        // The walk starts at t itself, so the root counts as under itself.
        for (; t != null; t = t.parent)
            if (t == root)
                return true;
        return false;
    }
}
