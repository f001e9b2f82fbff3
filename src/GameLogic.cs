using UnityEngine;

public class GameLogic : MonoBehaviour {
   
    /// <summary>
    /// Static values read by every PlatformLogiv; GameManager.Start sets FirstRound back to true
    /// each scene.
    /// </summary>
    public static bool FirstRound = true;
    public static float platformconstant = 1.1f;
	// Update is called once per frame
	void Update () {
	
	}
}
