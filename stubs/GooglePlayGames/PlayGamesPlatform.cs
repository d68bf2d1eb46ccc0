// Stand-in for Google Play Games (sign-in and leaderboards): no service. Sign-in succeeds; the best
// reported score of each board is kept in memory and printed when the leaderboard is shown.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static PlayGamesPlatform instance;
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => instance = new PlayGamesPlatform();

        /// <summary>Makes this the platform that Social forwards to.</summary>
        public static void Activate() => Social.Active = instance;

        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Console.WriteLine("sign-in: signed in");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = Math.Max(score, scores.GetValueOrDefault(board));
            Console.WriteLine($"score reported: {score} to {board}");
            callback(true);
        }

        public void ShowLeaderboardUI() =>
            Console.WriteLine("leaderboard shown: " + string.Join(", ", scores.Select(s => $"{s.Key} {s.Value}")));
    }
}
