// Stand-in for the ad service (UnityEngine.Monetization and UnityEngine.Advertisements): placements
// are ready once it is initialised with a game id, and an ad ends as Finished unless a test sets another result.
namespace UnityEngine.Monetization
{
    public enum ShowResult { Failed, Skipped, Finished }
    public delegate void ShowAdFinishCallback(ShowResult result);
    public class ShowAdCallbacks { }

    public static class Monetization
    {
        static string gameId;
        public static ShowResult result = ShowResult.Finished;

        public static void Initialize(string id, bool testMode) { gameId = id; }
        public static bool IsReady(string placementId) { return !string.IsNullOrEmpty(gameId); }
        public static PlacementContent GetPlacementContent(string placementId) { return IsReady(placementId) ? new ShowAdPlacementContent() : null; }
    }

    public class PlacementContent { }

    public class ShowAdPlacementContent : PlacementContent
    {
        public void Show(ShowAdFinishCallback callback) { callback(Monetization.result); }
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static string gameId;

        public static void Initialize(string id, bool testMode) { gameId = id; }
        public static bool IsReady(string placementId) { return !string.IsNullOrEmpty(gameId); }

        public static class Banner
        {
            public static string shown;
            public static void Show(string placementId) { shown = placementId; }
        }
    }
}
