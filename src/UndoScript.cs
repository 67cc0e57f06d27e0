using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the undo count and opens the panel for getting more undos, pausing the game meanwhile.
/// </summary>
public class UndoScript : MonoBehaviour {

    public Text undoText;
    public GameObject GetUndos;
    public AudioSource optionSound;

    // Use this for initialization
    void Start () {
		
	}
	
	public void OnClick()
    {
        if (PlayerVals.current.Sounds)
            optionSound.Play();

        GetUndos.SetActive(true);
        // Paused while the panel is open so play input stops behind it.
        MainScript.paused = true;
    }

	// Update is called once per frame
	void Update () {
        undoText.text = "" + PlayerVals.current.Undos;
	}
}
