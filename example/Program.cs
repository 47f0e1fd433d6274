// The example host: it plays the engine's part that the scenes would, creating each scene's
// objects with their fields wired (art and sounds are blank placeholders) when the engine
// stand-in loads that scene, and feeds the player's input from commands typed one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    const int LevelCount = 13, CubesPerLevel = 40;
    static bool quit;

    static Program()
    {
        SceneManager.sceneLoaded += scene => { if (scene.buildIndex == 0) Menu(); else Level(); };
        Application.quitting += () => quit = true;
    }

    public static void Main()
    {
        Start();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
            Command(line);
    }

    /// <summary>Starts the game afresh: loads the menu and runs its first frames.</summary>
    public static void Start()
    {
        Engine.Reset();
        quit = false;
        SceneManager.LoadScene(0);
        Engine.Run(0.5f);
    }

    /// <summary>Carries out one typed command, then runs a few frames.</summary>
    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var rest = string.Join(" ", words.Skip(1));
        try
        {
            switch (words.FirstOrDefault())
            {
                case null: return;
                case "click" when words.Length >= 3: Click(words[1], words[2], words.ElementAtOrDefault(3)); break;
                case "draw": Draw(words.Skip(1).Select(p => p.Split(',').Select(Number).ToArray()).ToList()); break;
                case "cubes": Cubes(int.Parse(rest), "OnTriggerEnter2D"); break;
                case "spill": Cubes(int.Parse(rest), "OnTriggerExit2D"); break;
                case "over": Pointer(rest, "OnMouseOver"); break;
                case "out": Pointer(rest, "OnMouseExit"); break;
                case "wait": Engine.Run(Number(rest)); break;
                case "show": Show(); break;
                default: Console.WriteLine("unknown command: " + line); return;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("failed: " + line + ": " + (e.InnerException ?? e).Message);
        }
        Engine.Run(0.1f);
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    // A UI button press: a public method of the live component of that type.
    static void Click(string componentName, string methodName, string argument)
    {
        var component = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == componentName);
        var method = component?.GetType().GetMethod(methodName);
        if (method == null)
        {
            Console.WriteLine("no live " + componentName + " with a public method " + methodName);
            return;
        }
        var arguments = method.GetParameters()
            .Select(p => argument == null ? p.DefaultValue : Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture));
        var result = method.Invoke(component, arguments.ToArray());
        if (result != null) Console.WriteLine(result);
    }

    // The mouse button held through the points, one frame each, then released.
    static void Draw(List<float[]> points)
    {
        foreach (var point in points)
        {
            Input.mousePosition = new Vector3(point[0], point[1], 0);
            Input.leftButtonHeld = true;
            Engine.Frame();
        }
        Input.leftButtonHeld = false;
    }

    // Dropped ice cubes entering or leaving the glass, in place of physics.
    static void Cubes(int count, string message)
    {
        var glass = Object.FindObjectsOfType<IsLevelCompleted>().FirstOrDefault();
        var cubes = Object.FindObjectsOfType<Collider2D>().Where(c => c.tag == "IceCubes").Take(count).ToList();
        if (cubes.Count < count) Console.WriteLine("only " + cubes.Count + " ice cubes have dropped");
        cubes.ForEach(cube => glass.gameObject.SendMessage(message, cube));
    }

    static void Pointer(string name, string message)
    {
        var target = GameObject.Find(name);
        if (target == null) Console.WriteLine("no object named " + name);
        else target.SendMessage(message);
    }

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex);
        var active = Object.FindObjectsOfType<GameObject>();
        foreach (var text in active.Select(g => g.GetComponent<Text>()).Where(t => t != null))
            Console.WriteLine(text.gameObject.name + ": " + text.text);
        var others = active.Where(g => g.GetComponent<Text>() == null).GroupBy(g => g.name);
        Console.WriteLine("objects: " + string.Join(", ", others.Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key)));
        var prefs = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        if (File.Exists(prefs)) Console.Write(File.ReadAllText(prefs));
    }

    static GameObject New(string name, GameObject parent = null, bool active = true)
    {
        var made = new GameObject(name);
        made.transform.SetParent(parent?.transform);
        made.SetActive(active);
        return made;
    }

    static Text Label(string name, GameObject parent = null) => New(name, parent).AddComponent<Text>();

    static T[] Many<T>(int count, Func<T> make) => Enumerable.Range(0, count).Select(_ => make()).ToArray();

    // Scene 0: the menu, the level selection, the pencil shop and the store.
    static void Menu()
    {
        New("Menu").AddComponent<UiFun>();
        var selection = New("Level selection").AddComponent<LevelSelection>();
        selection.Levels = Many(LevelCount, () =>
        {
            var level = New("Level button");
            level.AddComponent<Button>().interactable = false;
            return level;
        });
        selection.Locks = Many(LevelCount, () => New("Lock"));
        selection.Stars = Many(LevelCount, () =>
        {
            var row = New("Star row");
            for (int slot = 0; slot < 3; slot++) New("Star", New("Star slot", row), false);
            return row;
        });
        selection.LoadingScreen = New("Loading screen", active: false);
        selection.soundOn = New("Sound on");
        selection.soundOff = New("Sound off");
        selection.BGMusic = New("BgMusic");
        selection.BGMusic.AddComponent<AudioSource>();

        var shop = New("Pencil shop").AddComponent<Inventory>();
        shop.CheckImages = Many(4, () => New("Check", active: false));
        shop.CharactersPrices = new[] { 0, 20, 50, 100 };
        shop.CharactersPricesTag = Many(4, () => Label("Price").gameObject);
        shop.GemText = Label("Shop gems");
        shop.NotEnoughStars = New("Not enough gems", active: false);

        New("Store").AddComponent<Purchaser>().Stars = Label("Store gems");
        New("Rewarded ads").AddComponent<RewardedAds>().GemText = Label("Ad gems");
        New("Analytics").AddComponent<GoogleAnalytics>();
        New("Screenshot").AddComponent<VoxelBusters.NativePlugins.Demo.Utility>();
    }

    // Every other scene: a level of chapter 1, which shows the content of the saved LevelNo.
    static void Level()
    {
        var bodies = new List<Rigidbody2D>();
        var mission = New("Mission").AddComponent<MissionManagement>();
        mission.MissionStuff = Many(LevelCount, () => New("Level content", active: false));
        mission.cubes = Many(LevelCount, () =>
        {
            var group = New("Cubes", active: false);
            for (int i = 0; i < CubesPerLevel; i++)
            {
                var cube = New("Ice cube", group);
                cube.tag = "IceCubes";
                cube.AddComponent<Collider2D>();
                bodies.Add(cube.AddComponent<Rigidbody2D>());
                bodies.Last().gravityScale = 0;
            }
            return group;
        });
        mission.LevelText = Label("Level text");
        mission.BgMusic = new AudioClip();

        var drawing = New("Drawing").AddComponent<DrawLine2D>();
        drawing.Pencil = New("Pencil", active: false);
        drawing.Pencil.AddComponent<SpriteRenderer>();
        drawing.Pencil.AddComponent<Animation>();
        drawing.Pencil.AddComponent<CharacterToPlayWith>().textures = Many(4, () => new Sprite());
        drawing.TutorialStuff = Many(2, () => New("Tutorial hint"));
        drawing.TimeText = Label("Countdown", New("Countdown panel", active: false));
        drawing.shader = new Shader();

        var glass = New("Glass");
        glass.AddComponent<Rigidbody2D>().gravityScale = 0;
        var level = glass.AddComponent<IsLevelCompleted>();
        level.LastMissionIndex = LevelCount;
        level.cubes = glass.AddComponent<AudioSource>();
        level.timer = New("Timer");
        level.LevelText = mission.LevelText.gameObject;
        level.Emoji = New("Face", glass).AddComponent<SpriteRenderer>();
        level.HappyEmojy = new Sprite();
        level.WonderEmojy = new Sprite();
        level.Rbies = bodies.ToArray();
        level.LineBar = New("Ink bar").AddComponent<Image>();
        level.BarPercentage = Label("Ink percentage");
        level.GamePlaystars = Many(3, () => New("Gameplay star"));
        level.LevelCompletePanel = New("Level complete panel", active: false);
        level.LevelCompletionStars = Many(3, () => New("Completion star", level.LevelCompletePanel, false));
        level.GameOverPanel = New("Game over panel", active: false);

        var complete = level.LevelCompletePanel.AddComponent<OnLevelComplete>();
        complete.Btns = new[] { "Next button", "Retry button", "Home button" }.Select(n => New(n, level.LevelCompletePanel, false)).ToArray();
        complete.GamePlay = level.GamePlaystars.Append(level.LineBar.gameObject).Append(level.BarPercentage.gameObject).ToArray();
        complete.Stars = Many(3, () => New("Star frame", level.LevelCompletePanel, false));
        complete.Rate = New("Rate us", level.LevelCompletePanel, false);

        New("Pause button").AddComponent<OnMouseOverExample>();
    }
}
