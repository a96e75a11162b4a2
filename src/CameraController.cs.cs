/*
 * Keeps one of two cameras active at a time, with only that camera's AudioListener enabled, and
 * swaps them when the "Camera" button is pressed. Every frame both cameras are pinned to x = 0
 * while their y and z are left unchanged.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	/// <summary>
	/// True while the main camera is the active one; switchCamera reads it to choose the swap
	/// direction.
	/// </summary>
	private bool third;
	public GameObject mainCamera;
	public GameObject topCamera;

    // Start is called before the first frame update
    void Start()
    {
    	third = true;
    	mainCamera.SetActive(true);
        mainCamera.GetComponent<AudioListener>().enabled = true;
    	topCamera.SetActive(false);
    	topCamera.GetComponent<AudioListener>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
    	if(Input.GetButtonDown("Camera"))
        {
    		switchCamera();
    	}
        // Writing x back to 0 each frame undoes any sideways movement of either camera.
        mainCamera.transform.position = new Vector3(0, mainCamera.transform.position.y, mainCamera.transform.position.z);
        topCamera.transform.position = new Vector3(0, topCamera.transform.position.y, topCamera.transform.position.z);
    }

    public void switchCamera()
    {
    	if(third)
        {
            mainCamera.SetActive(false);
            mainCamera.GetComponent<AudioListener>().enabled = false;
            topCamera.SetActive(true);
            topCamera.GetComponent<AudioListener>().enabled = true;
    	}
        else
        {
            mainCamera.SetActive(true);
            mainCamera.GetComponent<AudioListener>().enabled = true;
            topCamera.SetActive(false);
            topCamera.GetComponent<AudioListener>().enabled = false;
    	}
    	// Flipped after the swap so the next press reverses it.
    	third = !third;
    }
}
