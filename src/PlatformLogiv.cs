/*
 * Controls each platform the player lands on: it rises into place when spawned, counts the
 * landing, ends the game on a colour mismatch, spawns the next platforms and sinks away once left.
 * The static count is shared by all platforms and reset by GameManager.Start; it selects a spawn
 * pattern. A first layout runs until count reaches 9, then count wraps to -1, FirstRound turns
 * false and a second layout repeats. Each platform's hasCollide limits counting and spawning to
 * its first qualifying landing. When Player.enable turns false, a platform's Update shows the
 * game-over image, whose fade saves the score and reloads scene 0.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.ImageEffects;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class PlatformLogiv : MonoBehaviour {
    public GameObject platform1;
    public GameObject platform2;
    public bool hasCollide;
    public int color;
	public static int count =0;
    public GameObject GO;
    // Use this for initialization
    void Start ()
    {
        // Any platform whose local y is not exactly -0.3 is treated as freshly spawned. Spawns
        // appear 5 units below the platform that created them, slide up to -0.265 in half a second
        // and store their x in Player.NextPosition.
        if (transform.localPosition.y != -.3f)
        {
            hasCollide = false;
            transform.DOLocalMoveY(-.265f, .5f).SetEase(Ease.OutSine);
            Player.NextPosition = transform.localPosition.x;
            Debug.Log(color+" platform");
        }      
    }	
	// Update is called once per frame
	void Update () {
        // Once Player.enable is false, the first platform to see GO still hidden shows it and
        // starts the one fade, whose OnComplete reports achievements, saves "Last" and reloads
        // scene 0.
        if (!Player.enable && !GO.activeSelf)
        {
            GO.SetActive(true);
            GO.GetComponent<UnityEngine.UI.Image>().DOFade(1,2).SetEase(Ease.Linear).OnComplete(delegate {
                #region Achievement
                // Each of the three incremental achievements advances by this round's score.
                GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(
                 "YOUR_INCREMENTAL_ACHIEVEMENT_ID_1", GameManager.score, (bool success) => {
                 });
                GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(
                "YOUR_INCREMENTAL_ACHIEVEMENT_ID_2", GameManager.score, (bool success) => {
                });
                GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(
                "YOUR_INCREMENTAL_ACHIEVEMENT_ID_3", GameManager.score, (bool success) => {
                });
                #endregion
                // Saved before the reload so CanvasManager.Start in the new scene can compare it
                // with the best score and report it.
                PlayerPrefs.SetInt("Last", GameManager.score);
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(0);
            });            
        }
    }
    //colision with platform logic
    void OnCollisionEnter(Collision coll)
    {
        if (CanvasManager.StartGame == true)
        {
            // Checked on every collision, not only the first; a mismatch ends the round, which
            // CanvasManager and every platform's Update notice through Player.enable.
            if (color != Player.color)
            {
                Player.enable = false;
            }
            
            if (hasCollide == false)
            {
                // count increments before the spawn choice below, so the first landing after
                // GameManager.Start sees count 1.
                count++;
                Debug.Log(count);
                GameManager.score++;
                GameManager.platformColorCount++;
                GameManager.cameraColorCount++;
            }            
            // First layout, by count after the increment: 1 spawns one platform two steps back in
            // x; 2 spawns none; 3 spawns two, one step back in x, the second also one step back in
            // z; 4 to 9 each spawn one two steps back in z.
            if (GameLogic.FirstRound)
            {
                if (count < 4)
                {
                    if (coll.gameObject.tag == "Player" && !hasCollide)
                    {
                        hasCollide = true;
                        if (count < 2)
                        {
                            // With platformconstant 1.1, a platform at x 0, y -0.265 spawns one at
                            // x -2.2, y -5.265, which its own Start then lifts to -0.265.
                            Instantiate(RandomPlatform(), new Vector3(transform.localPosition.x - GameLogic.platformconstant * 2, transform.localPosition.y - 5, transform.localPosition.z), Quaternion.identity);
                        }
                        else if (count == 3)
                        {
                            Instantiate(RandomPlatform(), new Vector3(transform.localPosition.x - GameLogic.platformconstant, transform.localPosition.y - 5, transform.localPosition.z), Quaternion.identity);
                            Instantiate(RandomPlatform(), new Vector3(transform.localPosition.x - GameLogic.platformconstant, transform.localPosition.y - 5, transform.localPosition.z - GameLogic.platformconstant), Quaternion.identity);
                        }
                    }
                }
                else
                {
                    // Unlike the count<4 branch, this one does not check the Player tag.
                    if (!hasCollide)
                    {
                        hasCollide = true;
                        if (count < 5)
                        {
                            Instantiate(RandomPlatform(), new Vector3(transform.localPosition.x, transform.localPosition.y - 5, transform.localPosition.z - GameLogic.platformconstant * 2), Quaternion.identity);
                        }
                        else if (count < 6)
                        {

                            Instantiate(RandomPlatform(), new Vector3(transform.localPosition.x, transform.localPosition.y - 5, transform.localPosition.z - GameLogic.platformconstant * 2), Quaternion.identity);
                        }
                        else if (count < 7)
                        {
                            Instantiate(RandomPlatform(), new Vector3(transform.localPosition.x, transform.localPosition.y - 5, transform.localPosition.z - GameLogic.platformconstant * 2), Quaternion.identity);
                        }
                        else if (count < 10)
                        {
                            Instantiate(RandomPlatform(), new Vector3(transform.localPosition.x, transform.localPosition.y - 5, transform.localPosition.z - GameLogic.platformconstant * 2), Quaternion.identity);
                        }
                    }
                                       
                }
            }
            else
            {
                // Later layout: 0 spawns two, one step back in z and one or two steps back in x; 1
                // spawns one three steps back in x; 2 none; 3 two; 4 one, one step back in x and
                // two in z; 5 none; 6 to 9 one each, two steps back in z.
                if (count < 4)
                {
                    if (coll.gameObject.tag == "Player" && !hasCollide)
                    {
                        hasCollide = true;
                        if (count < 1)
                        {
                            Instantiate(RandomPlatform(), new Vector3(transform.localPosition.x - GameLogic.platformconstant, transform.localPosition.y - 5, transform.localPosition.z - GameLogic.platformconstant), Quaternion.identity);
                            Instantiate(RandomPlatform(), new Vector3(transform.localPosition.x - GameLogic.platformconstant * 2, transform.localPosition.y - 5, transform.localPosition.z - GameLogic.platformconstant), Quaternion.identity);
                        }
                        else if (count < 2)
                        {
                            Instantiate(RandomPlatform(), new Vector3(transform.localPosition.x - GameLogic.platformconstant * 3, transform.localPosition.y - 5, transform.localPosition.z), Quaternion.identity);
                        }
                        else if (count == 3)
                        {
                            Debug.Log(4);
                            Instantiate(RandomPlatform(), new Vector3(transform.localPosition.x - GameLogic.platformconstant * 2, transform.localPosition.y - 5, transform.localPosition.z), Quaternion.identity);
                            Instantiate(RandomPlatform(), new Vector3(transform.localPosition.x - GameLogic.platformconstant * 2, transform.localPosition.y - 5, transform.localPosition.z - GameLogic.platformconstant), Quaternion.identity);
                        }
                    }
                }
                else
                {
                    if (count >= 10)
                    {
                    } 
                    else if (coll.gameObject.tag == "Player" && !hasCollide)
                    {
                        hasCollide = true;
                        if (count < 5)
                        {
                            Instantiate(RandomPlatform(), new Vector3(transform.localPosition.x - GameLogic.platformconstant, transform.localPosition.y - 5, transform.localPosition.z - GameLogic.platformconstant * 2), Quaternion.identity);
                        }
                        else if (count >= 7 && count <= 8)
                        {
                            Instantiate(RandomPlatform(), new Vector3(transform.localPosition.x, transform.localPosition.y - 5, transform.localPosition.z - GameLogic.platformconstant * 2), Quaternion.identity);

                        }
                        else if (count < 6)
                        {
                        }
                        else
                        if (count < 7)
                        {
                            Instantiate(RandomPlatform(), new Vector3(transform.localPosition.x, transform.localPosition.y - 5, transform.localPosition.z - GameLogic.platformconstant * 2), Quaternion.identity);
                        }
                        else if (count == 9)
                        {
                            Instantiate(RandomPlatform(), new Vector3(transform.localPosition.x, transform.localPosition.y - 5, transform.localPosition.z - GameLogic.platformconstant * 2), Quaternion.identity);
                        }                
                    }
                }    
            }
            // The reset runs after spawning, so landing 9 still spawns; the next counted landing
            // raises -1 to 0, which the later layout handles.
            if (count == 9)
            {
                count = -1;
                GameLogic.FirstRound = false;
            }
        } 
    }
    //Destroying platform logic
    void OnCollisionExit(Collision coll)
    {
        // Each exit starts its own tween: after a two-second delay the platform sinks to y -5 over
        // 1.5 seconds and is then destroyed.
        transform.DOLocalMoveY(-5, 1.5f).SetEase(Ease.InSine).SetDelay(2).OnComplete(delegate {
            Destroy(gameObject);
        });
    }
    //Random platform
    GameObject RandomPlatform()
    {
        // Range with int bounds excludes 100, so 0-49 and 50-99 give each prefab an even chance.
        int random = Random.Range(0, 100);

        if (random < 50)
        {
            return platform1;
        }
        else
        {
            return platform2;
        }
    }

    IEnumerator GameOver()
    {
        yield return null;
    }
}
