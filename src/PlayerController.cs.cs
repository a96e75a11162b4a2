/*
 * Drives the player forward and sideways, doubling both speeds for every 50 points, and scores
 * collisions with coloured objects. A matching colour adds 10, a mismatch halves the score and
 * sets hit, and a ColorChange object switches the player's colour and material to its light's
 * colour. Pause is read from PauseMenuController each physics step. Once hit is set and the score
 * is 0, the death menu opens and movement stops.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PlayerController : MonoBehaviour
{
    public float speed;
    public float zSpeed;
    public Text text;
    public Material redMaterial;
    public Material greenMaterial;
    public Material blueMaterial;
    
    public DeathMenuController deathMenuController;
    public PauseMenuController pauseMenuController;
    public SoundController soundController;

    private int score;
	private string color;
    /// <summary>
    /// Set on the first mismatch and never cleared.
    /// </summary>
    private bool hit;
    private bool pause;
    private bool dead;

    private AudioSource audioSource;

    private float speedScore;
    private float zSpeedScore;

    // Start is called before the first frame update
    void Start()
    {
        score = 0;
        text.text = score.ToString();

        color = "Red";
        hit = false;

        pause = pauseMenuController.getPause();

        dead = false;

        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Integer division: scores 0 to 49 give ×1, 50 to 99 give ×2, 120 gives ×4.
        int multiplier = score / 50; 
        zSpeedScore = zSpeed * (float)Math.Pow(2, multiplier);
        speedScore = speed * (float)Math.Pow(2, multiplier);

           
        // Because hit is never cleared, any later fall to 0 kills the player, e.g. 10 halved to 5,
        // 2, 1, then 0.
        if(score == 0 && hit)
        {
            dead = true;
           	deathMenuController.ShowDeathMenu();
        }

        // pause was read in FixedUpdate, so a Cancel that resumes in PauseMenuController this
        // frame does not pause again here.
        if(Input.GetButtonDown("Cancel") && !pause && !dead)
        {
            pauseMenuController.pauseBtnListenner();
        }
    }

    void FixedUpdate()
    {
        // PauseMenuController owns the pause flag, so it is copied here before each physics step.
        pause = pauseMenuController.getPause();
        if (!dead && !pause)
        {
            transform.Translate(0, 0, zSpeedScore * Time.deltaTime);
            float h = Input.GetAxis("Horizontal");
            transform.Translate(h*speedScore*Time.deltaTime, 0, 0);

            // The tilt value is added as a raw distance, not scaled by speed or time.
            transform.Translate(Input.acceleration.x, 0, 0);

            // These two checks clamp x to the range -4.2 to 4.2.
            if(transform.position.x > 4.2)
            {
                transform.position = new Vector3(4.2f, transform.position.y, transform.position.z);
            }

            if(transform.position.x < -4.2)
            {
                transform.position = new Vector3(-4.2f, transform.position.y, transform.position.z);
            }

        }
    }

    void OnCollisionEnter(Collision c)
    {
        string collisionTag = c.gameObject.tag;
        if(collisionTag.Equals("Red") || collisionTag.Equals("Green") || collisionTag.Equals("Blue"))
        {
            Destroy(c.gameObject);
        	if(color.Equals(collisionTag))
        	{
                soundController.PlaySound("collect");
                score += 10;
            } 
            else
            {
                soundController.PlaySound("hit");
                // Integer halving rounds down, so 5 becomes 2.
                score /= 2;
                hit = true;
            }
            text.text = score.ToString();
        }

        if(collisionTag.Equals("ColorChange"))
        {
           // This local shadows the color field, so the field is set through this.color below.
           Color color = c.gameObject.GetComponent<Light>().color;
           Destroy(c.gameObject);

            soundController.PlaySound("colorChange");

           // The comparison is exact, so any colour other than pure green or blue, white included,
           // sets red.
           if(color.Equals(Color.green))
           {
               GetComponent<MeshRenderer>().material = greenMaterial;
               this.color = "Green";
           }
           else if(color.Equals(Color.blue))
           {
               GetComponent<MeshRenderer>().material = blueMaterial;
               this.color = "Blue";
           }
           else
           {
               GetComponent<MeshRenderer>().material = redMaterial;
               this.color = "Red";
           }
        }
    }

    public void pauseMusic()
    {
        audioSource.Pause();

    }

    public void playMusic()
    {
        audioSource.Play();
    }


}
