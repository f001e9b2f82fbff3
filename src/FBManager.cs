using UnityEngine;
using Facebook.Unity;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Facebook login, shows a welcome with the first name, and shares the current score.
/// </summary>
public class FBManager : MonoBehaviour
{
    public Text MainButton;
    public string name;
    public Font ko;
    public GameObject share;
    bool waitingForName = true;

    // Use this for initialization
    void Start()
    {
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }

    // Update is called once per frame
    void Update()
    {
		// GetName sends a new request every frame until the name arrives, so many requests can be
		// pending; waitingForName turns false only once name is not empty.
		if (FB.IsLoggedIn && waitingForName) {
			GetName ();
            // Before the reply arrives name may still be empty, which leaves only "welcome " on
            // the button.
            MainButton.text = "welcome "+name.ToLower();
            if (name.Length > 0)
            {
                MainButton.font = ko;
                waitingForName = false;
            }
        }
    }


    public void OnFBLogin()
    {
        // The SDK asks the user for these read permissions during login.
        var permissions = new List<string>() { "public_profile", "email", "user_friends" };
        FB.LogInWithReadPermissions(permissions, AuthCallback);
    }
    
    void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to init Facebook");
        }
    }

    void OnHideUnity(bool isGameShown)
    {
        // Pauses the game with timeScale 0 while the Facebook overlay covers it, and goes back to
        // 1 when the game is shown again.
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            // AccessToken class will have session details
            var aToken = AccessToken.CurrentAccessToken;
            // Print current access token's User ID
            Debug.Log(aToken.UserId);
            // Print current access token's granted permissions
            foreach (string perm in aToken.Permissions)
            {
                Debug.Log(perm);
            }
        }
        else
        {
            Debug.Log("User cancelled login");
        }
    }

    public void GetName()
    {
        FB.API("/me?fields=first_name", HttpMethod.GET, OnGetName);
        if (!share.activeSelf)
        {
            share.SetActive(true);
        }
    }

    void OnGetName(IResult result)
    {
        // A failed request has no "first_name"; name stays empty and Update asks again.
        object firstName;
        if (result.ResultDictionary != null && result.ResultDictionary.TryGetValue("first_name", out firstName))
        {
            name = (string)firstName;
        }
    }

    public void OnClickshare()
    {
        #region FB SHARE
        FB.ShareLink(
                new Uri("https://apps.facebook.com/YOUR_FACEBOOK_APP_ID"),
                "I got " + GameManager.score + " can you beat me?",
                "Play Color Path and test your visual skills",
                new Uri("https://www.studio.example/assets/img/logo_color.png"),
                ShareCallback
            );
        #endregion
    }

    void ShareCallback(IShareResult result)
    {
        if (FB.IsLoggedIn)
        {
            Debug.Log("Share success");
        }
    }
}
