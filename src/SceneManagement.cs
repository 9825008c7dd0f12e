/*
 * Forwards scene lookups and loads to Unity's SceneManager, with the lookups reading the active
 * scene. It also parses a level number from the active scene's name.
 */
using UnityEngine.SceneManagement;

/// <summary>
/// Short static calls over SceneManager.
/// </summary>
public static class SceneManagement {

    public static Scene Active {
        get { return SceneManager.GetActiveScene(); }
    }

    public static int Index {
        get { return Active.buildIndex; }
    }

    public static string Name {
        get { return Active.name; }
    }

    // The first number in the active scene's name: "Level3" gives 3, "Level1var1" gives 1.
    public static int LevelIndex {
        get {
            string name = Name;
            int i = 0, level = 0;
            // A name with no digits gives 0. Only the first run of digits counts, so "L2x9" gives
            // 2.
            while (i < name.Length && !char.IsDigit(name[i]))
                i++;
            while (i < name.Length && char.IsDigit(name[i]))
                level = level * 10 + (name[i++] - '0');
            return level;
        }
    }

    public static void Load(string name) {
        SceneManager.LoadScene(name);
    }

    public static void Load(int index) {
        SceneManager.LoadScene(index);
    }

    /// <summary>
    /// The returned load operation is dropped, so callers cannot track its progress.
    /// </summary>
    public static void LoadAsync(string name) {
        SceneManager.LoadSceneAsync(name);
    }

    public static void LoadAsync(int index) {
        SceneManager.LoadSceneAsync(index);
    }
}
