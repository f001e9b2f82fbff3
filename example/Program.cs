// The start: does the engine's part on the stand-ins. It builds scene 0, runs frames of 1/60 s and
// turns the commands typed on standard input into touches and landings.
using System;
using System.Globalization;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 0 as the scene file holds it; no art, so a material is just a colour.
/// </summary>
public static class Scene0 {
    /// <summary>
    /// Makes a new scene object with the given tag and one new component of type T, and returns
    /// that component, so every label, button and manager built here is a separate object.
    /// </summary>
    static T Add<T>(string name, string tag = "Untagged") where T : Component, new()
    {
        return new GameObject(name) { tag = tag }.AddComponent<T>();
    }

    /// <summary>
    /// The object is named after its starting text, so a later change to text leaves the name as
    /// built.
    /// </summary>
    static Text Label(string text)
    {
        var label = Add<Text>(text);
        label.text = text;
        return label;
    }

    public static void Build()
    {
        // Camera.main looks for this tag, and in the stub its First call throws when no active
        // camera has it.
        Add<Camera>("Main Camera", "MainCamera").backgroundColor = Color.black;
        var matR = new Material { color = Color.red };
        var matY = new Material { color = Color.yellow };
        var gameOver = Add<Image>("GameOver");
        // The game-over image starts transparent and inactive. GameObject.Find returns only active
        // objects, so Show prints its alpha only after something activates it.
        gameOver.color = new Color(0, 0, 0, 0);
        gameOver.gameObject.SetActive(false);

        var gm = Add<GameManager>("GameManager");
        gm.colorcam = new[] { Color.red, Color.grey, Color.blue, Color.black };
        gm.matR = matR;
        gm.matY = matY;
        gm.butR = Add<Image>("RedButton");
        gm.butY = Add<Image>("YellowButton");
        gm.time = Label("0:00");
        gm.scoret = Label("0");
        Add<GameLogic>("GameLogic");

        var cm = Add<CanvasManager>("Canvas");
        cm.title = Label("Pick the colour");
        cm.bests = Label("0");
        cm.pbest = Label("BEST");
        cm.GroupStart = Add<CanvasGroup>("Menu");
        cm.InGameGUI = Add<CanvasGroup>("InGameGUI");
        // The in-game group starts hidden and inactive, and Show uses its activeSelf to pick the
        // in-game line over the menu line.
        cm.InGameGUI.alpha = 0;
        cm.InGameGUI.gameObject.SetActive(false);
        cm.GOO = new AudioClip { name = "game over" };
        cm.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "click" };

        var fb = Add<FBManager>("Facebook");
        fb.MainButton = Label("login with facebook");
        fb.name = "";
        fb.ko = new Font { name = "ko" };
        fb.share = new GameObject("Share");
        fb.share.SetActive(false);

        // Prefab removes these templates from the scene, so they get no Start or Update. Only the
        // copies made below run.
        var red = Engine.Prefab("RedPlatform").AddComponent<PlatformLogiv>();
        var yellow = Engine.Prefab("YellowPlatform").AddComponent<PlatformLogiv>();
        yellow.color = 1;
        // The references are set on the templates before copying, so every copy gets the same
        // field values. platform1 and platform2 point at the templates, so a copy made from them
        // is a fresh platform.
        foreach (var platform in new[] { red, yellow })
        {
            platform.platform1 = red.gameObject;
            platform.platform2 = yellow.gameObject;
            platform.GO = gameOver.gameObject;
        }
        // Red is made first, so it comes first in scene order and is the platform the first
        // landing picks.
        UnityEngine.Object.Instantiate(red.gameObject, new Vector3(0, -.3f, 0), Quaternion.identity);
        UnityEngine.Object.Instantiate(yellow.gameObject, new Vector3(-1.1f, -.3f, 0), Quaternion.identity);
        Add<Player>("Ball", "Player").transform.localPosition = new Vector3(0, .2f, 0);
    }
}

public static class Program {
    const float Step = 1 / 60f;
    // The platform the ball stands on; none until the first landing of the scene.
    static GameObject on;

    public static T Find<T>() { return UnityEngine.Object.FindObjectOfType<T>(); }

