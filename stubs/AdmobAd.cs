// Stand-in for the AdMob ad plug-in, not the real service: it keeps the banner and interstitial state and
// prints one line for what a player would see. No ad content, no network.
using UnityEngine;

public class AdmobAd
{
    public enum BannerAdType { SmartBanner }
    public enum AdLayout { Bottom }

    static AdmobAd instance;
    bool bannerLoaded, interstitialLoaded;

    public bool BannerShown { get; private set; }

    public static AdmobAd Instance() => instance ??= new AdmobAd();

    internal static void Restart() => instance = null;

    public void LoadInterstitialAd(bool fullScreen) => interstitialLoaded = true;

    /// <summary>A loaded interstitial is shown once.</summary>
    public void ShowInterstitialAd()
    {
        if (!interstitialLoaded)
            return;
        interstitialLoaded = false;
        Debug.Log("Ad: interstitial shown");
    }

    public void LoadBannerAd(BannerAdType type, AdLayout layout) => bannerLoaded = true;

    public void ShowBannerAd()
    {
        if (!bannerLoaded || BannerShown)
            return;
        BannerShown = true;
        Debug.Log("Ad: banner shown");
    }

    public void HideBannerAd()
    {
        if (!BannerShown)
            return;
        BannerShown = false;
        Debug.Log("Ad: banner hidden");
    }
}
