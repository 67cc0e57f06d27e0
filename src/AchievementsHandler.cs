/*
 * Signs the player in to Google Play Games when the object starts, and gives the UI buttons
 * handlers for retrying sign-in, unlocking achievements, posting the star total to a leaderboard
 * and opening the achievements screen. The platform is activated once in Start, and the other
 * calls go through Unity's Social API. Achievement and score reports are skipped, with no retry,
 * unless the local user is authenticated. Callback results are only logged or used to open the
 * leaderboard.
 */
using UnityEngine;
using System;//To use actions
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
public class AchievementsHandler : MonoBehaviour
{
    public GameObject MainObject;
    public AudioSource OptionSound;
    void Start()
    {
        // Activate comes before any Social call so that Social is routed to Play Games.
        // Authenticate is asynchronous and its callback only logs the outcome.
        PlayGamesPlatform.Activate();//Activate our platform class
        //Sign in to the local services
        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                Debug.Log("You've successfully logged in");
            }
            else
            {
                Debug.Log("Login failed for some reason");
            }
        });

    }

    public void OnLogin()
    {
        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                Debug.Log("You've successfully logged in");
            }
            else
            {
                Debug.Log("Login failed for some reason");
            }
        });
    }

    public void GetAchievement(string str)
    {
        if (Social.localUser.authenticated)
        {
            // A progress of 100 percent marks the achievement fully unlocked in a single report.
            Social.ReportProgress(str, 100, (bool success) => {
                if (success)
                {
                    Debug.Log("You've successfully logged in");
                }
                else
                {
                    Debug.Log("Login failed for some reason");
                }
            });
        }
    }

    public void OpenLeaderboard()
    {
        if (PlayerVals.current.Sounds)
            OptionSound.Play();
        // The star total is read from MainScript at click time, so the posted score is the current
        // total.
        int stars = MainObject.GetComponent<MainScript>().TotalStars();
        if (Social.localUser.authenticated)
        {
            // The leaderboard opens only from the success callback, so a failed report or a
            // signed-out user shows nothing. The cast relies on Start having activated Play Games.
            Social.ReportScore(stars, "YOUR_LEADERBOARD_ID", (bool success) => {
                if (success)
                {
                    PlayGamesPlatform platform = Social.Active as PlayGamesPlatform;
                    platform.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");

                }
                else
                {
                    Debug.Log("Score report failed for some reason");
                }
            });
         }
    }

    public void ShowAcheivements()
    {
        if (PlayerVals.current.Sounds)
            OptionSound.Play();
        // This opens without checking sign-in, unlike the reporting methods.
        Social.ShowAchievementsUI();
    }
	// Update is called once per frame
	void Update ()
    {
		
	}
}
