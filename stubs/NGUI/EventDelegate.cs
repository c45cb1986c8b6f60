// Stand-in for NGUI's EventDelegate: a parameterless callback, given directly or bound by method name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    MonoBehaviour mTarget;
    string mMethodName;
    Callback mCallback;

    public EventDelegate() { }

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        Set(target, methodName);
    }

    public bool isValid
    {
        get { return mCallback != null; }
    }

    // Binds to a parameterless instance method of any access; a missing name is logged and leaves nothing bound.
    public void Set(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
        mCallback = null;
        // Only parameterless methods bind in this stub; NGUI's EventDelegate also binds methods
        // that take parameters.
        for (Type t = target != null ? target.GetType() : null; t != null && mCallback == null; t = t.BaseType)
        {
            MethodInfo mi = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                null, Type.EmptyTypes, null);
            if (mi != null && mi.ReturnType == typeof(void)) mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), target, mi);
        }
        if (mCallback == null) Debug.LogError("EventDelegate: no method '" + methodName + "' on " + (target != null ? target.GetType().Name : "null"));
    }

    // Does nothing when unbound or when the target object has been destroyed.
    public bool Execute()
    {
        if (mCallback == null) return false;
        UnityEngine.Object owner = mCallback.Target as UnityEngine.Object;
        if ((object)owner != null && owner == null) return false;
        mCallback();
        return true;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null) list[i].Execute();
        }
    }

    /// <summary>
    /// Appends even when an equal callback is already listed, and a null list throws; NGUI's Add
    /// returns the existing entry for a duplicate and logs a warning for a null list.
    /// </summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate ed = new EventDelegate(callback);
        list.Add(ed);
        return ed;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        for (int i = 0; list != null && i < list.Count; i++)
        {
            Callback c = list[i] != null ? list[i].mCallback : null;
            if (c != null && c.Target == callback.Target && c.Method == callback.Method)
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    // Equal when calling the same method on the same target, so List.Remove finds an equal delegate.
    public override bool Equals(object obj)
    {
        EventDelegate d = obj as EventDelegate;
        if (d == null) return false;
        if (ReferenceEquals(d, this)) return true;
        if (mCallback != null) return d.mCallback != null && mCallback.Target == d.mCallback.Target && mCallback.Method == d.mCallback.Method;
        return d.mCallback == null && (object)mTarget != null && ReferenceEquals(mTarget, d.mTarget) && mMethodName == d.mMethodName;
    }

    public override int GetHashCode()
    {
        if (mCallback != null) return mCallback.Method.GetHashCode() ^ (mCallback.Target != null ? mCallback.Target.GetHashCode() : 0);
        return mMethodName != null ? mMethodName.GetHashCode() : 0;
    }
}
