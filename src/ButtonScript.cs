/*
 * Drives one tile in the level-select grid. Its index (0 to 24) is its place within a pack, and
 * the static Frontpage.currPack picks the pack, so the level number is currPack*25+index+1. Every
 * frame it reads shared star data to decide whether the tile is locked and which star image to
 * show, then relabels the tile. Clicking an unlocked tile hides the select canvas and loads the
 * level through MainScript. It also shows the game and undo canvases, unpauses, and counts a play.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonScript : MonoBehaviour {

    public Image oneStar;
    public Image twoStars;
    public Image threeStars;
    public Image noStars;
    public Image Locked;
    public int index;
    public int level;
    public bool isLocked;
    public GameObject MainObject;
    public Canvas C;
    
    public Canvas gameDisp;
    public Canvas UndoDisp;
    public Text LevelText;
    public AudioSource LSSound;
    void Start ()
    {
        // Zero-based level position, for example pack 1 and index 3 give 28.
        level = Frontpage.currPack * 25 + index;
	}

    public void OnClick ()
    {
        // isLocked is written by Update, so a click uses the result of the latest frame's check.
        if (!isLocked) {
            if (PlayerVals.current.Sounds)
                LSSound.Play();
            C.gameObject.SetActive(false);
            // One-based and static, for example pack 0 and index 4 give level 5. LoseWindowScript
            // reloads the same value on retry.
            MainScript.currLevel = Frontpage.currPack * 25 + index+1;
            MainObject.GetComponent<MainScript>().loadLevel(MainScript.currLevel);

            gameDisp.gameObject.SetActive(true);
            UndoDisp.gameObject.SetActive(true);
            MainScript.paused = false;
            MainScript.plays++;
        }


    }
    // Update is called once per frame
    void Update () {
        // Lock and star state are recomputed every frame from PlayerVals and currPack rather than
        // stored on the tile.
        int pack = Frontpage.currPack;
        int last = 0;
        // A level opens once the level before it has at least one star. The first level checks its
        // own entry [0,0]. Index 0 of a later pack checks the last level of the previous pack, so
        // pack 1 index 0 reads [0,24]. Any other tile reads [pack, index-1].
        if (index == 0 && pack ==0)
            last = PlayerVals.current.LevelStars[0, 0];
        else if (index == 0 && pack > 0)
            last = PlayerVals.current.LevelStars[Frontpage.currPack-1, 24];
        else
            last = PlayerVals.current.LevelStars[Frontpage.currPack, index-1];
        
        if (last > 0)
        {
            int curr = PlayerVals.current.LevelStars[pack, index];
            isLocked = false;
            // Star counts 0 to 3 each show exactly one of the five images. Any other value matches
            // no case and leaves the images as they were.
            switch (curr)
            {
                case 0:
                    oneStar.gameObject.SetActive(false);
                    twoStars.gameObject.SetActive(false);
                    threeStars.gameObject.SetActive(false);
                    Locked.gameObject.SetActive(false);
                    noStars.gameObject.SetActive(true);
                    break;
                case 1:
                    oneStar.gameObject.SetActive(true);
                    twoStars.gameObject.SetActive(false);
                    threeStars.gameObject.SetActive(false);
                    Locked.gameObject.SetActive(false);
                    noStars.gameObject.SetActive(false);
                    break;
                case 2:
                    oneStar.gameObject.SetActive(false);
                    twoStars.gameObject.SetActive(true);
                    threeStars.gameObject.SetActive(false);
                    Locked.gameObject.SetActive(false);
                    noStars.gameObject.SetActive(false);
                    break;
                case 3:
                    oneStar.gameObject.SetActive(false);
                    twoStars.gameObject.SetActive(false);
                    threeStars.gameObject.SetActive(true);
                    Locked.gameObject.SetActive(false);
                    noStars.gameObject.SetActive(false);
                    break;
            }
        }
        else if (index == 0 && pack == 0)
        {
            oneStar.gameObject.SetActive(false);
            twoStars.gameObject.SetActive(false);
            threeStars.gameObject.SetActive(false);
            Locked.gameObject.SetActive(false);
            noStars.gameObject.SetActive(true);
        }
        else
        {
            oneStar.gameObject.SetActive(false);
            twoStars.gameObject.SetActive(false);
            threeStars.gameObject.SetActive(false);
            noStars.gameObject.SetActive(false);
            Locked.gameObject.SetActive(true);
            isLocked = true;
        }
        // The label is one-based, so index 0 of pack 0 reads 1.
        int level = Frontpage.currPack * 25 + index + 1;
       LevelText.text = string.Empty + level ;
    }
}
