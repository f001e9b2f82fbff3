/*
 * Runs the menu scene's UI and services. On each scene load, Start records and reports scores from
 * PlayerPrefs, activates the Play Games platform and starts looping text colour tweens. Unless the
 * "Ads" key is 1, it also loads a banner and an interstitial. OnClickPlay fades the menu out and
 * sets the static StartGame flag, which platform collisions wait for before counting. Update
 * watches Player.enable to play the game-over clip, and OnGUI shows or hides ads using StartGame
 * and the static tmatches count. The leaderboard and achievement buttons open their UIs or
 * authenticate, storing the result in SignedIn.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

using UnityEngine.SocialPlatforms;

using GoogleMobileAds.Api;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class CanvasManager : MonoBehaviour {
    public Text title;
    public CanvasGroup GroupStart;
    public CanvasGroup InGameGUI;
    InterstitialAd interstitial;
    BannerView bannerView;
    public static bool SignedIn;
    public static bool StartGame = false;
    public static int tmatches;
    public AudioClip GOO;
    public Text bests, pbest;
    public bool onPlayaudio;

	// Use this for initialization
	void Start () {
        Analytics.CustomEvent("User punctuation",new Dictionary<string, object>
        {
          {"High Score",PlayerPrefs.GetInt("Best") },
          {"Last Score",PlayerPrefs.GetInt("Last") },
        });
        onPlayaudio = false;
        // Promotes the last round's score to the stored best when it is higher; e.g. Last 12 and
        // Best 9 become Best 12, so both reports below send 12.
        if (PlayerPrefs.GetInt("Last") > PlayerPrefs.GetInt("Best"))
        {
            PlayerPrefs.SetInt("Best", PlayerPrefs.GetInt("Last"));
        }
        Social.ReportScore(PlayerPrefs.GetInt("Last"), "YOUR_LEADERBOARD_ID", (bool success) => { });
        Social.ReportScore(PlayerPrefs.GetInt("Best"), "YOUR_LEADERBOARD_ID", (bool success) => { });

        bests.text = PlayerPrefs.GetInt("Best").ToString();

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
        .Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
        StartGame = false;
        // Clears every running tween before the infinite yoyo loops start, so tweens created in an
        // earlier load of the scene do not keep running alongside the new ones.
        DOTween.KillAll(false);
        title.DOColor(Color.red, 2).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
        bests.DOColor(Color.yellow, 2.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
        pbest.DOColor(Color.yellow, 2.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);

        if (PlayerPrefs.GetInt("Ads") != 1)
        {
            RequestBanner();
            RequestInterstitial();
        }
        // tmatches is static, so this count carries over when the scene is reloaded after a round;
        // OnGUI uses it to pace the interstitial.
        tmatches++;
	}

    void Update()
    {
        if (!Player.enable)
        {
            // onPlayaudio is reset to false in Start, so the game-over clip plays once per scene
            // load however many frames Player.enable stays false.
            if (onPlayaudio == false)
            {
                onPlayaudio = true;
                GetComponent<AudioSource>().PlayOneShot(GOO);
            }          
        }
    }

    public void OnClickPlay()
    {
        GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
        // StartGame turns true only after the menu has faded out, so collisions during the fade
        // are ignored. The in-game group is activated before its fade-in, and the menu is
        // deactivated only after that fade-in finishes.
        GroupStart.DOFade(0, .8f).OnComplete(delegate {
            StartGame = true;
            InGameGUI.gameObject.SetActive(true);
            InGameGUI.DOFade(1, .8f).OnComplete(delegate {
                GroupStart.gameObject.SetActive(false);
            });
        });
    }

    private void RequestBanner()
    {
        string id = "YOUR_BANNER_AD_UNIT_ID";
        bannerView = new BannerView(id, AdSize.SmartBanner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build(); // Instantiate a the request                 
        bannerView.LoadAd(request); // Load the banner with the request
    }

    private void RequestInterstitial()
    {
        string id = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(id);
        AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
        // Load the interstitial with the request.       
        interstitial.LoadAd(request);
    }

    void OnGUI()
    {
        // OnGUI can run several times per frame; tmatches is set to 0 right after Show, so the
        // interstitial opens once per five runs.
        // The banner stays on the menu and is hidden once the game has started.
        if (PlayerPrefs.GetInt("Ads") != 1)
        {
            if (!StartGame)
            {
                // bannerView and interstitial are assigned only in the request methods, which
                // Start calls under the same "Ads" check used here.
                bannerView.Show();
            }
            if (tmatches == 5)
            {
                interstitial.Show();
                tmatches = 0;
            }
            if (StartGame)
            {
                try
                {
                    bannerView.Hide();
                }
                catch {
                }
            }
        }
       
    }

    //Leaderboards
    public void OnClickLeaderBoard()
    {
        GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
        // SignedIn is static, so a successful sign-in carries over across scene reloads; when not
        // signed in, a tap only authenticates, and a later tap opens the leaderboard.
        if (SignedIn)
        {
            // If the leaderboard UI throws, the player signs in again; SignedIn keeps the result.
            try
            {
                Social.ShowLeaderboardUI();
            }
            catch
            {
                Social.localUser.Authenticate((bool success) =>
                {
                    SignedIn = success;
                });
            }          
        }
        else
        {
            Social.localUser.Authenticate((bool success) =>
            {
                SignedIn = success;
            });
        }
    }
    //Achievements
    public void OnClickAchievement()
    {
        GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
        // Follows the same sign-in pattern as OnClickLeaderBoard.
        if (SignedIn)
        {
            try
            {
                Social.ShowAchievementsUI();
            }
            catch
            {
                Social.localUser.Authenticate((bool success) =>
                {
                    SignedIn = success;
                });
            }
        }
        else
        {
            Social.localUser.Authenticate((bool success) =>
            {
                SignedIn = success;
            });
        }
    }
    public void OnRate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.colorpath");
    }
    
}
