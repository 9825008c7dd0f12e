using UnityEngine;

/// <summary>
/// One level's platform on the level select; locked until UnlockLevel.
/// </summary>
public class LevelSelected : MonoBehaviour
{
    private bool unlocked;

    public bool GetState()
    {
        return unlocked;
    }

    public void UnlockLevel()
    {
        unlocked = true;
    }
}
