using UnityEngine;
using UnityEngine.UI;

public class GiftWindowBehaviour : MonoBehaviour {
    public Text giftText;
    public Text giftShadowText;
    public string[] giftNames= new string[25];
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // currLevel is 1-based, so it must lie between 1 and 25 to index the 25 gift names.
        giftShadowText.text = giftText.text = "You Got A \n " + giftNames[MainScript.currLevel - 1] + "!";
    }
}
