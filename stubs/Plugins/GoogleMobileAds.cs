// Stand-in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Api, the parts src/ does not hold): banners keep
// and print their shown state, loading always succeeds, a rewarded video plays at once like a test ad. No network.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    // A banner is visible once an ad is loaded, unless hidden.
    public class BannerView
    {
        private bool loaded;
        private bool hidden;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            AdUnitId = adUnitId;
            Position = position;
        }

        public string AdUnitId { get; private set; }
        public AdPosition Position { get; private set; }
        public bool IsShown { get { return loaded && !hidden; } }

        public void LoadAd(AdRequest request)
        {
            Change(true, hidden);
        }

        public void Show()
        {
            Change(loaded, false);
        }

        public void Hide()
        {
            Change(loaded, true);
        }

        private void Change(bool newLoaded, bool newHidden)
        {
            bool wasShown = IsShown;
            loaded = newLoaded;
            hidden = newHidden;
            if (IsShown != wasShown) Debug.Log("[ad] banner " + Position + (IsShown ? " shown" : " hidden"));
        }
    }

    public class RewardBasedVideoAd
    {
        private static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();
        private bool loaded;

        public static RewardBasedVideoAd Instance { get { return instance; } }

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;

        // Set by a test: loading fails with no fill.
        public static bool NoFill;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = !NoFill;
            if (NoFill && OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        // Plays to the end at once and rewards as the test ad does (10 coins).
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("[ad] rewarded video shown");
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "coins", Amount = 10 });
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }
}
