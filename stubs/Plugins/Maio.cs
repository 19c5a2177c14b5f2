// Stand-in for the maio video ad SDK's Unity plugin (class Maio): after Start a test video is always ready;
// Show plays it to the end at once and raises OnFinishedAd (not skipped) and OnClosedAd. No network.
using System;
using UnityEngine;

public static class Maio
{
    public enum FailReason
    {
        Unknown
    }

    private const string ZoneId = "default";
    private const int PlayTime = 30;
    private static bool started;

    public static event Action<string, int, bool, string> OnFinishedAd;
    public static event Action<string> OnClosedAd;
    public static event Action<string, FailReason> OnFailed;

    public static bool TestMode { get; private set; }

    // Set by a test: no video is ready to show.
    public static bool NoFill;

    public static void SetAdTestMode(bool adTestMode)
    {
        TestMode = adTestMode;
    }

    public static void Start(string mediaId)
    {
        started = true;
    }

    public static bool CanShow()
    {
        return started && !NoFill;
    }

    public static void Show()
    {
        if (!CanShow()) return;
        Debug.Log("[ad] maio video shown");
        if (OnFinishedAd != null) OnFinishedAd(ZoneId, PlayTime, false, "");
        if (OnClosedAd != null) OnClosedAd(ZoneId);
    }
}
