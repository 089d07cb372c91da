// Stand-in for the Google Play Games sign-in and leaderboard service, which is not rebuilt: sign-in
// answers at once (refused when host/ runs offline or a test says so); reported scores are kept per
// board and the leaderboard "UI" prints them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        /// <summary>Whether sign-in succeeds.</summary>
        public static bool bSignInAllowed = true;
        static PlayGamesPlatform instance;

        LocalUser user = new LocalUser();
        Dictionary<string, long> dicScores = new Dictionary<string, long>();

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public UserState state { get { return authenticated ? UserState.Online : UserState.Offline; } }

            public void Authenticate(Action<bool> callback)
            {
                Authenticate((bool success, string strError) => callback(success));
            }

            public void Authenticate(Action<bool, string> callback)
            {
                authenticated = bSignInAllowed;
                Engine.Print(authenticated ? "sign-in: signed in" : "sign-in: refused");
                callback(authenticated, authenticated ? null : "sign-in refused");
            }
        }

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
        {
            // The configuration is ignored in this stub, unlike Google Play Games, which uses it.
            instance = new PlayGamesPlatform();
        }

        /// <summary>Makes the platform Social.Active.</summary>
        public static PlayGamesPlatform Activate()
        {
            if (instance == null) instance = new PlayGamesPlatform();
            Social.Active = instance;
            return instance;
        }

        public ILocalUser localUser { get { return user; } }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!dicScores.TryGetValue(board, out best) || score > best) dicScores[board] = score;
            Engine.Print("leaderboard: reported " + score + " to " + board);
            callback(true);
        }

        public void ShowLeaderboardUI()
        {
            List<string> listScores = new List<string>();
            foreach (KeyValuePair<string, long> pair in dicScores) listScores.Add(pair.Key + " " + pair.Value);
            Engine.Print("leaderboard: " + (listScores.Count == 0 ? "no scores" : string.Join(", ", listScores)));
        }

        internal static void Reset()
        {
            bSignInAllowed = true;
            instance = null;
            Social.Active = null;
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
