// One test a job of the game, each played through the example host's scenes and commands,
// then tests of the rules those jobs rest on. Each begins from erased PlayerPrefs.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test. It wipes saved
    /// prefs, makes ads finish and leaves store purchases unpaid, then starts the program. Tests
    /// that change these statics are reset here by the next test.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Advertisement.viewerResult = ShowResult.Finished;
        StandInStore.paysForTest = false;
        Program.Start();
    }

    /// <summary>
    /// Sends the commands one at a time, in the order given, to Program.Command.
    /// </summary>
    static void Run(params string[] commands) => commands.ToList().ForEach(Program.Command);

    /// <summary>
    /// Captures everything the commands print. The finally restores the previous writer even when a
    /// command throws, so later tests and the runner print normally again.
    /// </summary>
    static string Output(params string[] commands)
    {
        var output = new StringWriter();
        var console = System.Console.Out;
        System.Console.SetOut(output);
        try { Run(commands); }
        finally { System.Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>
    /// Writes the given prefs over the saved ones without erasing the rest, then starts the program
    /// again so it reads them. With no arguments it only restarts, keeping saved state. For
    /// example, Restart(("GemsCount", 30)) begins with 30 gems.
    /// </summary>
    static void Restart(params (string key, int value)[] prefs)
    {
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        Program.Start();
    }

    // A stroke of that many points (100 ink), then the glass filled and the panel shown.
    static void Win(int points = 4) => Run(Stroke(points), "cubes 31", "wait 5");

    /// <summary>
    /// Builds one horizontal stroke through the points 1,0 up to n,0. Stroke(3) gives "draw 1,0 2,0
    /// 3,0". The stroke test shows four points take ink from 100 down to 96.
    /// </summary>
    static string Stroke(int points) => "draw " + string.Join(" ", Enumerable.Range(1, points).Select(x => x + ",0"));

    /// <summary>
    /// The tests treat index 0 as the menu, where Home leads, and index 1 as the level, where Play
    /// and New lead.
    /// </summary>
    static int Scene => SceneManager.GetActiveScene().buildIndex;
    static int Pref(string key) => PlayerPrefs.GetInt(key); // 0: nothing saved
    /// <summary>
    /// Counts every live object whose name matches exactly, active or not as FindObjectsOfType
    /// allows.
    /// </summary>
    static int Count(string name) => Object.FindObjectsOfType<GameObject>().Count(g => g.name == name);
    /// <summary>
    /// If no object has that name, Find returns null and this throws.
    /// </summary>
    static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;
    /// <summary>
    /// Single throws unless exactly one live object of type T exists, so each use also asserts
    /// there is one.
    /// </summary>
    static T Live<T>() where T : Object => Object.FindObjectsOfType<T>().Single();

    [Fact]
    public void MenuNewErasesProgressAndPlayKeepsIt()
    {
        // Seven saved gems show the difference: Play keeps them and New clears them to 0.
        PlayerPrefs.SetInt("GemsCount", 7);
        Run("click UiFun Play");
        Assert.Equal((1, 7), (Scene, Pref("GemsCount")));
        Run("click MissionManagement Home");
        Assert.Equal(0, Scene);
        Run("click UiFun New");
        Assert.Equal((1, 0), (Scene, Pref("GemsCount")));
    }

    [Fact]
    public void LevelSelectionUnlocksReachedLevelsStartsThemAndSavesTheSound()
    {
        // Three levels are unlocked, and only the first two have stars saved.
        Restart(("NoOfLevelsUnlocked1", 3), ("Stars1", 3), ("Stars2", 2));
        var selection = Live<LevelSelection>();
        Assert.Equal(new[] { true, true, true, false }, selection.Levels.Take(4).Select(l => l.GetComponent<Button>().interactable));
        Assert.Equal(10, Count("Lock"));
        Assert.Equal(3 + 2 + 1, Count("Star"));

        // Turning the sound off saves music as 1. The restart then checks that the saved value is
        // read back into the volume and into which icon shows.
        Run("click LevelSelection AudioToggle");
        Assert.Equal((0f, 1), (AudioListener.volume, Pref("music")));
        Restart();
        Assert.Equal((0f, 1, 0), (AudioListener.volume, Count("Sound off"), Count("Sound on")));
        Run("click LevelSelection AudioToggle");
        Assert.Equal((1f, 0), (AudioListener.volume, Pref("music")));

        // Level 4 is still locked, so this click stays on the menu and saves no level number.
        Run("click LevelSelection StartLevel 4");
        Assert.Equal((0, 0), (Scene, Pref("LevelNo")));
        Run("click LevelSelection StartLevel 3");
        Assert.Equal((1, 3, "Level 3"), (Scene, Pref("LevelNo"), TextOf("Level text")));
    }

    [Fact]
    public void AStrokeSpendsInkDropsTheCubesAndStartsTheTimer()
    {
        // While the pointer is over the pause button, a stroke draws no line and spends no ink.
        Run("click UiFun New", "over Pause button", Stroke(2));
        Assert.Empty(Object.FindObjectsOfType<LineRenderer>());
        Assert.Equal(100, IsLevelCompleted.LineLimit);

        Run("out Pause button", Stroke(4));
        Assert.Equal(4, Live<LineRenderer>().positionCount);
        Assert.Equal((96, "96%"), (IsLevelCompleted.LineLimit, TextOf("Ink percentage")));
        Assert.Equal(1, Live<IsLevelCompleted>().GetComponent<Rigidbody2D>().gravityScale);
        // Forty ice cubes exist once the first stroke has been drawn.
        Assert.Equal(40, Count("Ice cube"));
        Run("wait 7.5");
        Assert.Equal("3", TextOf("Countdown"));

        // A line without physics ends its stroke the same way.
        Run("click MissionManagement Restart");
        // Turns physics off after the restart so both strokes go down the path without physics.
        // They leave two lines and no Pencil object.
        Live<DrawLine2D>().usePhysics = false;
        Run(Stroke(2), Stroke(2));
        Assert.Equal((2, 0), (Object.FindObjectsOfType<LineRenderer>().Length, Count("Pencil")));
        Assert.Equal(1, Live<IsLevelCompleted>().GetComponent<Rigidbody2D>().gravityScale);
    }

    [Fact]
    public void FillingTheGlassWinsTheLevel()
    {
        // Thirty cubes are one short of a win. The thirty-first, plus five seconds, completes
        // level 1 with 3 stars and 3 gems, and unlocks and selects level 2.
        Run("click UiFun New", Stroke(4), "cubes 30", "wait 1");
        Assert.False(IsLevelCompleted.LevelCompleted);
        Run("cubes 1", "wait 5");
        Assert.Equal((3, 3, 2, 2), (Pref("Stars1"), Pref("GemsCount"), Pref("NoOfLevelsUnlocked1"), Pref("LevelNo")));
        Assert.Equal((3, 3, 0), (Count("Completion star"), Count("Star frame"), Count("Ink bar")));
        Assert.Equal(3, new[] { "Next button", "Retry button", "Home button" }.Sum(Count));
    }

    [Fact]
    public void RunningOutOfTimeLosesTheLevel()
    {
        // The clock runs out with 20 cubes in. Cubes added after the game-over panel bring no
        // completion, no unlock and no gems.
        Run("click UiFun New", Stroke(4), "cubes 20", "wait 10.5");
        Assert.Equal(1, Count("Game over panel"));
        Run("cubes 11", "wait 2");
        Assert.Equal((0, 0, 0), (Count("Level complete panel"), Pref("NoOfLevelsUnlocked1"), Pref("GemsCount")));
    }

    [Fact]
    public void LevelButtonsSkipByAdRetryAndGoHome()
    {
        Run("click UiFun New");
        // A skipped ad must not skip the level. Only the finished one moves to level 2 and unlocks
        // it.
        Advertisement.viewerResult = ShowResult.Skipped;
        Run("click MissionManagement ShowUnityAd");
        Assert.Equal((0, 0), (Pref("LevelNo"), Pref("NoOfLevelsUnlocked1")));
        Advertisement.viewerResult = ShowResult.Finished;
        Run("click MissionManagement ShowUnityAd");
        Assert.Equal((2, 2, "Level 2"), (Pref("LevelNo"), Pref("NoOfLevelsUnlocked1"), TextOf("Level text")));

        Win();
        // The win on level 2 has already unlocked level 3, so Retry replays level 2 and leaves the
        // unlock at 3.
        Run("click MissionManagement Retry");
        Assert.Equal((2, 3, "Level 2"), (Pref("LevelNo"), Pref("NoOfLevelsUnlocked1"), TextOf("Level text")));
        Run("click MissionManagement Home");
        Assert.Equal(0, Scene);
    }

    [Fact]
    public void PencilShopBuysWithEnoughGemsOnly()
    {
        // With 30 gems, pencil 3 is too dear. Pencil 2 costs 20, which leaves 10, and buying it
        // selects index 1.
        Restart(("GemsCount", 30));
        Run("click Inventory PencilSelectingOrBuying 3");
        Assert.Equal((30, 0, 1), (Pref("GemsCount"), Pref("PencilBought3"), Count("Not enough gems")));

        Run("click Inventory PencilSelectingOrBuying 2");
        Assert.Equal((10, 1, 1), (Pref("GemsCount"), Pref("PencilBought2"), Pref("PencilSelected")));
        var shop = Live<Inventory>();
        Assert.Equal(new[] { false, true, false, false }, shop.CheckImages.Select(c => c.activeInHierarchy));
        Assert.False(shop.CharactersPricesTag[1].activeInHierarchy);

        // Drawing in the level shows the texture at the selected index on the pencil sprite.
        Run("click UiFun Play", Stroke(2));
        var pencil = Live<DrawLine2D>().Pencil;
        Assert.Same(pencil.GetComponent<CharacterToPlayWith>().textures[1], pencil.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void StoreCreditsOnlyPaidPurchasesAndNoAdsStopsInterstitials()
    {
        // While paysForTest is false, a purchase credits no gems.
        Run("click Purchaser Buy5000COINS");
        Assert.Equal(0, Pref("GemsCount"));

        StandInStore.paysForTest = true;
        // Each product adds exactly its own amount to the gems saved before it, and prints a line
        // naming that amount.
        foreach (var (product, amount) in new[] { ("50", 50), ("100", 100), ("200", 200), ("500", 500), ("5000", 5000) })
        {
            int before = Pref("GemsCount");
            Assert.Contains("bought " + amount + " coins", Output("click Purchaser Buy" + product + "COINS"));
            Assert.Equal(before + amount, Pref("GemsCount"));
        }

        // Starting level 2 shows an interstitial. After NoAds is bought and saved as 1, it does
        // not.
        Restart(("NoOfLevelsUnlocked1", 2));
        Assert.Contains("Interstitial", Output("click LevelSelection StartLevel 2"));
        Run("click MissionManagement Home", "click Purchaser BuyNoAds");
        Assert.Equal(1, Pref("NoAds"));
        Assert.DoesNotContain("Interstitial", Output("click LevelSelection StartLevel 2"));
    }

    [Fact]
    public void RewardedAdsGiveGemsOnlyWhenWatchedToTheEnd()
    {
        // Each component pays its own reward for a finished ad. Skipped and failed views follow,
        // and they must leave the total unchanged.
        foreach (var (component, gems) in new[] { ("RewardedAds", 15), ("Inventory", 20), ("Purchaser", 20) })
        {
            int before = Pref("GemsCount");
            Run("click " + component + " ShowUnityAd");
            Assert.Equal(before + gems, Pref("GemsCount"));
            foreach (var result in new[] { ShowResult.Skipped, ShowResult.Failed })
            {
                Advertisement.viewerResult = result;
                Run("click " + component + " ShowUnityAd");
                // Puts Finished back so the next component's first view pays.
                Advertisement.viewerResult = ShowResult.Finished;
            }
            Assert.Equal(before + gems, Pref("GemsCount"));
        }
    }

    [Fact]
    public void ScreenshotIsSavedWhereTheUtilityNamesIt()
    {
        // Deleting the file first proves that the restart writes it anew at the path the utility
        // returns.
        File.Delete(VoxelBusters.NativePlugins.Demo.Utility.GetScreenshotPath());
        Restart();
        Assert.True(File.Exists(VoxelBusters.NativePlugins.Demo.Utility.GetScreenshotPath()));
    }

    [Theory]
    [InlineData(40, 2)]
    [InlineData(70, 1)]
    public void InkLeftSetsTheStarBand(int points, int stars)
    {
        // From 100 ink, 40 points leave 60, which gives two stars. Seventy points leave 30, which
        // gives one star. Only the two-star win pays gems, matching the star count; a one-star win
        // pays 0.
        Run("click UiFun New", Stroke(points));
        Assert.Equal(stars, Count("Gameplay star"));
        Run("cubes 31", "wait 5");
        Assert.Equal(stars, Count("Completion star"));
        Assert.Equal(stars > 1 ? stars : 0, Pref("GemsCount"));
    }

    [Fact]
    public void ReplaysGiveGemsOnlyForABetterResultAndUnlockNothing()
    {
        // Level 1 already had 2 stars saved, and the 3-star win pays 3 gems. The retry repeats 3
        // stars, so the total stays 3 and the unlock stays at 3.
        Restart(("NoOfLevelsUnlocked1", 3), ("Stars1", 2));
        Run("click LevelSelection StartLevel 1");
        Win();
        Assert.Equal((3, 3, 3), (Pref("Stars1"), Pref("GemsCount"), Pref("NoOfLevelsUnlocked1")));
        Run("click MissionManagement Retry");
        Win();
        Assert.Equal((3, 3, 2), (Pref("GemsCount"), Pref("NoOfLevelsUnlocked1"), Pref("LevelNo")));
    }
}
