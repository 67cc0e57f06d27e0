/*
 * Skip button that opens the get-skips panel and pauses play; each frame it shows the player's
 * remaining skip count.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkipScript : MonoBehaviour {
	public Text skipText;
	public GameObject GetSkips;
	public AudioSource optionSound;

	void Start () {
	
	}

	public void OnClick()
	{
		if(PlayerVals.current.Sounds)
			optionSound.Play ();
		GetSkips.SetActive (true);
		MainScript.paused = true;
	}
	// Update is called once per frame
	void Update () {
		skipText.text = string.Empty + PlayerVals.current.skips;
	}
}
