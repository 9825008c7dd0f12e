using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level select's info panel: the chosen level's name and whether it is still locked.
/// </summary>
public class LevelInfoManager : MonoBehaviour
{
    [SerializeField] private Text levelName;
    [SerializeField] private string[] levelNames;
    [SerializeField] private GameObject lockedInfo;

    public void SetInfo(int level, bool unlocked)
    {
        levelName.text = levelNames[level - 1];
        lockedInfo.SetActive(!unlocked);
    }
}
