/*
 * Saves Screen.png at eight times screen resolution whenever U is pressed.
 */
using UnityEngine;

public class ScreenCapture : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.U))
        {
            Application.CaptureScreenshot("Screen.png",8);

        }
	}
}
