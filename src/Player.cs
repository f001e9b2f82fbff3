using UnityEngine;

/// <summary>
/// The ball: its colour is picked with the two colour buttons, and it moves toward the x of the
/// newest platform while the run lasts.
/// </summary>
public class Player : MonoBehaviour {
    /// <summary>
    /// Statics outlive a scene load, so Start sets enable back to true; PlatformLogiv ends the run
    /// while it is false.
    /// </summary>
    public static bool enable;
    public static float NextPosition;
    public static int color;

	// Use this for initialization
	void Start () {
        enable = true;
	}

	// Update is called once per frame
	void Update () {
        if (enable)
        {
            Vector3 position = transform.localPosition;
            position.x = Mathf.MoveTowards(position.x, NextPosition, 5 * Time.deltaTime);
            transform.localPosition = position;
        }
	}

    // The red and yellow buttons pass the colour number of their platforms: 0 red, 1 yellow.
    public void OnClickColor(int platformColor)
    {
        color = platformColor;
    }
}
