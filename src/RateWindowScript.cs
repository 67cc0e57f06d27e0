/*
 * Rating prompt that pauses play while open. Each choice closes it, unpauses and sets cooldown to
 * 30, which holds back board input briefly. No and Yes set hasRated, which checkRate tests, and
 * save; Maybe leaves it unset.
 */
using UnityEngine;

public class RateWindowScript : MonoBehaviour {

	public AudioSource OptionSound;

	void Start () {
		
	}


	public void openClick()
	{
		if(PlayerVals.current.Sounds)
			OptionSound.Play ();
		gameObject.SetActive (true);
		MainScript.paused = true;
	}

	public void NoClick()
	{
		if(PlayerVals.current.Sounds)
			OptionSound.Play ();
		gameObject.SetActive (false);
		MainScript.cooldown = 30;
		PlayerVals.current.hasRated = true;
		MainScript.paused = false;
		GameIO.Save ();
	}

	public void MaybeClick()
	{
		if(PlayerVals.current.Sounds)
			OptionSound.Play ();
		gameObject.SetActive (false);
		MainScript.cooldown = 30;

		MainScript.paused = false;
	}

	public void YesClick()
	{
		if(PlayerVals.current.Sounds)
			OptionSound.Play ();
		gameObject.SetActive (false);
		MainScript.paused = false;
		MainScript.cooldown = 30;
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.raldeno.fillthebox");
		PlayerVals.current.hasRated = true;
		GameIO.Save ();
	}

	void Update () {

	}
}
