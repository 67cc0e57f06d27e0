/*
 * Draws the turn-progress bar. MainScript's turn counts set the bar's length and the positions of
 * the star and limit posts, and the level text is refreshed every frame. setDividers creates
 * maxTurns + 1 tick marks across a 400-unit bar, and clearDividers destroys them. Calling clear
 * before set keeps ticks from stacking when maxTurns changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIScript : MonoBehaviour
{
    public Image TurnBar;
    public Image onePost;
    public Image twoPost;
    public Image threePost;
    public Image deadPost;
    public Image divider;
    public Canvas Tdisp;
    private float space;
    private int currentTurn;
    private float barWidth;

    private List<GameObject> dividers = new List<GameObject>();

    public Text Ltext;

    // Use this for initialization
    void Start()
    {
        barWidth = 400;
    }

    public void setDividers()
    {
        barWidth = 400f;
        // Example: maxTurns 9 gives space 40 and ticks at offsets 0, 40, ... 360 from the bar.
        space = barWidth / (MainScript.maxTurns + 1f);

        for (int i = 0; i <= MainScript.maxTurns; i++)
        {
            Image NewDiv = Instantiate(divider, (TurnBar.rectTransform.localPosition + new Vector3(space * i, 0)), Quaternion.identity);

            NewDiv.transform.SetParent(gameObject.transform);
            NewDiv.rectTransform.localScale = new Vector3(1, 1, 1);
            NewDiv.gameObject.SetActive(true);

            dividers.Add(NewDiv.gameObject);
        }
    }

    public void clearDividers()
    {


        if(dividers.Count > 0)
        {
            foreach (GameObject go in dividers)
            {
                Destroy(go);
            }
        }

        dividers.Clear();
    }

    // Update is called once per frame
    void Update()
    {
        space = barWidth / (MainScript.maxTurns + 1f);


        currentTurn = MainScript.Turns;

        float targetSize = currentTurn * space;
        float size = TurnBar.rectTransform.localScale.x;


        // The x scale grows 300 units per second toward turns × space, then snaps to the target
        // once it is reached or the target falls.
        if (size < targetSize)
            size += 300 * Time.deltaTime;
        else
            size = targetSize;

        TurnBar.rectTransform.localScale = new Vector3(size, 1, 1);


        // The posts are placed by world position, so their spacing uses the screen width rather
        // than the 400-unit bar.
        space = Screen.width / (MainScript.maxTurns + 1f);

        float three = space * MainScript.threeStarTurns;
        float two = space * MainScript.twoStarTurns;
        float one = space * MainScript.oneStarTurns;
        float dead = space * MainScript.maxTurns;

        onePost.rectTransform.position = new Vector3(one, onePost.rectTransform.position.y, onePost.rectTransform.position.z);
        twoPost.rectTransform.position = new Vector3(two, twoPost.rectTransform.position.y, twoPost.rectTransform.position.z);
        threePost.rectTransform.position = new Vector3(three, threePost.rectTransform.position.y, threePost.rectTransform.position.z);

        deadPost.rectTransform.position = new Vector3(dead, deadPost.rectTransform.position.y, deadPost.rectTransform.position.z);

        Ltext.text = "Level:" + MainScript.currLevel + "/" + MainScript.maxLevel;
    }
}
