/*
 * Wraps Play Games calls for sign-in, score reporting and score loading. Loaded scores and ranks
 * are written into paired text rows on the leaderboard panel.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

/// <summary>
/// The result screen's leaderboard: reports scores to the Play Games leaderboard leaderboardID
/// and fills its rows with the loaded scores and ranks.
/// </summary>
public class LeaderboardManager : MonoBehaviour
{
    public string leaderboardID;

    [SerializeField] private Text[] scoreRows;
    [SerializeField] private Text[] rankRows;
    [SerializeField] private GameObject leaderboardPanel;

    public void LogIn()
    {
        if (!PlayGamesPlatform.Instance.IsAuthenticated)
        {
            PlayGamesPlatform.Instance.Authenticate();
        }
    }

    /// <summary>
    /// Reports to the id passed in, not to leaderboardID.
    /// </summary>
    public void AddScore(int score, string id)
    {
        PlayGamesPlatform.Instance.ReportScore(score, id);
    }

    public void ClearLeaderboard()
    {
        // scoreRows and rankRows are indexed together, so rankRows needs at least as many entries
        // as scoreRows.
        for (int i = 0; i < scoreRows.Length; i++)
        {
            scoreRows[i].text = string.Empty;
            rankRows[i].text = string.Empty;
        }
    }

    public void LoadScores(LeaderboardTimeSpan timeSpan)
    {
        LeaderboardScore[] loaded = PlayGamesPlatform.Instance.LoadScores(leaderboardID, timeSpan);

        // Fills only as many rows as both arrays allow. With 3 scores and 5 rows, rows 3 and 4
        // keep their old text unless ClearLeaderboard ran first.
        for (int i = 0; i < scoreRows.Length && i < loaded.Length; i++)
        {
            scoreRows[i].text = loaded[i].value.ToString();
            rankRows[i].text = loaded[i].rank.ToString();
        }
    }

    public void OnShowLeaderBoard()
    {
        leaderboardPanel.SetActive(true);
    }
}
