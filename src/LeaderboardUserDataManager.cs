using System;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

/// <summary>
/// The local player's score and rank on each level's leaderboard, shown by the level select.
/// </summary>
public class LeaderboardUserDataManager : MonoBehaviour
{
    public string[] scores;
    public string[] ranks;

    [SerializeField] private int levelCount = 6;

    private void Start()
    {
        PlayGamesPlatform games = PlayGamesPlatform.Instance;
        if (!games.IsAuthenticated)
        {
            games.Authenticate();
        }

        scores = new string[levelCount];
        ranks = new string[levelCount];

        for (int i = 0; i < levelCount; i++)
        {
            // The ids are those the result screen reports to, level 1 first.
            LeaderboardScore[] loaded = games.LoadScores("LEADERBOARD_ID_LEVEL_" + (i + 1), LeaderboardTimeSpan.AllTime);
            LeaderboardScore own = Array.Find(loaded, s => s.userId == games.LocalUserId);

            // A level the player has no score on shows 0 and no rank.
            scores[i] = own != null ? own.value.ToString() : "0";
            ranks[i] = own != null ? own.rank.ToString() : "-";
        }

        NewLevelSelectManager.instance.GetLeaderboardData();
    }
}
