using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{
    public OptionsMenuController optionsMenuController;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void StartGameScene()
    {
        SceneManager.LoadScene("GameScene");
    }

    public void optionsBtnListenner()
    {
        // The options panel hides itself in its own Start, so it is only visible after this call.
        optionsMenuController.showOptions();
    }
}
