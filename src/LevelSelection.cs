/*
 * Drives the level-select and main menu screen. Start keeps the music object alive across scenes
 * and applies the saved sound setting. It then unlocks level buttons and fills their stars from
 * PlayerPrefs for the current ChapterNo. StartLevel stores LevelNo and loads the scene for that
 * chapter and level, and some levels also show an AdmobAd interstitial. The other public methods
 * are button handlers for back, play, quit, sound and rating.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelection : MonoBehaviour {
    public GameObject[] Levels;
    public GameObject[] Locks;
    public GameObject[] Stars;
    int noOfLevelsUnlocked;
    int NoOfLevelsInChapter = 10;
    int chapterNo;
    public GameObject LoadingScreen;
    public int[,] RewardAmounts;
	public GameObject soundOn;
	public GameObject soundOff;
	int music;
	public GameObject levelsss;
	public GameObject mainu;
	public static bool lev = false;
	public GameObject BGMusic;
	public static bool Ifgameover;

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (BGMusic);
		
        chapterNo = PlayerPrefs.GetInt("ChapterNo", 1);
		// Raises chapter 1's unlocked count to at least LevelNo, which IsLevelCompleted advances
		// after a win.
		if (PlayerPrefs.GetInt ("LevelNo", 1) > PlayerPrefs.GetInt ("NoOfLevelsUnlocked" + 1)) {
			PlayerPrefs.SetInt ("NoOfLevelsUnlocked" + 1, PlayerPrefs.GetInt ("LevelNo", 1));
		}
		// A stored value of 0 means sound on, and 1 means muted.
		music = PlayerPrefs.GetInt("music",0);

		if (music == 0) {
			AudioListener.volume = 1;
			soundOn.gameObject.SetActive (true);
			soundOff.gameObject.SetActive (false);
		} else {
			AudioListener.volume = 0;
			soundOn.gameObject.SetActive (false);
			soundOff.gameObject.SetActive (true);
		}
		
        RewardAmounts = new int[,] { { 200, 500, 750, 800, 1000, 1200,1500,1800,2000,2500,2800,3000,3500} , { 200, 500, 750, 800, 1000, 1200, 1500, 1800, 2000, 2500, 2800, 3000, 3500 }, { 1000, 2000, 4000, 5000, 8000, 1200, 1500, 1800, 2000, 2500, 2800, 3000, 3500 }, { 10000, 10000, 10000, 10000, 10000, 1200,1500, 1800, 2000, 2500, 2800, 3000,3500} };
        
        noOfLevelsUnlocked = PlayerPrefs.GetInt ("NoOfLevelsUnlocked" + chapterNo, 1);
        // Chapters outside 1 to 4 keep the default of 10 levels.
        switch (chapterNo)
        {
            case 1:
                NoOfLevelsInChapter = 13;
                break;
            case 2:
                NoOfLevelsInChapter =5;
                break;
            case 3:
                NoOfLevelsInChapter = 5;
                break;
            case 4:
                NoOfLevelsInChapter = 5;
                break;
        }
        for (int i = 0; i < NoOfLevelsInChapter; i++)
        {
            Levels[i].gameObject.SetActive(true);

            // Buttons up to noOfLevelsUnlocked are unlocked and made clickable. Their stars are
            // filled from "Stars" + level number, and a level with no saved stars shows 1. This
            // inner pass repeats for each level in the outer loop with the same result each time.
            for (int k = 0; k <  noOfLevelsUnlocked; k++)
            {
                Locks[k].gameObject.SetActive(false);
                int StarsCount = PlayerPrefs.GetInt("Stars"+(k+1),1);
                for (int j = 0; j < StarsCount; j++)
                {
                    Stars[k].transform.GetChild(j).transform.GetChild(0).gameObject.SetActive(true);
                }
                Levels[k].GetComponent<Button>().interactable = true;
            
            }
        }
		if (UnityEngine.Advertisements.Advertisement.isSupported) {
			UnityEngine.Advertisements.Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
		}

    }
	
	// Update is called once per frame
	void Update () {
		

	}
    public void StartLevel(int levelNo)
    {
        // Levels above the unlocked count do nothing.
        if (levelNo <= noOfLevelsUnlocked)
        {
            LoadingScreen.gameObject.SetActive(true);
			// Chapter 1 loads scene 1 for every level and lets LevelNo choose the content; an
			// interstitial is shown only on even levels. Chapters 2 and 3 load scene levelNo + 2,
			// and chapter 4 loads scene levelNo + 6, so chapter 4 level 2 opens scene 8.
			switch (chapterNo) {
			case 1:
				PlayerPrefs.SetInt ("LevelNo", levelNo);
				Application.LoadLevel (1);
				if (levelNo % 2 == 0) {
				AdmobAd.Instance ().ShowInterstitialAd ();
				AdmobAd.Instance ().LoadInterstitialAd (true);
				}
				break;
			case 2:
				PlayerPrefs.SetInt ("LevelNo", levelNo);
				Application.LoadLevel (levelNo + 2);
				AdmobAd.Instance ().ShowInterstitialAd ();
				AdmobAd.Instance ().LoadInterstitialAd (true);
				break;
			case 3:
				PlayerPrefs.SetInt ("LevelNo", levelNo);
				Application.LoadLevel (levelNo + 2);
				AdmobAd.Instance ().ShowInterstitialAd ();
				AdmobAd.Instance ().LoadInterstitialAd (true);
				break;
			case 4:
				PlayerPrefs.SetInt ("LevelNo", levelNo);
				Application.LoadLevel (levelNo + 6);
				AdmobAd.Instance ().ShowInterstitialAd ();
				AdmobAd.Instance ().LoadInterstitialAd (true);
				break;



			}
        }
    }
	public void Back()
	{
		LoadingScreen.gameObject.SetActive(true);
		Application.LoadLevel (1);
	}

	public void QuitGame()
	{
		Debug.Log ("quit");
		Application.Quit ();
		AdmobAd.Instance ().ShowInterstitialAd ();
		AdmobAd.Instance ().LoadInterstitialAd (false);
	}
	/// <summary>
	/// Flips the stored flag and applies it at once through AudioListener.volume.
	/// </summary>
	public void AudioToggle(){
		music = PlayerPrefs.GetInt("music",0);
		if (music == 0) {
			
			AudioListener.volume = 0;
			PlayerPrefs.SetInt ("music", 1);
			soundOn.gameObject.SetActive (false);
			soundOff.gameObject.SetActive (true);
		} else {
			AudioListener.volume = 1;
			PlayerPrefs.SetInt ("music", 0);
			soundOn.gameObject.SetActive (true);
			soundOff.gameObject.SetActive (false);
		}
	}

	public void GamePlay(){
		LoadingScreen.gameObject.SetActive(true);
		Application.LoadLevel (1);
	}

	/// <summary>
	/// Opens whatever URL the button passes in.
	/// </summary>
	public void Rateus(string link)
	{
		Application.OpenURL(link);
	}
}
