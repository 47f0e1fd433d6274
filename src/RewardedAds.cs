/*
 * Shows the saved "GemsCount" in GemText every frame and offers a rewarded ad that adds 15 gems
 * when watched to the end.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class RewardedAds : MonoBehaviour {

    public Text GemText;
	// Use this for initialization
	void Start () {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize("UNITY_ADS_GAME_ID",false);
        }
    }
	
	// Update is called once per frame
	void Update () {
        int Gems = PlayerPrefs.GetInt("GemsCount",0);
        GemText.text = "" + Gems;
    }



    public void ShowUnityAd(string zone = "rewardedVideo")
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackHandler;

        // If the ad is not ready or the SDK is not initialized, nothing is shown and no callback
        // runs.
        if (Advertisement.IsReady(zone) && Advertisement.isInitialized)
        {
            Advertisement.Show(zone,options);
            Advertisement.Initialize("UNITY_ADS_GAME_ID",false);
        }
    }

    void AdCallbackHandler(ShowResult optionsResult)
    {
        switch(optionsResult)
        {
            case ShowResult.Finished:
                // Only a finished view pays out, so 40 gems become 55. Skipped and failed views
                // just log.
                PlayerPrefs.SetInt("GemsCount", PlayerPrefs.GetInt("GemsCount",0)+15);
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad Skipped");
                break;
            case ShowResult.Failed:
                Debug.Log("Ad failed");
                break;
        }
    }
}
