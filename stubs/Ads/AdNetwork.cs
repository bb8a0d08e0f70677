// Stand-in for the ad network's SDK (not rebuilt): the banner is shown or hidden, and a rewarded
// ad reports at once that it was watched.
using System;
using UnityEngine;

namespace Ads
{
    public static class AdNetwork
    {
        public static bool bannerShown;

        public static void ShowBanner() { bannerShown = true; }
        public static void HideBanner() { bannerShown = false; }

        public static void ShowRewardedAd(Action<bool> onFinished)
        {
            Debug.Log("rewarded ad watched");
            onFinished(true);
        }
    }
}
