/*
 * Panel offering ad removal. Each button plays the option sound if sounds are on, and Yes closes
 * the panel and starts the "no_ads" purchase.
 */
using UnityEngine;

public class NoAdsWindowScript : MonoBehaviour {

	public GameObject Storehandler;
	public AudioSource optionSound;
	void Start () {

	}


	public void openClick()
	{
		if(PlayerVals.current.Sounds)
			optionSound.Play ();
		gameObject.SetActive (true);
	}

	public void NoClick()
	{
		if(PlayerVals.current.Sounds)
			optionSound.Play ();
		gameObject.SetActive (false);
	}

	public void YesClick()
	{
		if(PlayerVals.current.Sounds)
			optionSound.Play ();
		gameObject.SetActive (false);
		Storehandler.GetComponent<IAPmanager>().OnPurchaseClicked("no_ads");
	}

	void Update () {
	
	}
}
