// Stand-in for the Zucks Ad Network Unity SDK: the banner component (ZucksAdNetworkBanner) and the interstitial
// component (InterstitialAdZucks) keep and print what they were asked to show. No network.
using UnityEngine;

namespace ZucksAdNetwork
{
    public class ZucksAdNetworkBanner : MonoBehaviour
    {
        public bool IsShown { get; private set; }

        public void Show()
        {
            if (!IsShown) Debug.Log("[ad] zucks banner shown");
            IsShown = true;
        }

        public void Hide()
        {
            if (IsShown) Debug.Log("[ad] zucks banner hidden");
            IsShown = false;
        }
    }
}

public class InterstitialAdZucks : MonoBehaviour
{
    public int ShowCount { get; private set; }

    public void Show()
    {
        ShowCount++;
        Debug.Log("[ad] zucks interstitial shown");
    }
}
