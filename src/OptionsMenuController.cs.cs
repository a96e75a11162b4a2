/*
 * Options panel that starts hidden, opens and closes its how-to and credits sub-panels, and
 * toggles sound for the whole scene. toggleSound flips the sound flag, relabels the mute button
 * and sets the global listener volume to 0 or 1 together, and getSound reports the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsMenuController : MonoBehaviour
{
    public GameObject howTo;
    public GameObject credits;
    public Text muteText;
    private bool sound;

    // Start is called before the first frame update
    void Start()
    {
        // Start hides the panel and both sub-panels, so showOptions has to be called before any of
        // them can be seen.
        gameObject.SetActive(false);
        howTo.SetActive(false);
        credits.SetActive(false);
        muteText.text = "Mute Sound";
        sound = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public bool getSound()
    {
        return sound;
    }

    public void showOptions()
    {
        gameObject.SetActive(true);
    }

    public void hideOptions()
    {
        gameObject.SetActive(false);
    }

    public void showHowTo()
    {
        howTo.SetActive(true);
    }

    public void hideHowTo()
    {
        howTo.SetActive(false);
    }

    public void showCredits()
    {
        credits.SetActive(true);
    }

    public void hideCredits()
    {
        credits.SetActive(false);
    }

    public void toggleSound()
    {
        if (sound)
        {
            sound = false;
            muteText.text = "Unmute Sound";
            // AudioListener.volume is global, so this mutes every audio source in the scene.
            AudioListener.volume = 0;
        }
        else
        {
            sound = true;
            muteText.text = "Mute Sound";
            AudioListener.volume = 1;
        }
    }
}