    // At least one frame.
    public static void Run(float seconds = 0)
    {
        // The frame count is seconds / Step rounded, but at least one. For example, wait 0.5 runs
        // 30 frames, while 0 or anything under half a step runs 1.
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Step)); i++)
        {
            Engine.Frame(Step);
        }
    }

    /// <summary>
    /// The next platform of the path: the next live one in the order made, or the first when the
    /// ball stands on none in this scene.
    /// </summary>
    public static GameObject Next()
    {
        // FindObjectsOfType lists only active scene objects, in the order they were made. After a
        // scene reload every platform is a new object, so on is not in the list and is reset.
        var path = UnityEngine.Object.FindObjectsOfType<PlatformLogiv>().Select(p => p.gameObject).ToList();
        if (!path.Contains(on))
        {
            on = null;
        }
        // IndexOf(null) is -1, so with no current platform next is 0, the first platform. When on
        // is the last of 3 platforms, next is 3 and the result is null.
        int next = path.IndexOf(on) + 1;
        return next < path.Count ? path[next] : null;
    }

    // The physics' part: the ball leaves its platform and lands on the next one.
    public static void Land()
    {
        var next = Next();
        if (next == null)
        {
            Console.WriteLine("no platform ahead");
            return;
        }
        // The collision carries only the ball. SendMessage calls the named method, whatever its
        // access, on each component of the platform.
        var ball = new Collision { gameObject = Find<Player>().gameObject };
        // The old platform is told the ball left before the new one is told it arrived.
        if (on != null)
        {
            on.SendMessage("OnCollisionExit", ball);
        }
        on = next;
        on.SendMessage("OnCollisionEnter", ball);
    }

    /// <summary>
    /// Any number other than 0 prints as yellow.
    /// </summary>
    static string Colour(int color) { return color == 0 ? "red" : "yellow"; }

    static void Show()
    {
        var cm = Find<CanvasManager>();
        var fb = Find<FBManager>();
        var gm = Find<GameManager>();
        // GameObject.Find skips inactive objects, so the game-over part appears only while that
        // image is active.
        var gameOver = GameObject.Find("GameOver");
        Console.WriteLine((cm.InGameGUI.gameObject.activeSelf ? "time " + gm.time.text + "  score " + gm.scoret.text
            : "menu: " + cm.title.text + " " + cm.title.color + "  best " + cm.bests.text)
            + " | " + fb.MainButton.text + (fb.share.activeSelf ? ", share" : "")
            + " | ball " + Colour(Player.color) + " | camera " + Camera.main.backgroundColor
            + (gameOver != null ? " | game over " + gameOver.GetComponent<Image>().color.a.ToString("0.00") : ""));
        Console.WriteLine("platforms: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<PlatformLogiv>()
            .Select(p => Colour(p.color) + " " + p.transform.localPosition)));
    }

    public static void Main()
    {
        // Start builds scene 0 at once. The frame run next calls every component's Start before
        // the first Show.
        Engine.Start(Scene0.Build);
        Run();
        Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splitting into at most two parts keeps the rest of the line whole, so ok followed by
            // a two-word name passes both words. A blank line gives an empty first word and falls
            // to the help text.
            var words = line.Trim().Split(' ', 2);
            Console.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "play": Find<CanvasManager>().OnClickPlay(); break;
                case "leaderboard": Find<CanvasManager>().OnClickLeaderBoard(); break;
                case "achievements": Find<CanvasManager>().OnClickAchievement(); break;
                case "rate": Find<CanvasManager>().OnRate(); break;
                case "red": Find<Player>().OnClickColor(0); break;
                case "yellow": Find<Player>().OnClickColor(1); break;
                case "land": Land(); break;
                case "facebook": Find<FBManager>().OnFBLogin(); break;
                case "share": Find<FBManager>().OnClickshare(); break;
                // ok alone passes an empty string, which the dialog takes as an answer and not as
                // a cancel.
                case "ok": FB.Answer(words.Length > 1 ? words[1] : ""); break;
                case "cancel": FB.Answer(null); break;
                // The invariant culture makes a point the decimal separator. A wait with no
                // number, or one that does not parse, falls to the help text.
                case "wait" when words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                    Run(seconds);
                    break;
                default:
                    Console.WriteLine("commands: play, red, yellow, land, wait SECONDS, leaderboard, achievements, rate, facebook, share, ok NAME, ok, cancel");
                    // continue skips the frame and the Show after the help text.
                    continue;
            }
            // Each other command runs one frame, so new components start, destroyed objects go and
            // a requested scene load happens before Show. wait has already run its frames.
            if (words[0] != "wait")
            {
                Run();
            }
            Show();
        }
    }
}
