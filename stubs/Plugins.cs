// Stand-ins for the analytics plug-in and the AdMob plug-in (no analytics or ad service here):
// each logs what it would send or show.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
    public static GoogleAnalytics instance;

    void Awake()
    {
        instance = this;
    }

    public void LogScreen(string title)
    {
        Debug.Log("Analytics screen: " + title);
    }
}

public class AdmobAd
{
    static readonly AdmobAd shared = new AdmobAd();
    bool loaded, disabled;

    public static AdmobAd Instance() => shared;

    /// <summary>The flag is the plug-in's own; the stand-in only loads an interstitial.</summary>
    public void LoadInterstitialAd(bool flag)
    {
        loaded = true;
    }

    public void ShowInterstitialAd()
    {
        if (loaded && !disabled)
        {
            Debug.Log("Interstitial ad shown");
            loaded = false;
        }
    }

    /// <summary>The player bought "no ads": no interstitial shows from now on.</summary>
    public void DisableAd()
    {
        disabled = true;
    }
}
