// Stands in for the Google Play Games service: the local player's sign-in and leaderboards kept in memory.
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();

        // Leaderboard id -> player id -> that player's best score.
        private readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();

        public bool IsAuthenticated { get; private set; }
        public string LocalUserId { get; private set; }

        // A fresh service (signed out, no scores), for runs and tests that start over.
        public static void Reset()
        {
            Instance = new PlayGamesPlatform();
        }

        public void Authenticate()
        {
            IsAuthenticated = true;
            LocalUserId = "local";
        }

        // Keeps the local player's score if it beats their best; false when not signed in.
        public bool ReportScore(long score, string leaderboardId)
        {
            if (!IsAuthenticated) return false;
            Dictionary<string, long> board;
            if (!boards.TryGetValue(leaderboardId, out board))
                boards[leaderboardId] = board = new Dictionary<string, long>();
            long best;
            if (!board.TryGetValue(LocalUserId, out best) || score > best)
                board[LocalUserId] = score;
            return true;
        }

        // The board's best scores, highest first, ranked from 1; none when not signed in.
        // AllTime is the only span, so every kept score counts.
        public LeaderboardScore[] LoadScores(string leaderboardId, LeaderboardTimeSpan timeSpan)
        {
            Dictionary<string, long> board;
            if (!IsAuthenticated || !boards.TryGetValue(leaderboardId, out board))
                return new LeaderboardScore[0];
            return board.OrderByDescending(e => e.Value)
                .Select((e, i) => new LeaderboardScore { userId = e.Key, value = e.Value, rank = i + 1 })
                .ToArray();
        }
    }
}
