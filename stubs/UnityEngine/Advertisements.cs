// Stand-in for the ad service (not Unity Ads): no ad is ready and none finishes unless a test sets it.
using System;

namespace UnityEngine.Advertisements;

public enum ShowResult { Failed, Skipped, Finished }

public class ShowOptions
{
    public Action<ShowResult> resultCallback;
}

public static class Advertisement
{
    public static bool ready;
    public static ShowResult result = ShowResult.Failed;

    public static bool IsReady(string placementId) => ready;

    public static void Show(string placementId, ShowOptions options) => options.resultCallback?.Invoke(ready ? result : ShowResult.Failed);
}
