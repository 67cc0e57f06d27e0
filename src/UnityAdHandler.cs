/*
 * Wraps Unity Ads. ShowAd plays the default placement, and ShowRewardedAd plays the rewarded video
 * and stores the reward so HandleShowResult can grant it.
 */
using UnityEngine.Advertisements;
using UnityEngine;

public class UnityAdHandler : MonoBehaviour
{
    public string rewardType;

    public void ShowAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    public void ShowRewardedAd(string reward)
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            rewardType = reward;

            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    /// <summary>
    /// Only a finished view grants a reward: "undos" adds five undos and "skips" adds one skip. The
    /// save runs for every finished view, while skipped or failed views only log.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");

                if(rewardType == "undos")
                    PlayerVals.current.Undos += 5;

                if(rewardType == "skips")
                PlayerVals.current.skips++;

                GameIO.Save();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
