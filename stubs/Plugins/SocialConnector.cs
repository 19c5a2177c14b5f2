// Stand-in for the SocialConnector plug-in (the system share sheet with text, url and image): prints and keeps
// what would be shared.
using UnityEngine;

namespace SocialConnector
{
    public static class SocialConnector
    {
        public static string LastText { get; private set; }
        public static string LastUrl { get; private set; }
        public static string LastImagePath { get; private set; }

        public static void Share(string text, string url, string imagePath)
        {
            LastText = text;
            LastUrl = url;
            LastImagePath = imagePath;
            Debug.Log("[share] " + text + " " + url + " " + imagePath);
        }
    }
}
