/*
 * Tracks on-screen button states by name. Start seeds a dictionary from the inspector list,
 * Clicked and Released set entries, and GetButton and GetAxisRaw read them.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class TouchInputHandler : MonoBehaviour {

    [Serializable]
    public struct MyButton
    {
        public string name;
        public bool isPressed;
    }

    public MyButton[] myButtons;
    Dictionary<string, bool> buttons;

	void Start () {
        buttons = new Dictionary<string, bool>();
        initButtons();
	}

	void Update () {
	
	}

    void initButtons()
    {
        foreach (MyButton mb in myButtons)
        {
            // A later entry with the same name overwrites an earlier one.
            buttons[mb.name] = mb.isPressed;
        }
    }

    public void Clicked(string button)
    {
        buttons[button] = true;
    }

    public void Released(string button)
    {
        buttons[button] = false;
    }

    public bool GetButton(string button)
    {
        return buttons[button];
    }

    public float GetAxisRaw(string axis)
    {
        float val = 0;
        if(axis== "Horizontal")
        {   
            // Holding both right and left gives 0. Any axis other than Horizontal reports 1.
            val =  ((buttons["right"]) ? 1: 0) + ((buttons["left"]) ? -1: 0);
        }
        else{
            val = 1;    
        }
        return val;
    }

}
