// Stand-in for the Google Play games plugin's namespace, which AndroidLeaderboardEntry.cs imports;
// the scripts use none of its types.
namespace GooglePlayGames
{
    internal static class Namespace
    {
    }
}
