/*
 * Runs one level scene. Start reads the saved "LevelNo" (default 1), shows it in LevelText and
 * switches on the matching MissionStuff entry. Update switches on the matching cubes entry once
 * another script sets the static DropCubes. The button handlers change the stored "LevelNo" or
 * unlock count and then reload the active scene, so Start runs again with the new number. Both
 * arrays are indexed by LevelNo-1, so each needs at least LevelNo entries.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System;

public class MissionManagement : MonoBehaviour
{
    public GameObject[] MissionStuff;
    public GameObject[] cubes;
    public static bool DropCubes = false;
    private int LevelNo;
    public Text LevelText;
    public AudioClip BgMusic;

    void Start()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize("UNITY_ADS_GAME_ID", false);
        }

        GameObject.Find("BgMusic").GetComponent<AudioSource>().clip = BgMusic;

        // Static fields keep their value across scene reloads, so without this reset the cubes
        // would appear as soon as the reloaded level starts.
        DropCubes = false;
        LevelNo = PlayerPrefs.GetInt("LevelNo", 1);


        LevelText.text = "Level " +LevelNo;
        // Level 1 maps to element 0, level 4 to element 3.
        MissionStuff[LevelNo-1].SetActive(true);

      
        if(GoogleAnalytics.instance)
           GoogleAnalytics.instance.LogScreen("Playing "+LevelNo+" Level");
    }

    void Update()
    {
        if(DropCubes)
        {
            // While the flag stays true, this keeps the cube group active on every frame.
            cubes[LevelNo - 1].SetActive(true);
        }
    }


    public void Restart()
    {
        // A completed level goes through Retry, which lowers the stored number first (4 becomes
        // 3). Otherwise the same level reloads unchanged.
        if (IsLevelCompleted.LevelCompleted == true)
        {
            Retry();
        }
        else
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        }
    }

    public void Next()
    {
        // The stored level number is not changed here, so the reload plays whatever "LevelNo"
        // already holds.
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }

    public void Rate(String link)
    {
        Application.OpenURL(link);
    }

    public void Home()
    {
        // The music object is destroyed before the menu scene loads.
        Destroy(GameObject.Find("BgMusic"));
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

    public void Retry()
    {
        PlayerPrefs.SetInt("LevelNo", PlayerPrefs.GetInt("LevelNo", 1)-1);
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }




    public void ShowUnityAd(string zone = "rewardedVideo")
    {
        // "NoOfLevelsUnlocked"+1 joins into the key "NoOfLevelsUnlocked1". Only when the current
        // level equals that stored value is an ad offered. Otherwise, for example at level 3 with
        // 5 unlocked, the level advances to 4 with no ad.
        if ((PlayerPrefs.GetInt("LevelNo", 1) == PlayerPrefs.GetInt("NoOfLevelsUnlocked"+1, 1)))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = AdCallbackHandler;

            if (Advertisement.IsReady(zone) && Advertisement.isInitialized)
            {
                Advertisement.Show(zone, options);
                Advertisement.Initialize("UNITY_ADS_GAME_ID", false);
            }
            else
            {
                // If the ad is not ready, the scene reloads at the same level and nothing is
                // unlocked.
                UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
            }
        }
        else
        {
            PlayerPrefs.SetInt("LevelNo", PlayerPrefs.GetInt("LevelNo", 1) + 1);
            UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        }
    }

    void AdCallbackHandler(ShowResult optionsResult)
    {
        switch (optionsResult)
        {
            case ShowResult.Finished:
                // A finished ad at the unlock frontier raises the unlock count first: level 5 with
                // 5 unlocked becomes 6 unlocked, then LevelNo becomes 6.
                if (PlayerPrefs.GetInt("LevelNo", 1) == PlayerPrefs.GetInt("NoOfLevelsUnlocked" + 1, 1))
                {
                    PlayerPrefs.SetInt("NoOfLevelsUnlocked" + 1, PlayerPrefs.GetInt("LevelNo", 1) + 1);
                }
                PlayerPrefs.SetInt("LevelNo", PlayerPrefs.GetInt("LevelNo", 1) + 1);
                UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
                break;
            // A skipped or failed ad reloads the current level with no progress.
            case ShowResult.Skipped:
                UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
                Debug.Log("Ad Skipped");
                break;
            case ShowResult.Failed:
                UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
                Debug.Log("Ad failed");
                break;
        }
    }
}
