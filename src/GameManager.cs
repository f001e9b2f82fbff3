/*
 * Drives the round's HUD and visual progression from static counters that platform collisions
 * raise. Start zeroes the timer, score, colour counters and platform count and sets FirstRound, so
 * each scene reload begins a fresh round. Every frame, Update advances the timer, restarts colour
 * tweens for the camera background, platform materials and buttons from the current counters, and
 * reports score achievements. OnGUI writes the timer and score to their texts.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityStandardAssets.ImageEffects;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GameManager : MonoBehaviour {
    public GameObject cube;
    public static int Score;
    public static float Timer;
    public static float timer;
    public static int score;
    public Color[] colorcam;
    public static int cameraColorCount;
    public static int platformColorCount;
    public Material matR;
    public Material matY;
    public Image butR;
    public Image butY;
    public Text time;
    public Text scoret;

    // Use this for initialization
    void Start () {
        timer = 0;
        PlatformLogiv.count = 0;
        GameLogic.FirstRound = true;
        score = 0;
        cameraColorCount = 0;
        platformColorCount = 0;
	}
	// Update is called once per frame
	void Update () {
        timer += Time.deltaTime;
        CallChangeColor();
        CheckAchievemnt();
    }
    void OnGUI()
    {
        // E.g. timer 125.7 gives minutes 2 and seconds 5, shown as "2:05".
        int minutes = Mathf.FloorToInt(timer / 60F);
        int seconds = Mathf.FloorToInt(timer - minutes * 60);

        time.text = string.Format("{0:0}:{1:00}", minutes, seconds);
        scoret.text = score.ToString();
    }

    //Change color cam
    public void CallChangeColor()
    {
        // Runs every frame, so a new one-second tween toward the band's colour starts each frame.
        // cameraColorCount picks the band: 0-4 black, 5-9 blue, 10-24 magenta, 25-34 green, and
        // 35-74 colorcam[0] to colorcam[3] in steps of ten; e.g. 40 uses colorcam[0].
        if (cameraColorCount < 5)
        {
            Camera.main.DOColor(Color.black, 1).SetEase(Ease.OutSine);
        }
        else
        if (cameraColorCount < 10)
        {
            Camera.main.DOColor(Color.blue, 1).SetEase(Ease.OutSine);
        }
        else
        if (cameraColorCount < 15)
        {
            Camera.main.DOColor(Color.magenta, 1).SetEase(Ease.OutSine);
        }
        else
        if (cameraColorCount < 25)
        {
            Camera.main.DOColor(Color.magenta, 1).SetEase(Ease.OutSine);
        }
        else
        if (cameraColorCount < 35)
        {
            Camera.main.DOColor(Color.green, 1).SetEase(Ease.OutSine);
        }
        else
        if (cameraColorCount < 45)
        {
            // colorcam needs at least 4 entries once cameraColorCount reaches 35.
            Camera.main.DOColor(colorcam[0], 1).SetEase(Ease.OutSine);
        }
        else
        if (cameraColorCount < 55)
        {
            Camera.main.DOColor(colorcam[1], 1).SetEase(Ease.OutSine);
        }
        else
        if (cameraColorCount < 65)
        {
            Camera.main.DOColor(colorcam[2], 1).SetEase(Ease.OutSine);
        }
        else
        if (cameraColorCount < 75)
        {
            Camera.main.DOColor(colorcam[3], 1).SetEase(Ease.OutSine);
        }
        else
        {
            // From 75 the counter returns to 0, so no camera tween starts this frame and the next
            // frame heads back to black.
            cameraColorCount = 0;
        }

        // Changing a Material's colour recolours every renderer sharing that material, and the
        // matching button images keep the two choices in step with the platforms; e.g. counts
        // 25-49 turn the pair green and blue.
        if (platformColorCount < 25)
        {
            matR.DOColor(Color.red, .5f);
            butR.DOColor(Color.red, .5f);
            matY.DOColor(Color.yellow, .5f);
            butY.DOColor(Color.yellow, .5f);
        }
        else
        if (platformColorCount < 50)
        {
            matR.DOColor(Color.green, .5f);
            butR.DOColor(Color.green, .5f);
            matY.DOColor(Color.blue, .5f);
            butY.DOColor(Color.blue, .5f);
        }
        else
        if (platformColorCount < 75)
        {
            matR.DOColor(Color.black, .5f);
            butR.DOColor(Color.black, .5f);
            matY.DOColor(Color.red, .5f);
            butY.DOColor(Color.red, .5f);
        }
        else
        if (platformColorCount < 100)
        {
            matR.DOColor(Color.magenta, .5f);
            butR.DOColor(Color.magenta, .5f);
            matY.DOColor(Color.grey, .5f);
            butY.DOColor(Color.grey, .5f);
        }
        else
        if (platformColorCount < 150)
        {
            matR.DOColor(Color.yellow, .5f);
            butR.DOColor(Color.yellow, .5f);
            matY.DOColor(Color.red, .5f);
            butY.DOColor(Color.red, .5f);
        }
        else
        {
            // From 150 the platform counter wraps to 0, so red and yellow return on the next
            // frame.
            platformColorCount = 0;
        }
    }

    public void CheckAchievemnt()
    {
        // Checked every frame: each threshold the score has reached is reported as complete again;
        // e.g. score 30 sends three reports per frame.
        if (score >= 5)
        {          
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_APPRENTICE", 100, (bool success) => {
            });
        }
        if (score >= 10)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_ROOKIE", 100, (bool success) => {
            });
        }
        if (score >= 25)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_EXPERIENCED", 100, (bool success) => {
            });
        }
        if (score >= 50)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_VETERAN", 100, (bool success) => {
            });
        }
        if (score >= 75)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_MASTER", 100, (bool success) => {
            });
        }
        if (score >= 100)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_GRANDMASTER", 100, (bool success) => {
            });
        }
    }
}
