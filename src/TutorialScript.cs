/*
 * Runs the tutorial as a state machine stepped from Update. State 0 and each odd state show the
 * panel with an instruction and the matching touch icons, then freeze time. A touch passed to
 * touchListner moves them on and restores time. Even states from 2 to 14 hide the panel and time
 * how long the requested input is held without a break, moving on once that time passes a limit
 * based on minTouchTime. State 16 loads the LoadScreen scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialScript : MonoBehaviour {

	public GameObject panel;
	public Image[] touchImage;
	public float minTouchTime;
	public Text instruction;
	/// <summary>
	/// Current step: 0 is the intro, odd steps up to 15 are instruction screens, even steps 2 to 14
	/// are practice, and 16 leaves the scene.
	/// </summary>
	int state = 0;
	/// <summary>
	/// Seconds the required input has been held without a break; it resets to zero whenever the
	/// input stops.
	/// </summary>
	float timer = 0;
	/// <summary>
	/// Lets touchListner advance only while an instruction screen is up.
	/// </summary>
	private bool expectingTouch = true;
	/// <summary>
	/// Used with dir by oscilate to pulse the icon size.
	/// </summary>
	private float scale = 1.0f;
	private int dir = 1;

	public Input_P input;
	public GameObject player;
    public Font engFont;
    private bool isBangla;

    Color initColor;
	Color targetColor;

	void Start () {
        isBangla = PlayerPrefs.GetInt("isBangla") == 1 ? true : false;
        if(!isBangla)
        {
            instruction.font = engFont;
        }
		// The code assumes touchImage holds at least four images: left, right, brake, boost.
		touchImage[0].enabled = false;
		touchImage[1].enabled = false;
		touchImage[2].enabled = false;
		touchImage[3].enabled = false;
		
		
		initColor = touchImage[0].color;
		targetColor = new Color(1.0f, 0.9411765f, 0.47843137f);
	}
	
	// Update is called once per frame
	void Update () {
		// Resets every icon colour each frame, so a highlight set below lasts only while its input
		// is held.
		touchImage[0].color = initColor;
		touchImage[1].color = initColor;
		touchImage[2].color = initColor;
		touchImage[3].color = initColor;

		oscilate ();
		switch (state) {
		case 0:
            if(isBangla) { 
                instruction.text = "   wb‡`©kbv   \nciewZ© wb‡`©kbv Rvb‡Z UvP Ki“b";
            }
            else { 
			instruction.text = "Tutorial\nTouch to continue";
            }
			panel.SetActive (true);
			expectingTouch = true;
			// Audio is muted on instruction screens; touchListner turns it back on.
			Camera.main.GetComponent<AudioListener>().enabled = false;
            // With timeScale at zero Update still runs, but deltaTime is zero, so the hold timers
            // and the icon pulse stand still.
            pause ();
			break;
		case 1:
			Camera.main.GetComponent<AudioListener>().enabled = false;
			panel.SetActive (true);
			expectingTouch = true;
			if (isBangla) { 
				instruction.text = "          evg w`‡K hvb         ";
                    } 
			else {
				instruction.text = "Go Left!";
			}
			touchImage[0].enabled = true;
			touchImage[1].enabled = false;
			touchImage[2].enabled = false;
			touchImage[3].enabled = false;
			pause ();
			break;
		case 2:
			panel.SetActive(false);
			Debug.Log("false");
			if(input.GetAxis("Horizontal") < 0.0f)
			{
				touchImage[0].color = targetColor;
				timer+=Time.deltaTime;
			}
			else{
				timer = 0;
			}

			// Left needs a hold longer than minTouchTime minus 0.2; with minTouchTime 1, that is
			// 0.8 seconds.
			if(timer > minTouchTime-0.2f)
			{
				timer = 0;
				state +=1;
			}
			expectingTouch = false;
			break;
		case 3:
			Camera.main.GetComponent<AudioListener>().enabled = false;
			panel.SetActive (true);
			expectingTouch = true;
			if (isBangla) { 
				instruction.text = "          Wvb w`‡K hvb         ";
			}
			else{ 
				instruction.text = "Go right!";
                    }
			touchImage[0].enabled = false;
			touchImage[1].enabled = true;
			touchImage[2].enabled = false;
			touchImage[3].enabled = false;
			pause ();
			break;
		case 4:
			panel.SetActive(false);
			if(input.GetAxis("Horizontal") > 0.0f)
			{
				touchImage[1].color = targetColor;
				timer+=Time.deltaTime;
			}
			else{
				timer = 0;
			}
			if(timer > minTouchTime-0.2f)
			{
				timer = 0;
				state +=1;
			}
			expectingTouch = false;
			break;
		case 5:
			Camera.main.GetComponent<AudioListener>().enabled = false;
			panel.SetActive (true);
			expectingTouch = true;
			if (isBangla) { 
				instruction.text = "             †eªK Pvcyb             ";
                    }
			else{ 
				instruction.text = "BRAKE!";
			}
			touchImage[0].enabled = false;
			touchImage[1].enabled = false;
			touchImage[2].enabled = true;
			touchImage[3].enabled = false;
			pause ();
			break;
		case 6:
			panel.SetActive(false);
			if(input.GetKey("brake"))
			{
				touchImage[2].color = targetColor;
				timer+=Time.deltaTime;
			}
			else{
				timer = 0;
			}
			// Braking needs the full minTouchTime.
			if(timer > minTouchTime)
			{
				timer = 0;
				state +=1;
			}
			expectingTouch = false;
			break;
		case 7:
			Camera.main.GetComponent<AudioListener>().enabled = false;
			panel.SetActive (true);
			expectingTouch = true;
			if (isBangla) { 
				instruction.text = "             ey÷ Pvcyb             ";
			}
			else{ 
				instruction.text = "BOOST!";
			}
			touchImage[0].enabled = false;
			touchImage[1].enabled = false;
			touchImage[2].enabled = false;
			touchImage[3].enabled = true;
			// Fills the player's boost so there is something to spend in the next step.
			player.GetComponent<Stats>().boostValue = 100;

			pause ();
			break;
		case 8:
			panel.SetActive(false);
			if(input.boosting)
			{
				touchImage[3].color = targetColor;
				timer+=Time.deltaTime;
			}
			else{
				timer = 0;
			}
			// Boost needs minTouchTime plus 0.2, the longest hold of these steps.
			if(timer > minTouchTime+0.2f)
			{
				timer = 0;
				state +=1;
			}
			expectingTouch = false;
			break;
		case 9:
			Camera.main.GetComponent<AudioListener>().enabled = false;
			panel.SetActive (true);
			expectingTouch = true;
			// Clears the boost input left over from the boost step.
			input.boosting = false;
			
			if (isBangla) { 
				instruction.text = "     ev‡g wWªdU Ki“b      ";
			}
			else{ 
				instruction.text = "Drift Left!";
			}
			touchImage[0].enabled = true;
			touchImage[1].enabled = false;
			touchImage[2].enabled = true;
			touchImage[3].enabled = false;
			
			pause ();
			break;
		case 10:
			panel.SetActive(false);

			if(input.GetAxis("Horizontal") < 0.0f)
			{
				touchImage[0].color = targetColor;
			}
			if(input.GetKey("brake"))
			{
				touchImage[2].color = targetColor;
			}
			// Each icon lights for its own input, but the timer runs only while left and brake are
			// held together, for longer than minTouchTime minus 0.4.
			if( input.GetAxis("Horizontal") < 0.0f && input.GetKey("brake"))
			{
				timer+=Time.deltaTime;
			}
			else{
				timer = 0;
			}
			
			if(timer > minTouchTime-0.4f)
			{
				timer = 0;
				state +=1;
			}
			expectingTouch = false;
			break;

		case 11:
				Camera.main.GetComponent<AudioListener>().enabled = false;
				panel.SetActive (true);
				expectingTouch = true;
				input.boosting = false;
                if (isBangla) { 
					instruction.text = "     Wv‡b wWªdU Ki“b     ";
				}
                    else
                {
					instruction.text = "Drift right!";
				}

				touchImage [0].enabled = false;
				touchImage [1].enabled = true;
				touchImage [2].enabled = true;
				touchImage [3].enabled = false;

				pause ();

				break;
		case 12:
				panel.SetActive(false);
				
				if(input.GetAxis("Horizontal") > 0.0f)
				{
					touchImage[1].color = targetColor;
				}
				if(input.GetKey("brake"))
				{
					touchImage[2].color = targetColor;
				}
				if( input.GetAxis("Horizontal") > 0.0f && input.GetKey("brake"))
				{
					timer+=Time.deltaTime;
				}
				else{
					timer = 0;
				}
				
				if(timer > minTouchTime-0.4f)
				{
					timer = 0;
					state +=1;
				}
				expectingTouch = false;
				break;
		case 13:
			Camera.main.GetComponent<AudioListener>().enabled = false;
			panel.SetActive (true);
			expectingTouch = true;
			if (isBangla) { 
				instruction.text = "D‡ëv w`‡K †h‡Z\n†eªK †P‡c ai“b";
			}
            else {
				instruction.text = "Hold Brake to REVERSE! ";
			}

			touchImage [0].enabled = false;
			touchImage [1].enabled = false;
			touchImage [2].enabled = true;
			touchImage [3].enabled = false;
			pause ();
			// Stops the player and zeroes the forward and boost forces, so only reversing moves
			// it; reversing uses the force captured in PlayerCarController's Awake.
			player.GetComponent<Rigidbody>().velocity = Vector3.zero;
			player.GetComponent<PlayerCarController>().maxForce = 0.0f;
			player.GetComponent<PlayerCarController>().boostForce = 0.0f;
			
			break;
			
		case 14:
			
			panel.SetActive(false);
			if(input.GetKey("brake"))
			{
				touchImage[2].color = targetColor;
				timer+=Time.deltaTime;
			}
			else{
				timer = 0;
			}
			// The timer is not reset on this advance; state 15 does not read it.
			if(timer > minTouchTime)
			{
				state +=1;
			}
			expectingTouch = false;
			break;
		case 15:
			
			
			Camera.main.GetComponent<AudioListener>().enabled = false;
			panel.SetActive (true);
			expectingTouch = true;
            if (isBangla) { 
				instruction.text = "      wUD‡Uvwiqvj m¤cbœ      ";
			}
            else { 
				instruction.text = "Complete!";
			}

			touchImage [0].enabled = false;
			touchImage [1].enabled = false;
			touchImage [2].enabled = false;
			touchImage [3].enabled = false;

			pause ();
			break;
		case 16:
			Camera.main.GetComponent<AudioListener>().enabled = false;
			// Leaves the tutorial for the LoadScreen scene.
			Application.LoadLevel("LoadScreen");
			break;
			
		}
		
	
	}

	/// <summary>
	/// Public entry point for touches. On an instruction screen it turns audio back on, moves one
	/// step forward and restores time. During practice steps expectingTouch is false, so touches
	/// are ignored.
	/// </summary>
	public void touchListner()
	{
		Debug.Log("thouched");
		if(expectingTouch)
		{
			Camera.main.GetComponent<AudioListener>().enabled = true;
			state +=1;
			expectingTouch = false;
			resume ();
		}
	}
	
	void animate(){
	}

	void pause(){
		// Freezes game time, which stops physics and every deltaTime-based counter.
		Time.timeScale = 0.0f;
	}
	void resume(){
		Time.timeScale = 1.0f;
	}

	/// <summary>
	/// Grows or shrinks all four icons by one unit per second. It turns around once the size passes
	/// 0.8 or 1.2, so it can overshoot by one frame's step.
	/// </summary>
	void oscilate(){
		if (dir == -1) {
			scale -= Time.deltaTime * 1.0f;
			touchImage [0].transform.localScale = Vector3.one * scale;
			touchImage [1].transform.localScale = Vector3.one * scale;
			touchImage [2].transform.localScale = Vector3.one * scale;
			touchImage [3].transform.localScale = Vector3.one * scale;
			if((touchImage[0].transform.localScale.x) < 0.8f){
				dir = 1;
			}
		} else if (dir == 1) {
			scale += Time.deltaTime * 1.0f;
			touchImage [0].transform.localScale = Vector3.one * scale;
			touchImage [1].transform.localScale = Vector3.one * scale;
			touchImage [2].transform.localScale = Vector3.one * scale;
			touchImage [3].transform.localScale = Vector3.one * scale;
		
			if((touchImage[0].transform.localScale.x) > 1.2f){
					dir = -1;
				}
		}


	}

}
