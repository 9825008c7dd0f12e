// Stands in for Google Play Games' leaderboard time span (only the span the game asks for).
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardTimeSpan
    {
        AllTime
    }
}
