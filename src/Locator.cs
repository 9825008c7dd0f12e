using System;
using System.Collections.Generic;

/// <summary>
/// Registry of objects by type; a destroyed object counts as gone.
/// </summary>
public static class Locator {

    private static readonly Dictionary<Type, object> objects = new Dictionary<Type, object>();

    // With replace false a live earlier entry is kept.
    public static void Add<T>(T obj, bool replace) where T : class {
        if (!replace && Get<T>() != null)
            return;
        objects[typeof(T)] = obj;
    }

    public static T Get<T>() where T : class {
        object obj;
        if (!objects.TryGetValue(typeof(T), out obj))
            return null;
        UnityEngine.Object unityObject = obj as UnityEngine.Object;
        if ((object)unityObject != null && unityObject == null)
            return null;
        return (T)obj;
    }
}
