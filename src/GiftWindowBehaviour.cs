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
        Text text = giftText;
        string text2 = "You Got A \n " + giftNames[MainScript.currLevel - 1] + "!";
        giftShadowText.text = text2;
        text.text = text2;
    }
}
