using UnityEngine;

/// <summary>
/// The level's tallies of points, cubes and gold, and the saved overall score.
/// </summary>
public class PointSystemManager : MonoBehaviour
{
    public const string OverallScoreKey = "OverallScore";

    public int points;
    public int cubes;
    public int gold;

    private void Awake()
    {
        Locator.Add<PointSystemManager>(this, true);
    }

    public void SetOverallScore(int score)
    {
        PlayerPrefs.SetInt(OverallScoreKey, score);
    }
}
