// Stand-in for Unity Ads (UnityEngine.Advertisements): a plain ad service; every placement is ready and an ad shown ends at once (finished), unless a test says otherwise.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // Placements shown, in order, for tests to read.
        public static readonly List<string> Shown = new List<string>();
        // How each ad shown ends.
        public static ShowResult StandInResult = ShowResult.Finished;
        // Whether the placements are ready (a test's own call sets them not ready).
        public static bool StandInReady = true;

        public static bool IsReady(string placementId) { return StandInReady; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Shown.Add(placementId);
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(StandInResult);
        }

        public static void StandInReset() { Shown.Clear(); StandInResult = ShowResult.Finished; StandInReady = true; }
    }
}
