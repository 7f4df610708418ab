/*
 * Gives the car smoothed steering and throttle values from the editor keyboard or from Android
 * touch or tilt. In the editor, and on Android with touch on, Update ramps axis_v and axis_h by
 * deltaTime toward the held direction, capped at the max-out times, and eases them back to zero on
 * release. GetAxis divides by those times to return a value in -1..1, while GetAxisRaw skips the
 * ramp. With touch off on Android, the accelerometer is read instead. Both max-out times start at
 * zero, which holds the ramps at zero until SetMaxOutTime supplies them.
 */
using UnityEngine;
using UnityEngine.UI;

public class Input_P : MonoBehaviour {

    float axis_v; //vertical axis value
    float axis_h; //horizontal axis value
    /// <summary>
    /// Remembers which way the axis was last held, so the release branch knows which way to ease
    /// back. It is 0 before any press, so nothing moves until then.
    /// </summary>
    float lastSign_v; //last non zero sign on vertical axis
    float lastSign_h; //last non zero sign on horizontal axis

    /// <summary>
    /// Seconds of holding needed to reach full deflection, set through SetMaxOutTime.
    /// </summary>
    float maxOutTime_h;
    float maxOutTime_v;
    float accelX;

    TouchInputHandler touchInputHandler;

    public bool touchInput;
    public float smoothing = 100f;
    public bool boosting;

    void Awake(){
        // Touch is the default when no preference is stored. The menu writes 0 or 1 under the same
        // key.
        touchInput = PlayerPrefs.GetInt("isTouch", 1) == 1;
        touchInputHandler = GetComponent<TouchInputHandler>();
    }

    void Start () {
        accelX = Input.acceleration.x;
	}

	/// <summary>
	/// On other platforms, and on Android with touch off, the ramps stay where they are.
	/// </summary>
	void Update () {

        
        //Controls on the computer
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            //vertical
            if (Input.GetAxisRaw("Vertical") == 0)
            {
                if (lastSign_v > 0)
                {
                    // Example: with maxOutTime_v 0.5 and axis_v at 0.5, release brings it to 0
                    // after 0.5 s. The lower clamp of 0 keeps it from going negative.
                    axis_v = Mathf.Clamp(axis_v - Time.deltaTime, 0, maxOutTime_v);
                }
                else if (lastSign_v < 0)
                {
                    axis_v = Mathf.Clamp(axis_v + Time.deltaTime, -maxOutTime_v, 0);
                }
            }
            else if (Input.GetAxisRaw("Vertical") != 0)
            {
                // While held, the axis grows toward maxOutTime_v and stops there, so a reversal
                // starts from full deflection.
                lastSign_v = Mathf.Sign(Input.GetAxisRaw("Vertical"));
                axis_v = Mathf.Clamp(axis_v + lastSign_v * Time.deltaTime, -maxOutTime_v, maxOutTime_v);
            }
            
            //horizontal
            if (Input.GetAxisRaw("Horizontal") == 0)
            {
                if (lastSign_h > 0)
                {
                     axis_h =  Mathf.Clamp(axis_h - Time.deltaTime, 0, maxOutTime_h);
                }
                else if (lastSign_h < 0)
                {
                     axis_h =  Mathf.Clamp( axis_h + Time.deltaTime, -maxOutTime_h, 0);
                }
            }
            else if (Input.GetAxisRaw("Horizontal") != 0)
            {
                lastSign_h = Mathf.Sign(Input.GetAxisRaw("Horizontal"));
                axis_h = Mathf.Clamp(axis_h + lastSign_h * Time.deltaTime, -maxOutTime_h, maxOutTime_h);
            }

            //boost
            if (Input.GetKeyDown(KeyCode.LeftShift))
            {
                // LeftShift toggles boosting rather than holding it, so a second press turns it
                // off.
                boost();
            }
        }

