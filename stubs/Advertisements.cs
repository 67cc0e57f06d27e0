// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network is reached. An ad is always
// ready; showing one prints it, and a rewarded ad reports that it was watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId = null) => true;

        public static void Show() => Console.WriteLine("Ad shown");

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("Ad shown: " + placementId);
            options.resultCallback(ShowResult.Finished);
        }
    }
}
