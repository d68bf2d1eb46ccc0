// Stand-in for Unity Ads (UnityEngine.Advertisements): no network and no ads; showing one prints a
// line, and an ad shown with options reports that it finished.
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
        public static void Initialize(string gameId) => Console.WriteLine("unity ads: initialized");

        public static void Show(string placementId, ShowOptions showOptions = null)
        {
            Console.WriteLine("ad shown: " + placementId);
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
