/*
 * Menu handlers. Start logs the screen and preloads an interstitial. Play and New both load build
 * index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UiFun : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogScreen("Menu");
        }
        AdmobAd.Instance().LoadInterstitialAd(true);
    }



    public void Play()
    {
             SceneManager.LoadScene(1);
    }

    public void New()
    {
        // Wipes every saved key, including the level number, gems and unlock data, so play
        // restarts from defaults.
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene(1);
    }
}
