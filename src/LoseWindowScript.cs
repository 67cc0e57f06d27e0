/*
 * Runs the lose window. Try-again hides it, restores the game and undo canvases, reloads the
 * current level and counts a play. Quit hides the game and returns to the home page. Each frame,
 * Update grows SF toward 1 and uses it to scale the window and move it toward y=200.
 */
using UnityEngine;

public class LoseWindowScript : MonoBehaviour {
    public GameObject MainObject;
    public Canvas gameDisp;
    public Canvas homePage;
    public Canvas undoDisp;
    public float SF;
    public Transform LoseTransform;
    public AudioSource optionSound;
    // Use this for initialization
    void Start ()
    {
	
	}

    public void TryAgainClick()
    {
        if (PlayerVals.current.Sounds)
            optionSound.Play();
        this.gameObject.SetActive(false);
        undoDisp.gameObject.SetActive(true);
        gameDisp.gameObject.SetActive(true);
        // Reloads the level stored in the static MainScript.currLevel.
        MainObject.GetComponent<MainScript>().loadLevel(MainScript.currLevel);
        MainScript.plays++;
    }

    public void QuitClick()
    {
        if (PlayerVals.current.Sounds)
            optionSound.Play();
        this.gameObject.SetActive(false);
        undoDisp.gameObject.SetActive(false);
        gameDisp.gameObject.SetActive(false);
        homePage.gameObject.SetActive(true);

    }

    // Update is called once per frame
    void Update()
    {
        // Starting from 0, SF reaches 1.04 after 13 frames and is drawn at that size for one frame
        // before being clamped to 1.
        if (SF < 1)
        {
            SF += .08f;
        }
        else
            SF = 1;

        LoseTransform.localPosition = new Vector2(0, 200*SF);
        LoseTransform.localScale = new Vector2(SF, SF);
    }
}
