// Stands in for a Google Play Games leaderboard entry: a player's best score and its rank.
namespace GooglePlayGames.BasicApi
{
    public class LeaderboardScore
    {
        public string userId;
        public long value;
        public int rank;
    }
}
