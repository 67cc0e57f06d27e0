/*
 * Plays a scripted tutorial over the game. Each frame it shows the message for the static step
 * counter TutorialProgression (0 to 7). For steps 1 to 3 it drives the level through MainScript on
 * GO as if the player had swiped or tapped. The float cooldown is a per-frame countdown shared by
 * all three demos, and OnRightClick zeroes it so each new step starts its first cycle at once. At
 * step 8 the tutorial clears tutorialBegin, disables itself and sets MainScript's cooldown to 30.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialBehaviour : MonoBehaviour
{
    public Text TutorialText;
    public GameObject GO;
    /// <summary>
    /// Static so other scripts can read it; message indexes run 0 to 7, and 8 ends the tutorial.
    /// </summary>
    public static int TutorialProgression = 0;
    public static bool tutorialBegin = false;

    private float cooldown;

    private string[] messages;

    private bool LR = false;
    private bool UD = false;

    public Image ScrollArrow;

    public Button RightArrow;

    private bool showCubes;
    private bool cubesShown;

    private bool showArrows = true;

    /// <summary>
    /// Number of demo taps played in step 3; starts at 0 and stops rising at 3.
    /// </summary>
    public static int taps;

    private float counter;

    void Start()
    {
        messages = new string[] 
        {
            "Welcome To Fill The Box!",
            "Swipe Left or Right to rotate the level",
            "Swipe Up or Down to flip the level upside-down",
            "Tap the sides To extend!",
            "Fill the Box to Win!",
            "Watch your turns! Use the Undo Button if you need to",
            "Press your phone's back button to go back to the main screen",
            "Good Luck!"
        };
    }

    /// <summary>
    /// Slides the arrow 100 units and fades it as cooldown falls from 100 to 1. With LeftRight
    /// true, x runs from -50 up to 49 and alpha from 1 down to 0.01; otherwise the arrow is turned
    /// 180 degrees and x runs from 50 down to -49.
    /// </summary>
    void swipeArrowLR(bool LeftRight)
    {
        if (LeftRight)
        {
            ScrollArrow.rectTransform.localPosition = new Vector2(50 - cooldown, 0);

            ScrollArrow.color = new Color(1, 1, 1, cooldown / 100);

            ScrollArrow.rectTransform.eulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            ScrollArrow.rectTransform.localPosition = new Vector2(-50 + cooldown, 0);

            ScrollArrow.rectTransform.eulerAngles = new Vector3(0, 0, 180f);

            ScrollArrow.color = new Color(1, 1, 1, cooldown / 100);
        }
    }

    /// <summary>
    /// Same motion on the y axis, with the arrow turned 90 or 270 degrees.
    /// </summary>
    void swipeArrowUD(bool UpDown)
    {
        if (UpDown)
        {
            ScrollArrow.rectTransform.localPosition = new Vector2(0, 50 - cooldown);

            ScrollArrow.color = new Color(1, 1, 1, cooldown / 100);


            ScrollArrow.rectTransform.eulerAngles = new Vector3(0, 0, 90);
        }
        else
        {
            ScrollArrow.rectTransform.localPosition = new Vector2(0, -50 + cooldown);
            ScrollArrow.rectTransform.eulerAngles = new Vector3(0, 0, 270f);

            ScrollArrow.color = new Color(1, 1, 1, cooldown / 100);
        }
    }

    void animateLRSwipe()
    {
        if (!ScrollArrow.gameObject.activeSelf)
            ScrollArrow.gameObject.SetActive(true);

        // The rotation happens only when cooldown reaches zero. On the first frame of step 1
        // (cooldown 0) it rotates right at once, since LR starts false, then LR flips and the next
        // 100 frames animate before the left rotation.
        if (cooldown > 0)
        {
            swipeArrowLR(LR);
            cooldown--;
        }
        else
        {
            if (LR)
                GO.GetComponent<MainScript>().LeftArrowClick();
            else
                GO.GetComponent<MainScript>().RightArrowClick();

            LR = !LR;
            cooldown = 100f;
        }
    }

    void animateUDSwipe()
    {
        if (!ScrollArrow.gameObject.activeSelf)
            ScrollArrow.gameObject.SetActive(true);

        if (cooldown > 0)
        {
            swipeArrowUD(UD);
            cooldown--;
        }
        else
        {
            if (UD)
                GO.GetComponent<MainScript>().DownArrowClick();
            else
                GO.GetComponent<MainScript>().UpArrowClick();

            UD = !UD;
            // MainScript.flipped is toggled alongside each simulated vertical click, in step with
            // UD.
            MainScript.flipped = !MainScript.flipped;

            cooldown = 100f;
        }
    }

    /// <summary>
    /// Each demo tap is one 200-frame cycle. The tap's arrow shows at the start, the arrows are
    /// removed and cubes added once at cooldown 79, and CombineCubes runs every frame below 70.
    /// When cooldown reaches zero, the next tap is queued and a turn counted until three taps have
    /// played. After that the right arrow appears and later cycles add nothing new.
    /// </summary>
    void simulateTaps()
    {
        if (cooldown > 0)
        {
            if(cooldown < 70)
                GO.GetComponent<MainScript>().CombineCubes();


            if (showArrows)
            {
                // With taps at 0 no case matches, so nothing is shown until the first cycle end
                // raises taps to 1.
                switch(taps)
                {
                    case 1:
                        MainScript.cubes[2, 1, 0].GetComponent<cubeBehaviour>().ShowArrow(2);
                        showArrows = false;
                        break;

                    case 2:
                        MainScript.cubes[2, 1, 0].GetComponent<cubeBehaviour>().ShowArrow(1);
                        showArrows = false;
                        break;

                    case 3:
                        MainScript.cubes[1, 2, 2].GetComponent<cubeBehaviour>().ShowArrow(2);
                        showArrows = false;
                        break;
                }

            }
            
            if(cooldown < 80 && !showCubes)
            {
                GO.GetComponent<MainScript>().deleteArrows();
                showCubes = true;
            }
            
            if(showCubes && !cubesShown)
            {
                switch(taps)
                {
                    case 1:
                        MainScript.cubes[2, 1, 0].GetComponent<cubeBehaviour>().addCubes(2);
                        break;
                    case 2:
                        MainScript.cubes[2, 1, 0].GetComponent<cubeBehaviour>().addCubes(1);
                        break;
                    case 3:
                        MainScript.cubes[1, 2, 2].GetComponent<cubeBehaviour>().addCubes(2);
                        break;
                }
                cubesShown = true;
            }

            cooldown--;
        }
        else
        {
            if(taps < 3)
            {
                // The right arrow stays hidden while demo taps remain.
                if (RightArrow.gameObject.activeSelf)
                    RightArrow.gameObject.SetActive(false);

                GO.GetComponent<MainScript>().clearChecks();

                MainScript.Turns++;

                taps++;
                showArrows = true;
                showCubes = false;
                cubesShown = false;
            }
            else
            {
                if (!RightArrow.gameObject.activeSelf)
                    RightArrow.gameObject.SetActive(true);
            }
            cooldown = 200f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(TutorialProgression < 8)
        {
            TutorialText.text = messages[TutorialProgression];

            switch(TutorialProgression)
            {
                case (1):
                    animateLRSwipe();
                    break;

                case (2):
                    animateUDSwipe();
                    break;
                
                default:
                    if (ScrollArrow.gameObject.activeSelf)
                        ScrollArrow.gameObject.SetActive(false);

                    if(TutorialProgression == 3)
                    {
                        // MainScript's target angles are forced to 45 on every frame of step 3.
                        MainScript.TargetAngleX = MainScript.TargetAngleY = 45f;
                        simulateTaps();
                    }

                    break;
                
            }


        }
        else
        {
            tutorialBegin = false;
            gameObject.SetActive(false);
            MainScript.cooldown = 30f;
        }

        if(RightArrow.IsActive())
        {
            // The scale pulses between 0.7 and 0.9; counter advances 0.1 per frame and wraps to 0
            // past 100.
            float x = Mathf.Sin(counter) * 0.1f + 0.8f;
            RightArrow.transform.localScale = new Vector2(x, x);

            counter += 0.1f;

            if (counter > 100)
                counter = 0;
        }
    }

    public void OnRightClick()
    {
        cooldown = 0;

        // Clamped at 8 so repeated clicks never index past the message array.
        TutorialProgression = Mathf.Min(8, TutorialProgression + 1);
    }
}
