/*
 * Delegate that reports progress for an id and passes a success flag to the callback.
 */
using System;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress,
        System.Action<bool> callback);
}
