/*
 * Switches between the home page and the credits page. onClick shows the credits. Update checks
 * Escape every frame and switches back to home whichever page is open.
 */
using UnityEngine;

public class InfoScript : MonoBehaviour
{
    public GameObject HomePage;
    public GameObject CreditsPage;
    public AudioSource OptionSound;
    // Use this for initialization
    void Start ()
    {
	    
	}
    
    public void onClick()
    {
        if (PlayerVals.current.Sounds)
            OptionSound.Play();
        HomePage.SetActive(false);
        CreditsPage.SetActive(true);
    }
	

	// Update is called once per frame
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CreditsPage.SetActive(false);
            HomePage.SetActive(true);
        }

    }
}
