// Stand-in for Unity Ads (UnityEngine.Advertisements): no network and no ads; showing one prints a line.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Initialize(string gameId) => Console.WriteLine("unity ads: initialized");
        public static void Show(string placementId) => Console.WriteLine("ad shown: " + placementId);
    }
}
