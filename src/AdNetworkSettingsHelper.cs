/*
 * Loads a ScriptableObject of type T from Resources by name, or creates an empty in-memory one
 * when none is found.
 */
using UnityEngine;

public static class AdNetworkSettingsHelper {
    public static T GetResourceInstance<T>(string settingsPathExceptFinalFolder, string settingsFinalFolder, string resourceName, string extension) where T : ScriptableObject {
        T instance = Resources.Load(resourceName) as T;
        if (instance == null) {
            instance = ScriptableObject.CreateInstance<T>();
        }
        return instance;
    }
}
