using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenuController : MonoBehaviour
{
   	public PlayerController playerController;
    private bool pause;

    // Start is called before the first frame update
    void Start()
    {
    	pause = false;
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Cancel resumes here; PlayerController pauses on it only when not already paused.
        if(Input.GetButtonDown("Cancel"))
        {
            resumeBtnListenner();
        }
    }

    public void pauseBtnListenner()
    {
    	pause = true;
        playerController.pauseMusic();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// PlayerController polls this each FixedUpdate to decide whether to move.
    /// </summary>
    public bool getPause()
    {
    	return pause;
    }

    public void setPause(bool newPause)
    {
    	pause = newPause;
    }

    public void resumeBtnListenner()
    {
        pause = false;
        playerController.playMusic();
        gameObject.SetActive(false);
    }

    public void restartBtnListenner()
    {
    	pause = false;
        gameObject.SetActive(false);
        // Loading the scene rebuilds this object anyway; resetting pause first only matters for
        // the current frame.
        SceneManager.LoadScene("GameScene");
    }

    public void quitBtnListenner()
    {
    	pause = false;
    	gameObject.SetActive(false);
        Application.Quit();
    }
}
