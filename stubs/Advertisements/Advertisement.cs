// Stand-in for the Unity Ads service, which is not rebuilt: an ad is ready once Initialize ran, unless
// host/ runs offline; showing it prints the placement and answers with showResult (Finished unless a
// test sets another).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool bOnline = true;
        public static ShowResult showResult = ShowResult.Finished;
        static bool bInitialized;

        public static void Initialize(string gameId)
        {
            bInitialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return bInitialized && bOnline;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Engine.Print("ad: " + placementId + " " + showResult);
            if (showOptions.resultCallback != null) showOptions.resultCallback(showResult);
        }

        internal static void Reset()
        {
            bOnline = true;
            showResult = ShowResult.Finished;
            bInitialized = false;
        }
    }
}
