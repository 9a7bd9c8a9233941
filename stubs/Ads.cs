// Stand-in for the ad services (UnityEngine.Monetization, UnityEngine.Advertisements and
// GoogleMobileAds.Api). Nothing is shown: initialising makes the placements ready, a rewarded ad
// plays to its end and reports Finished, and banners print that they show or hide.
using System;

namespace UnityEngine.Monetization
{
    public enum ShowResult { Failed, Skipped, Finished }

    public delegate void ShowAdFinishCallback(ShowResult finishState);

    public class PlacementContent { }

    public class ShowAdPlacementContent : PlacementContent
    {
        internal string placementId;

        public void Show(ShowAdFinishCallback callback)
        {
            Engine.Output.WriteLine("[ad] " + placementId + " played to its end");
            callback?.Invoke(ShowResult.Finished);
        }
    }

    public static class Monetization
    {
        internal static bool initialized;

        public static void Initialize(string gameId, bool testMode) => initialized = true;
        public static bool IsReady(string placementId) => initialized;

        public static PlacementContent GetPlacementContent(string placementId) =>
            initialized ? new ShowAdPlacementContent { placementId = placementId } : null;

        internal static void Clear() => initialized = false;
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady(string placementId) => UnityEngine.Monetization.Monetization.initialized;

        public static class Banner
        {
            public static void Show(string placementId) => Engine.Output.WriteLine("[ad] banner " + placementId + " shown");
            public static void Hide(bool destroy = false) => Engine.Output.WriteLine("[ad] banner hidden");
        }
    }
}

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }
}
