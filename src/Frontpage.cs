/*
 * Runs the home and level-select screen. On the first Update after loading, or after a pack
 * change, it builds a 5×5 grid of tiles cloned from the LevelTile template. The left and right
 * handlers move the static currPack and destroy the tiles, so the next Update rebuilds them for
 * the new pack. Each frame it also refreshes the music and sound icons and the total star count,
 * bobs the icon, and quits on Escape. Toggling music or sound flips the PlayerVals flag and saves
 * at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Frontpage : MonoBehaviour {
    public Button LevelTile;
    public Button SoundButton;
    public Button MusicButton;
    public Sprite soundSp;
    public Sprite noSoundSp;
    public Sprite musicSp;
    public Sprite noMusicSp;
    public AudioSource OptionSound;
    float posX;
    float posY;
    float space;
    /// <summary>
    /// While this is false, the next Update builds the tiles. ClearTiles resets it.
    /// </summary>
    bool loaded_levels = false;
    List<Button> Tiles = new List<Button>();
    public Text StarTally;
    public RectTransform IconTransform;
    public GameObject MainObject;
    float counter = 0;
    float iconInitY;
    /// <summary>
    /// Static so every ButtonScript can read the current pack without a reference.
    /// </summary>
    public static int currPack = 0;
    public static int maxPacks = 1;
    public Canvas C;
    void Start ()
    {
        posX = LevelTile.GetComponent<RectTransform>().position.x;
        posY = LevelTile.GetComponent<RectTransform>().position.y;
        // The 60-unit tile spacing is multiplied by the canvas scale, for example a scale of 2
        // gives 120.
        space = 60 * C.GetComponent<RectTransform>().localScale.x;
        // The game stays paused while this page is shown. ButtonScript unpauses when a level
        // starts.
        MainScript.paused = true;
        iconInitY = IconTransform.localPosition.y;
    }

    public void Iconbob()
    {
        // Bobs the icon up to 5 units above or below its starting y. The counter advances 0.05 per
        // frame, so one cycle takes about 126 frames, and the modulo keeps the counter small.
        float yChange = Mathf.Sin(counter) * 5;
        IconTransform.localPosition = new Vector2(0, iconInitY + yChange);
        counter += .05f;
        counter = counter % 628;
    }

    public void OnLeft()
    {
        if (PlayerVals.current.Sounds)
            OptionSound.Play();
        // The pack stops at 0, but the click sound still plays.
        if (currPack > 0)
        {
            currPack--;
            ClearTiles();
        }
        
    }

    public void OnRight()
    {
        if (PlayerVals.current.Sounds)
            OptionSound.Play();
        // maxPacks is an inclusive upper bound, so with 1 both packs 0 and 1 can be reached.
        if (currPack < maxPacks)
        {
            currPack++;
            ClearTiles();
        }
    }

    public void ToggleMusic()
    {
        PlayerVals.current.Music = !PlayerVals.current.Music;
        if (!PlayerVals.current.Music)
        {
            MainObject.GetComponent<MainScript>().MainTrack.Stop();
        }
        else {
            MainObject.GetComponent<MainScript>().MainTrack.Play();
        }
        GameIO.Save();
    }
    public void ToggleSound()
    {
        // Only the flag changes here. Each script checks PlayerVals.current.Sounds before playing
        // a sound.
        PlayerVals.current.Sounds = !PlayerVals.current.Sounds;
        GameIO.Save();
    }

    void ClearTiles()
    {
        foreach(Button b in Tiles)
        {
            // The tiles are destroyed here, and rebuilding waits for the next Update.
            Destroy(b.gameObject);
        }
        Tiles.Clear();
        loaded_levels = false;
    }



    private void makeTiles()
    {
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                // i steps right and j steps down, so tiles are numbered row by row. For example
                // i=2, j=1 gives index 7, which is level 8 in pack 0.
                Button buttonInst = Instantiate(LevelTile, new Vector2(posX + space * i, posY - space * j), Quaternion.identity);
                buttonInst.GetComponent<ButtonScript>().index = i + 5*j;
                buttonInst.gameObject.SetActive(true);
                buttonInst.GetComponent<RectTransform>().localScale = new Vector3(
                    C.GetComponent<RectTransform>().localScale.x,
                    C.GetComponent<RectTransform>().localScale.x,
                    1);
                buttonInst.gameObject.transform.SetParent(C.transform);
                Tiles.Add(buttonInst);
            }
        }
    }

    void Update ()
    {
        MusicButton.GetComponent<Image>().sprite = PlayerVals.current.Music ? musicSp : noMusicSp;
        SoundButton.GetComponent<Image>().sprite = PlayerVals.current.Sounds ? soundSp : noSoundSp;
        // The star tally is recomputed from MainScript every frame.
        StarTally.text = string.Empty + MainObject.GetComponent<MainScript>().TotalStars();
        if (!loaded_levels)
        {
            makeTiles();
            loaded_levels = true;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();
        Iconbob();
    }
}
