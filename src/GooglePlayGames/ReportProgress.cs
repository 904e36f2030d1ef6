#if UNITY_ANDROID || (UNITY_IPHONE && !NO_GPGS) || UNITY_WP8
namespace GooglePlayGames
{
    using System;

    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
#endif
