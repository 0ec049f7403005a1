// Stand-in for Unity Ads (UnityEngine.Advertisements): there is no ad service, so no ad is ever ready.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady(string placementId) { return false; }
    }
}
