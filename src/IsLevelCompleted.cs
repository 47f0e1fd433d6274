/*
 * Decides whether a level is won or lost and shows the result. Cubes tagged IceCubes are counted
 * as they enter and leave this trigger, and the level completes when the count goes over
 * CubesToFill. On a win it saves stars, gems and progress to PlayerPrefs. Update turns the
 * LineLimit ink left over from DrawLine2D into a bar and a star rating. It also turns on gravity
 * once the first stroke sets DropCubes, and opens the game-over panel when DrawLine2D's timer sets
 * GameOver.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
public class IsLevelCompleted : MonoBehaviour {
    public int CubesToFill = 30;


    /// <summary>
    /// Static ink budget shared with DrawLine2D. Each stored stroke point takes one unit, and Awake
    /// refills it to DotsCount.
    /// </summary>
    public static int LineLimit = 100;
    int NumOfCubes;
    public Transform location;
    public int LastMissionIndex = 76;
    public int DotsCount=100;
    /// <summary>
    /// Drops from 3 to 2 or 1 as ink is used, and becomes both the stars shown and the gems
    /// awarded.
    /// </summary>
    int StarsCount = 3;
    public static bool LevelCompleted;
    public static bool GameOver;
    public GameObject LevelCompletePanel;
    public GameObject GameOverPanel;
    public AudioSource cubes; 
    public GameObject timer;
    public GameObject LevelText;
    public SpriteRenderer Emoji;
    public Sprite HappyEmojy;
    public Sprite WonderEmojy;
    public Rigidbody2D[] Rbies;
    public Text BarPercentage;
    public Image LineBar;
    public GameObject[] GamePlaystars;
    public GameObject[] LevelCompletionStars;
      int StarIndex;
    // Use this for initialization
    void Awake () {
        // The statics keep their values between scene loads, so they are reset here for each new
        // level.
        LineLimit = DotsCount;
		if (Advertisement.isSupported) {
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
		}
        LevelCompleted = false;
        GameOver = false;

    }
	/// <summary>
	/// Random.Range with int arguments excludes the maximum. Half the calls do nothing. Within the
	/// other half, 1 in 20 tries a Unity ad first, and the rest show an interstitial through
	/// AdmobAd.
	/// </summary>
	void ShowAds(){

		int RewardIndex = UnityEngine.Random.Range (0, 2);
		if(RewardIndex==1){
			int i = UnityEngine.Random.Range (0, 20);
			if(i==12){
			if (Advertisement.IsReady () && Advertisement.isInitialized) {
				Advertisement.Show ();
				Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);

			} else {

				AdmobAd.Instance ().ShowInterstitialAd ();
				AdmobAd.Instance ().LoadInterstitialAd (true);
			}
		} else {
			AdmobAd.Instance ().ShowInterstitialAd ();
			AdmobAd.Instance ().LoadInterstitialAd (true);
		}
		}
	}
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "IceCubes")
        {
            cubes.Play();
            NumOfCubes++;
            // The count must go above CubesToFill, so with 30 the 31st cube completes the level.
            // The flags keep completion from firing twice or after a loss.
            if (NumOfCubes > CubesToFill&&!LevelCompleted&&!GameOver)
            {
                Emoji.sprite = HappyEmojy;
                if (Application.loadedLevel != 0&&PlayerPrefs.GetInt("LevelNo", 1) != LastMissionIndex)
                {
						if (PlayerPrefs.GetInt ("LevelNo", 1) > 3) {
							Invoke ("ShowAds", 2);
						}
                    timer.SetActive(false);
                    LevelCompleted = true;
                    LevelText.SetActive(false);
                    // Stars are saved only when this run beats the stored value, which defaults to
                    // 1. A first win with one star therefore adds no gems. Improving from 2 to 3
                    // adds 3 gems, not 1.
                    if (PlayerPrefs.GetInt("Stars"+PlayerPrefs.GetInt("LevelNo", 1),1) < StarsCount)
                    {
                        PlayerPrefs.SetInt("Stars" + PlayerPrefs.GetInt("LevelNo", 1), StarsCount);
                        PlayerPrefs.SetInt("GemsCount", PlayerPrefs.GetInt("GemsCount", 0)+ StarsCount);
                    }
                    Invoke("DelayComplete", 1.5f);
                    int ChapterNo = PlayerPrefs.GetInt("ChapterNo", 1);
                    // The next level is unlocked only when the level just won is the furthest one
                    // unlocked in this chapter.
                    if (PlayerPrefs.GetInt("LevelNo", 1) == PlayerPrefs.GetInt("NoOfLevelsUnlocked" + ChapterNo, 1))
                        PlayerPrefs.SetInt("NoOfLevelsUnlocked" + ChapterNo, PlayerPrefs.GetInt("LevelNo", 1) + 1);
                    // LevelNo is advanced so that the next scene load plays the following level.
                    PlayerPrefs.SetInt("LevelNo", PlayerPrefs.GetInt("LevelNo", 1) + 1);
                }
            }
        }
    }
    /// <summary>
    /// The panel appears 1.5 s after the win, and the first star 1.5 s after that.
    /// </summary>
    void DelayComplete()
    {
        
        Invoke("ShowStar", 1.5f);
        LevelCompletePanel.SetActive(true);
    }
    /// <summary>
    /// Shows one star per call 0.5 s apart, up to StarsCount, which Update keeps setting from the
    /// ink bar. A count of 3 shows three stars.
    /// </summary>
    void ShowStar()
    {
        LevelCompletionStars[StarIndex].SetActive(true);
        StarIndex++;
        if (StarIndex < StarsCount)
        {

            Invoke("ShowStar", .5f);
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "IceCubes")
        {
            NumOfCubes--;
        }
    }
    void Update()
    {
      
        // With DotsCount 100 and 50 ink left, the fill is 0.5, so the third star is hidden and
        // StarsCount becomes 2. At 0.2 only one star remains. Stars are only ever hidden here, and
        // a fill of .66 or more leaves StarsCount unchanged.
        LineBar.fillAmount =(float) LineLimit / DotsCount ;
        BarPercentage.text = ""+(LineBar.fillAmount*100).ToString("F0")+"%";
        if(LineBar.fillAmount<.66&&LineBar.fillAmount>.33)
        {

            GamePlaystars[2].SetActive(false);
            StarsCount = 2;
        }
        else if (LineBar.fillAmount < .33)
        {
            GamePlaystars[1].SetActive(false);
            GamePlaystars[2].SetActive(false);
            StarsCount = 1;
        }
        // The gravityScale check makes this run once, on the frame after the first stroke ends,
        // and drops this body and every body in Rbies together.
        if(MissionManagement.DropCubes&&GetComponent<Rigidbody2D>().gravityScale==0)
        {
            Emoji.sprite = WonderEmojy;
            GetComponent<Rigidbody2D>().gravityScale = 1;
            foreach(Rigidbody2D rb in Rbies)
            {
                rb.gravityScale = 1;
            }
          
        }
        // Checking whether the panel is active keeps the ad from being scheduled again on later
        // frames.
        if (GameOver == true&& GameOverPanel.activeInHierarchy == false&& PlayerPrefs.GetInt("LevelNo")!=LastMissionIndex&&!LevelCompleted)
        {
			if (PlayerPrefs.GetInt ("LevelNo", 1) > 3) {
				Invoke ("ShowAds", 1.5f);
			}
            GameOverPanel.SetActive(true);
        }
    }
}