        //Controls on the phone, two types available
        if (Application.platform == RuntimePlatform.Android && touchInput)
        {
            //vertical
            if (touchInputHandler.GetAxisRaw("Vertical") == 0)
            {
                if (lastSign_v > 0)
                {
                    axis_v = Mathf.Clamp(axis_v - Time.deltaTime, 0, maxOutTime_v);
                }
                else if (lastSign_v < 0)
                {
                    axis_v = Mathf.Clamp(axis_v + Time.deltaTime, -maxOutTime_v, 0);
                }
            }
            else if (touchInputHandler.GetAxisRaw("Vertical") != 0)
            {
                // TouchInputHandler reports 1 for any axis but Horizontal, so on touch this branch
                // always runs and throttle ramps to full and stays there.
                lastSign_v = Mathf.Sign(touchInputHandler.GetAxisRaw("Vertical"));
                axis_v = Mathf.Clamp(axis_v + lastSign_v * Time.deltaTime, -maxOutTime_v, maxOutTime_v);
            }

            //horizontal
            if (touchInputHandler.GetAxisRaw("Horizontal") == 0)
            {
                if (lastSign_h > 0)
                {
                    axis_h = Mathf.Clamp(axis_h - Time.deltaTime, 0, maxOutTime_h);
                }
                else if (lastSign_h < 0)
                {
                    axis_h = Mathf.Clamp(axis_h + Time.deltaTime, -maxOutTime_h, 0);
                }
            }
            else if (touchInputHandler.GetAxisRaw("Horizontal") != 0)
            {
                lastSign_h = Mathf.Sign(touchInputHandler.GetAxisRaw("Horizontal"));
                axis_h = Mathf.Clamp(axis_h + lastSign_h * Time.deltaTime, -maxOutTime_h, maxOutTime_h);
            }
        }
        
    }

    public float GetAxis(string axis)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            float val = 0;
            if (axis == "Vertical") {
                // Example: axis_v 0.25 with maxOutTime_v 0.5 gives 0.5. The clamp keeps the result
                // within -1..1.
                val = Mathf.Clamp(axis_v / maxOutTime_v, -1f, 1f);
            }
            else if (axis == "Horizontal")
            {
                val = Mathf.Clamp(axis_h / maxOutTime_h, -1f, 1f);
            }
            return val;

        }
        else if (Application.platform == RuntimePlatform.Android && touchInput)
        {
            float val = 0;
            if (axis == "Vertical")
            {
                val = Mathf.Clamp(axis_v / maxOutTime_v, -1f, 1f);
            }
            else if (axis == "Horizontal")
            {
                val = Mathf.Clamp(axis_h / maxOutTime_h, -1f, 1f);
            }
            return val;
        }
        else if(Application.platform == RuntimePlatform.Android)
        {
            // Tilt mode: horizontal follows accelerometer x and vertical is a constant 1.
            return AccelToAxis(axis);
        }
        return 0f;
    }

    /// <summary>
    /// Returns the immediate input direction with no ramp, from the keyboard, touch buttons or tilt
    /// sign.
    /// </summary>
    public float GetAxisRaw(string axis)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return Input.GetAxisRaw(axis);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            if (touchInput)
            {
                return touchInputHandler.GetAxisRaw(axis);
            }
            else{
                // The tilt value is reduced to its sign: -1, 0 or 1.
                return (AccelToAxis(axis) > 0) ? 1 :((AccelToAxis(axis) < 0) ? -1: 0);
            }
        }
        return 0f;
    }

    public void SetMaxOutTime(float maxOutTime_h,float maxOutTime_v)
    {
        this.maxOutTime_h = maxOutTime_h;
        this.maxOutTime_v = maxOutTime_v;
    }

    /// <summary>
    /// Maps brake, boost and reverse to keys in the editor and to touch buttons on Android. Unknown
    /// names and other platforms give false.
    /// </summary>
    public bool GetKey(string key)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            switch(key)
            {
                case "brake":
                    return Input.GetKey(KeyCode.RightShift);
                case "boost":
                    return Input.GetKey(KeyCode.LeftShift);
                case "reverse":
                    return Input.GetKey(KeyCode.R);

            }
        }
        else if(Application.platform == RuntimePlatform.Android)
        {
            switch (key)
            {
                case "brake":
                    return touchInputHandler.GetButton("brake");
                case "boost":
                    return touchInputHandler.GetButton("boost");
                case "reverse":
                    return touchInputHandler.GetButton("reverse");
            }
        }
        return false;
    }

    /// <summary>
    /// Only Space has a button name; every other key gives null.
    /// </summary>
    string keyCodeToButton(KeyCode keycode)
    {
        switch(keycode)
        {
            case KeyCode.Space:
                return "Drift";
        }
        return null;
    }

    /// <summary>
    /// Key edges exist only in the editor; every other platform reports false.
    /// </summary>
    public bool GetKeyDown(KeyCode keycode)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return Input.GetKeyDown(keycode);
        }
        return false;
    }

    public bool GetKeyUp(KeyCode keycode)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return Input.GetKeyUp(keycode);
        }
        return false;
    }

    float AccelToAxis(string axis)
    {
        if (axis == "Horizontal")
        {
            // With exponent 1 the sign-and-power form equals acceleration.x itself. The form keeps
            // the sign for any exponent.
            return Mathf.Sign(Input.acceleration.x) * Mathf.Pow(Mathf.Abs(Input.acceleration.x), 1);
        }
        else if (axis == "Vertical")
        {
            return 1;
        }
        return 0;
    }

    public void boost()
    {
        boosting = !boosting;
    }

}
