// Stand-in for the Android Native plug-in's AndroidSocialGate (the Android share sheet): prints and keeps what
// would be shared.
using UnityEngine;

public static class AndroidSocialGate
{
    public static string LastCaption { get; private set; }
    public static string LastMessage { get; private set; }
    public static string LastSubject { get; private set; }

    public static void StartShareIntent(string caption, string message, string subject)
    {
        LastCaption = caption;
        LastMessage = message;
        LastSubject = subject;
        Debug.Log("[share] " + caption + ": " + message);
    }
}
