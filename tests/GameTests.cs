/*
 * Drives the game through whole-scene tests: the constructor resets the statics and saved
 * preferences the tests read, Begin builds scene 0, and Run advances frames before each check on
 * the menu, gameplay, scoring, ads, Play Games and Facebook. Play presses the menu's play button,
 * Land lands on the next platform in the right or wrong colour, and Reload loads scene 0 again
 * across two frames. State left by one test would reach the next, so the constructor runs first
 * for each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Facebook.Unity;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Program;

// Statics outlive a scene load and the stand-ins keep global state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds scene 0 with the start's builder and runs it through the stand-in's frame loop.
/// </summary>
public class GameTests {
    /// <summary>
    /// Collects console writes so tests can assert on logged lines such as sounds, ad messages and
    /// Facebook results; xUnit makes a new instance per test, so each test starts with an empty
    /// log.
    /// </summary>
    StringWriter output = new StringWriter();

    /// <summary>
    /// Clears state that survives between tests: a score, sign-in, Facebook share or a time scale
    /// of 0 left by the dialog test would otherwise change what the next test sees.
    /// </summary>
    public GameTests()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        Social.Active = null;
        PlayGamesPlatform.Instance = null;
        FB.IsInitialized = FB.IsLoggedIn = false;
        FB.shared = null;
        // tmatches counts starts of scene 0 (one Begin makes it 1, as the menu test checks) and
        // decides when the interstitial shows, so it must restart at zero.
        CanvasManager.tmatches = 0;
        CanvasManager.SignedIn = false;
        Time.timeScale = 1;
    }

    string Output { get { return output.ToString(); } }

    /// <summary>
    /// Runs after Engine.Start so the scene's start-up code has executed before the test looks at
    /// prefs, analytics, ads or sign-in.
    /// </summary>
    static void Begin()
    {
        Engine.Start(Scene0.Build);
        Run();
    }

    /// <summary>
    /// One second is enough because the game shows between 0.7 s and 0.9 s after the click, as
    /// PlayFadesTheMenuOutThenShowsTheGame measures.
    /// </summary>
    static void Play()
    {
        Find<CanvasManager>().OnClickPlay();
        Run(1);
    }

    // The load is done at the end of a frame and the new scene starts in the next.
    static void Reload()
    {
        SceneManager.LoadSceneAsync(0);
        Run();
        Run();
    }

    static PlatformLogiv[] Platforms() { return UnityEngine.Object.FindObjectsOfType<PlatformLogiv>(); }

    // Picks the colour of the next platform, or the other one, lands on it and gives the platforms
    // that the landing spawned, where they were spawned; then lets them rise.
    static (PlatformLogiv landed, Vector3[] spawned) Land(bool rightColour = true)
    {
        // Snapshot taken before landing so Except can single out the platforms this landing
        // created.
        var before = Platforms();
        var next = Next().GetComponent<PlatformLogiv>();
        // Colours are 0 and 1, so 1 - color always picks the other one: 0 gives 1, 1 gives 0.
        Find<Player>().OnClickColor(rightColour ? next.color : 1 - next.color);
        Program.Land();
        // Positions are read before Run, so they are where the platforms appeared, not where they
        // rose to.
        var spawned = Platforms().Except(before).Select(p => p.transform.localPosition).ToArray();
        // Gives the spawned platform time to rise; after it the new platform sits at y -0.265
        // under the player.
        Run(.6f);
        return (next, spawned);
    }

    static void Near(Color expected, Color actual)
    {
        // Sums the per-channel differences and ignores alpha; e.g. (0.01, 0.01, 0.98) against blue
        // gives 0.04, under 0.05, so it passes.
        Assert.True(Math.Abs(expected.r - actual.r) + Math.Abs(expected.g - actual.g) + Math.Abs(expected.b - actual.b) < .05f, actual + " is not " + expected);
    }

    static T Field<T>(object target, string name)
    {
        // Reads a private instance field; GetField returns null for an unknown name, so a misspelt
        // name fails with a NullReferenceException.
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    [Fact]
    public void MenuTurnsLastIntoBestReportsItAndPulses()
    {
        PlayerPrefs.SetInt("Best", 3);
        PlayerPrefs.SetInt("Last", 7);
        Begin();
        var cm = Find<CanvasManager>();
        // Last 7 beats Best 3, so the menu shows 7 while analytics still reports the values read
        // before the update.
        Assert.Equal("7", cm.bests.text);
        Assert.Equal(3, Analytics.events["User punctuation"]["High Score"]);
        Assert.Equal(7, Analytics.events["User punctuation"]["Last Score"]);
        Assert.Same(PlayGamesPlatform.Instance, Social.Active);
        Assert.True(Field<BannerView>(cm, "bannerView").loaded && Field<InterstitialAd>(cm, "interstitial").loaded);
        Assert.Equal(1, CanvasManager.tmatches);
        // The title pulses: its green falls to 0 after two seconds and is back at 1 after two
        // more.
        Run(2);
        Assert.Equal(0, cm.title.color.g, 2);
        Assert.True(cm.bests.color.b < .5f && cm.pbest.color.b < .5f);
        Run(2);
        Assert.Equal(1, cm.title.color.g, 2);
        // The first scene reports before Play Games is active; the next one reaches it, and Best
        // is reported after a lower Last.
        PlayerPrefs.SetInt("Last", 2);
        Reload();
        Assert.Equal(7, PlayGamesPlatform.Instance.scores["YOUR_LEADERBOARD_ID"]);
    }

    [Fact]
    public void PlayFadesTheMenuOutThenShowsTheGame()
    {
        Begin();
        var cm = Find<CanvasManager>();
        cm.OnClickPlay();
        // Checks the click sound and that the game has not started at 0.7 s but has at 0.9 s.
        Run(.7f);
        Assert.Contains("sound: click", Output);
        Assert.False(CanvasManager.StartGame);
        Run(.2f);
        Assert.True(CanvasManager.StartGame && cm.InGameGUI.gameObject.activeSelf);
        Run(.9f);
        Assert.Equal(1, cm.InGameGUI.alpha);
        Assert.False(cm.GroupStart.gameObject.activeSelf);
    }

    [Fact]
    public void ColourButtonsMatchEachPlatformColour()
    {
        Begin();
        Play();
        // The first two platforms are colour 0 then 1, and the player's colour follows the last
        // button pressed.
        Assert.Equal(0, Land().landed.color);
        Assert.Equal(1, Land().landed.color);
        Assert.Equal(1, Player.color);
        Assert.True(Player.enable);
    }

    [Fact]
    public void LandingScoresAndSpawnsTheNextPlatform()
    {
        Begin();
        Play();
        var landing = Land();
        // One landing moves score, platform count and both colour counters from 0 to 1 and spawns
        // one platform.
        Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { GameManager.score, PlatformLogiv.count, GameManager.platformColorCount, GameManager.cameraColorCount });
        Assert.Single(landing.spawned);
    }

    [Fact]
    public void NewPlatformRisesAndTheLeftOneSinks()
    {
        Begin();
        Play();
        var first = Land().landed;
        var risen = Platforms().Last();
        Assert.Equal(-.265f, risen.transform.localPosition.y);
        Assert.Equal(risen.transform.localPosition.x, Player.NextPosition);
        Assert.Equal(Player.NextPosition, Find<Player>().transform.localPosition.x);
        Land();
        // 1.3 s after the next landing the left platform has sunk to -0.3; 1.7 s later it is
        // removed.
        Run(1.3f);
        Assert.Equal(-.3f, first.transform.localPosition.y);
        Run(1.7f);
        Assert.DoesNotContain(first, Platforms());
    }

    [Fact]
    public void WrongColourEndsTheRunAfterScoringItAndReloads()
    {
        Begin();
        Play();
        Land();
        Land();
        var wrong = Land(false);
        // A wrong landing still scores, here the third point, and spawns two platforms.
        Assert.Equal(3, GameManager.score);
        Assert.Equal(2, wrong.spawned.Length);
        Assert.False(Player.enable);
        // The game-over image is mid-fade, so its alpha lies strictly between 0 and 1.
        Assert.InRange(GameObject.Find("GameOver").GetComponent<Image>().color.a, .1f, .9f);
        Run(1.3f);
        // Last is still 0 at 1.3 s and written as 3 by 1.5 s, together with one game-over sound.
        Assert.Equal(0, PlayerPrefs.GetInt("Last"));
        Run(.2f);
        Assert.Single(Regex.Matches(Output, "sound: game over"));
        Assert.Equal(3, PlayerPrefs.GetInt("Last"));
        var steps = PlayGamesPlatform.Instance.achievements;
        // Both incremental achievements receive the run's 3 points.
        Assert.Equal(3, steps["YOUR_INCREMENTAL_ACHIEVEMENT_ID_1"]);
        Assert.Equal(3, steps["YOUR_INCREMENTAL_ACHIEVEMENT_ID_3"]);
        // After the reload the menu shows 3 as best and the player is enabled again.
        Run();
        Assert.Equal("3", Find<CanvasManager>().bests.text);
        Assert.True(Player.enable);
    }

    [Fact]
    public void HudShowsTimeAndScore()
    {
        Begin();
        Play();
        Land();
        // After Play 1 + 0.6 + 64 = 65.6 s of frames have run; the clock shows minutes and
        // two-digit seconds, 1:05.
        Run(64);
        var gm = Find<GameManager>();
        Assert.Equal("1:05", gm.time.text);
        Assert.Equal("1", gm.scoret.text);
    }

    [Fact]
    public void FifthLandingTurnsTheCameraBlue()
    {
        Begin();
        Play();
        for (int i = 0; i < 5; i++)
        {
            Land();
        }
        // Five landings bring cameraColorCount to 5; three seconds let the background fade to
        // blue.
        Run(3);
        Near(Color.blue, Camera.main.backgroundColor);
    }

    [Fact]
    public void ColourStagesChangeAndStartAgainAt75And150()
    {
        Begin();
        var gm = Find<GameManager>();
        // Counters are set directly, without playing, to test the colour stages alone.
        GameManager.cameraColorCount = 35;
        GameManager.platformColorCount = 25;
        Run(3);
        Near(gm.colorcam[0], Camera.main.backgroundColor);
        Near(Color.green, gm.butR.color);
        Near(Color.blue, gm.matY.color);
        GameManager.platformColorCount = 100;
        Run(3);
        Near(Color.yellow, gm.matR.color);
        Near(Color.red, gm.matY.color);
        GameManager.cameraColorCount = 75;
        GameManager.platformColorCount = 150;
        Run();
        // Reaching 75 and 150 sends both counters back to 0 on the next frame.
        Assert.Equal(new[] { 0, 0 }, new[] { GameManager.cameraColorCount, GameManager.platformColorCount });
    }

    [Fact]
    public void FiveLandingsCompleteTheFirstAchievement()
    {
        Begin();
        Play();
        for (int i = 0; i < 5; i++)
        {
            Land();
        }
        var done = PlayGamesPlatform.Instance.achievements;
        // 100 marks the first achievement complete after five points; the next one is not reported
        // at all.
        Assert.Equal(100, done["YOUR_ACHIEVEMENT_ID_APPRENTICE"]);
        Assert.False(done.ContainsKey("YOUR_ACHIEVEMENT_ID_ROOKIE"));
    }

    [Fact]
    public void AchievementsAreReportedFromTheirThresholds()
    {
        Begin();
        // A score of 74 reports four achievements, 100 reports six, including the last one
        // checked.
        GameManager.score = 74;
        Run();
        var done = PlayGamesPlatform.Instance.achievements;
        Assert.Equal(4, done.Count);
        Assert.False(done.ContainsKey("YOUR_ACHIEVEMENT_ID_MASTER"));
        GameManager.score = 100;
        Run();
        Assert.Equal(6, done.Count);
        Assert.True(done.ContainsKey("YOUR_ACHIEVEMENT_ID_GRANDMASTER"));
    }

    [Theory, InlineData(true), InlineData(false)]
    public void ServiceButtonsSignInThenShowTheService(bool leaderboard)
    {
        Begin();
        var cm = Find<CanvasManager>();
        // The first click only signs in; the service is shown on the second.
        Action click = leaderboard ? cm.OnClickLeaderBoard : cm.OnClickAchievement;
        string shown = leaderboard ? "leaderboards:" : "achievements:";
        click();
        Assert.True(PlayGamesPlatform.Instance.authenticated && CanvasManager.SignedIn);
        Assert.DoesNotContain(shown, Output);
        click();
        Assert.Contains(shown, Output);
    }

    [Fact]
    public void RateOpensTheStorePage()
    {
        Begin();
        Find<CanvasManager>().OnRate();
        Assert.Contains("open https://play.google.com/store/apps/details?id=", Output);
    }

    [Fact]
    public void BannerEachGuiAndInterstitialEveryFifthRun()
    {
        Begin();
        var banner = Field<BannerView>(Find<CanvasManager>(), "bannerView");
        // The banner shows in the menu and hides on Play; across starts two to five the
        // interstitial shows once.
        Assert.True(banner.shown);
        Play();
        Assert.False(banner.shown);
        for (int run = 2; run <= 5; run++)
        {
            Assert.DoesNotContain("interstitial ad shows", Output);
            Reload();
        }
        Assert.Single(Regex.Matches(Output, "interstitial ad shows"));
    }

    [Fact]
    public void NoAdsOnceBought()
    {
        PlayerPrefs.SetInt("Ads", 1);
        // Begin makes tmatches 5, the start that showed the interstitial above, yet the bought Ads
        // flag suppresses both ads.
        CanvasManager.tmatches = 4;
        Begin();
        Assert.Null(Field<BannerView>(Find<CanvasManager>(), "bannerView"));
        Assert.DoesNotContain("interstitial ad shows", Output);
    }

    [Fact]
    public void FacebookLoginAsksForThePermissionsAndLogsThem()
    {
        Begin();
        Assert.True(FB.IsInitialized);
        Assert.Contains("facebook: app activated", Output);
        Find<FBManager>().OnFBLogin();
        // Answers the pending login with a user; null cancels, as the next test shows.
        FB.Answer("Ann");
        Assert.True(FB.IsLoggedIn);
        string[] asked = { "public_profile", "email", "user_friends" };
        Assert.Equal(asked, AccessToken.CurrentAccessToken.Permissions);
        Assert.Contains(string.Join("\n", new[] { AccessToken.CurrentAccessToken.UserId }.Concat(asked)), Output);
    }

    [Fact]
    public void CancelledFacebookLoginIsLogged()
    {
        Begin();
        Find<FBManager>().OnFBLogin();
        FB.Answer(null);
        Assert.False(FB.IsLoggedIn);
        Assert.Contains("User cancelled login", Output);
    }

    [Fact]
    public void FacebookWelcomesTheUserByFirstName()
    {
        Begin();
        var fb = Find<FBManager>();
        fb.OnFBLogin();
        FB.Answer("Ann");
        Run();
        // The first name is lower-cased into the greeting, the button switches to the ko font and
        // sharing appears.
        Assert.Equal("welcome ann", fb.MainButton.text);
        Assert.Same(fb.ko, fb.MainButton.font);
        Assert.True(fb.share.activeSelf);
    }

    [Fact]
    public void FacebookShareCarriesTheScore()
    {
        Begin();
        Play();
        Land();
        Find<FBManager>().OnClickshare();
        FB.Answer("");
        // The share text starts with the current score, 1 after one landing, and ends with the app
        // link.
        Assert.StartsWith("I got 1 can you beat me? | ", FB.shared);
        Assert.EndsWith(" | https://apps.facebook.com/YOUR_FACEBOOK_APP_ID", FB.shared);
    }

    [Fact]
    public void FacebookDialogPausesTheGame()
    {
        Begin();
        Find<FBManager>().OnFBLogin();
        // The open dialog sets timeScale to 0, so a second of frames leaves the game timer
        // unchanged; answering restores 1.
        Assert.Equal(0, Time.timeScale);
        float timer = GameManager.timer;
        Run(1);
        Assert.Equal(timer, GameManager.timer);
        FB.Answer(null);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void LandingsBeforePlayOrOnTheSamePlatformScoreNothing()
    {
        Begin();
        // Landing before Play spawns nothing.
        Assert.Empty(Land().spawned);
        Play();
        var landed = Land().landed;
        Assert.Equal(1, GameManager.score);
        int platforms = Platforms().Length;
        // Sending the collision again to the platform already landed on adds no score and no
        // platform.
        landed.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = Find<Player>().gameObject });
        Assert.Equal(1, GameManager.score);
        Assert.Equal(platforms, Platforms().Length);
    }

    [Fact]
    public void BestIsKeptWhenLastIsLower()
    {
        PlayerPrefs.SetInt("Best", 9);
        PlayerPrefs.SetInt("Last", 4);
        Begin();
        // A lower Last leaves Best at 9, and the menu shows 9.
        Assert.Equal(9, PlayerPrefs.GetInt("Best"));
        Assert.Equal("9", Find<CanvasManager>().bests.text);
    }

    // Offsets in x and z, in steps of platformconstant, of the platforms that each landing spawns
    // 5 below the landed one: the first round's counts 1 to 9, then a later round's 0 to 9.
    static readonly string[] Spawns = {
        "-2 0", "", "-1 0,-1 -1", "0 -2", "0 -2", "0 -2", "0 -2", "0 -2", "0 -2",
        "-1 -1,-2 -1", "-3 0", "", "-2 0,-2 -1", "-1 -2", "", "0 -2", "0 -2", "0 -2", "0 -2" };

    [Fact]
    public void SpawnTablesOfTheFirstAndLaterRounds()
    {
        Begin();
        Play();
        for (int i = 0; i < Spawns.Length; i++)
        {
            var landing = Land();
            var at = landing.landed.transform.localPosition;
            // Every spawned platform lies 5 units below the landed one, within three decimal
            // places.
            Assert.All(landing.spawned, p => Assert.Equal(at.y - 5, p.y, 3));
            string offsets = string.Join(",", landing.spawned.Select(p =>
                (int)Math.Round((p.x - at.x) / GameLogic.platformconstant) + " " + (int)Math.Round((p.z - at.z) / GameLogic.platformconstant)));
            Assert.Equal(Spawns[i], offsets);
            // Indices 8 and 18 are the last landings of the first round and of the later round;
            // there count is -1 and FirstRound is false.
            if (i == 8 || i == 18)
            {
                Assert.Equal(-1, PlatformLogiv.count);
                Assert.False(GameLogic.FirstRound);
            }
        }
        // Nineteen right-colour landings in a row leave the player enabled.
        Assert.True(Player.enable);
    }
}
