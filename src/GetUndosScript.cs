/*
 * Handles the yes/no prompt that offers undos for watching a rewarded ad. Either answer closes the
 * prompt, sets MainScript.cooldown to 30 and unpauses the game. Yes also asks the UnityAdHandler
 * on UAH for the "undos" ad.
 */
using UnityEngine;
public class GetUndosScript : MonoBehaviour {
    public GameObject UAH;
    public AudioSource optionSound;
    // Use this for initialization
    void Start() {

    }

    public void NoClick()
    {
        if (PlayerVals.current.Sounds)
            optionSound.Play();
        this.gameObject.SetActive(false);
        MainScript.cooldown = 30f;
        MainScript.paused = false;
    }

    public void YesClick()
    {
        if (PlayerVals.current.Sounds)
            optionSound.Play();
        this.gameObject.SetActive(false);
        // The ad request runs after the prompt is hidden and before the game is unpaused.
        UAH.GetComponent<UnityAdHandler>().ShowRewardedAd("undos");
        MainScript.cooldown = 30f;
        MainScript.paused = false;

    }

    // Update is called once per frame
    void Update () {
	
	}
}
