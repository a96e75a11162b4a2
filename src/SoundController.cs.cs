/*
 * Plays one of three assigned clips as a one-shot on this object's AudioSource, chosen by the name
 * passed to PlaySound. Any other name plays nothing.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public AudioClip collect;
    public AudioClip hit;
    public AudioClip colorChange;

    private AudioSource audioSource;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PlaySound(string sound)
    {
        // PlayOneShot lets the clips overlap on one source without stopping each other.
        switch(sound)
        {
            case "collect":
                audioSource.PlayOneShot(collect);
                break;
            case "hit":
                audioSource.PlayOneShot(hit);
                break;
            case "colorChange":
                audioSource.PlayOneShot(colorChange);
                break;
        }
    }  
}
