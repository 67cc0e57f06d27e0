/*
 * Runs the end-of-level window. Each frame it grows the window into place and fills in the gift
 * message. Its three buttons each hide the window, the current level's gift and the present, then
 * go to the next level, replay this one, or return to the home page. Next and Try Again both load
 * a level through MainScript and count a play.
 */
using UnityEngine;
using UnityEngine.UI;


public class WinWindowScript : MonoBehaviour
{
    public AudioSource optionsSound;
    public GameObject MainObject;

    /// <summary>
    /// Scale factor for the pop-in animation; any value below 1 replays it.
    /// </summary>
    public float SF;

    private Vector2 initPos;

    public Canvas gameDisp, homePage, UndoDisp;

    public Text giftText, giftShadowText;
    public Transform WinTransform;

    public Canvas C;

    public string[] giftNames = new string[25];
    
    // Use this for initialization
    void Start()
    {
        initPos = WinTransform.localPosition;
    }

    public void NextClick()
    {
        if (PlayerVals.current.Sounds)
            optionsSound.Play();

        gameObject.SetActive(false);
        // The gift is hidden before currLevel is advanced below, so the index still matches the
        // gift that was shown.
        MainObject.GetComponent<MainScript>().gifts[MainScript.currLevel - 1].SetActive(false);
        MainObject.GetComponent<MainScript>().present.gameObject.SetActive(false);

        UndoDisp.gameObject.SetActive(true);
        gameDisp.gameObject.SetActive(true);

        // On the last level currLevel stays put, so Next reloads that level.
        if (MainScript.currLevel < MainScript.maxLevel)
            MainScript.currLevel++;

        MainObject.GetComponent<MainScript>().loadLevel(MainScript.currLevel);

        MainScript.plays++;
    }

    public void QuitClick()
    {
        if (PlayerVals.current.Sounds)
            optionsSound.Play();

        MainObject.GetComponent<MainScript>().gifts[MainScript.currLevel - 1].SetActive(false);
        MainObject.GetComponent<MainScript>().present.gameObject.SetActive(false);
        gameObject.SetActive(false);

        UndoDisp.gameObject.SetActive(false);
        gameDisp.gameObject.SetActive(false);

        homePage.gameObject.SetActive(true);
    }

    public void TryAgainClick()
    {
        if (PlayerVals.current.Sounds)
            optionsSound.Play();

        MainObject.GetComponent<MainScript>().gifts[MainScript.currLevel -1].SetActive(false);
        MainObject.GetComponent<MainScript>().present.gameObject.SetActive(false);
        gameObject.SetActive(false);


        UndoDisp.gameObject.SetActive(true);
        gameDisp.gameObject.SetActive(true);

        MainObject.GetComponent<MainScript>().loadLevel(MainScript.currLevel);
        MainScript.plays++;
    }

    // Update is called once per frame
    void Update()
    {
        // SF rises 0.08 per frame. From 0 it reaches 1.04 after 13 frames and is clamped to
        // exactly 1 on the next, so the log runs once per animation.
        if (SF < 1f)
        {
            SF += 0.08f;
        }
        else if(SF != 1f)
        {
            SF = 1f;

            Debug.Log(C.pixelRect.height);

        }

        // Scaling the y offset by SF slides the window out from the parent's centre to its
        // starting position as it grows.
        WinTransform.localPosition = new Vector2(0, initPos.y*SF);
        WinTransform.localScale = new Vector2(SF, SF);

        if(MainScript.wonGift)
        {
            //if present is showing
            if (!giftShadowText.gameObject.activeSelf)
            {
                giftShadowText.gameObject.SetActive(true);
            }

            // Only uppercase vowels choose "An". The name is read at index currLevel - 1, so
            // currLevel must fall within the array and the name must not be empty.
            if (giftNames[MainScript.currLevel - 1][0] == 'A' ||
                giftNames[MainScript.currLevel - 1][0] == 'E' ||
                giftNames[MainScript.currLevel - 1][0] == 'I' ||
                giftNames[MainScript.currLevel - 1][0] == 'O' ||
                giftNames[MainScript.currLevel - 1][0] == 'U')
                giftShadowText.text = giftText.text =
                    "You Got An \n " + giftNames[MainScript.currLevel - 1] + "!";
            else
                giftShadowText.text = giftText.text =
                    "You Got A \n " + giftNames[MainScript.currLevel - 1] + "!";


        }else
        {
            if (giftShadowText.gameObject.activeSelf)
            {
                giftShadowText.gameObject.SetActive(false);
            }
        }

    }
}
