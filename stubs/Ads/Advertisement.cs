// Stand-in for the engine's video ad service (UnityEngine.Advertisements): a video is ready, Show prints it and calls back Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        // Set only by a test's own call: no video ready, or the video ending Skipped or Failed.
        public static bool videoReady = true;
        public static ShowResult videoResult = ShowResult.Finished;

        public static bool IsReady(string placementId)
        {
            return videoReady;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Engine.Print("ad: rewarded video");
            options.resultCallback(videoResult);
        }
    }
}
