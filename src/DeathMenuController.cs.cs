using UnityEngine;
using UnityEngine.SceneManagement;

public class DeathMenuController : MonoBehaviour
{
    public PlayerController playerController;
    
    // Start is called before the first frame update
    void Start()
    {
        // The menu starts hidden and is only shown when ShowDeathMenu is called.
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Music is paused before the menu appears so it does not keep playing over the death screen.
    /// </summary>
    public void ShowDeathMenu()
    {
        playerController.pauseMusic();
        gameObject.SetActive(true);
    }

    public void Restart()
    {
        // Reloads the scene by name, which resets every controller through its Start.
        SceneManager.LoadScene("GameScene");
    }

    public void Quit()
    {
        Application.Quit();
    }
}
