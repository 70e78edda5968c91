/**
 * Manages input support with methods from InputManager.cs
 */
using UnityEngine;

public class PlayerInput : InputManager
{
	//settings
	public static ControlScheme controlScheme;
    public static bool ignoreNextInput;
    public static bool allowPlayerInput = true;
    protected bool _holdingDuck;
    
    //state
    public static InputState inputState { get; protected set; }
    
    //clears the input on restart of a level
	public static void ClearInput() 
	{
		inputState = InputState.NONE;
	}
	
    //configure the parent input manager for the control scheme
	protected override void Awake()
	{
		if(controlScheme==ControlScheme.TAP || controlScheme==ControlScheme.TAP_VERTICAL)
		{
			horizontalSwiping = false;
			supportSwipes = false;
			// Tap schemes track two touches so a duck and a jump can be held at the same time. The
			// swipe scheme needs only one.
			inputCount = 2;
		}
		else
		{
			horizontalSwiping = false;
			supportSwipes = true;
			inputCount = 1;
		}
	    base.Awake();
	}
	
    //recieve touches
	protected override void Update()
	{
		base.Update();
		
        //actual game input for all different environments
        if (!allowPlayerInput)
        {
            inputState = InputState.NONE;
            return;
        }
        

		if(ignoreNextInput)
		{
			inputState = InputState.NONE;
			// Input stays ignored until the first touch is released. This keeps a held touch from
			// an earlier screen from triggering a jump.
			if(inputs[0].gamePhase==InputPhase.NONE) //ignore input until they let go so character can skip setup faster
			{
				ignoreNextInput = false;
			}
			return;
		}
		
        //dispatch to the selected control scheme
        if (controlScheme == ControlScheme.TAP)
        {
            UpdateInputTap();
        }
        else if (controlScheme == ControlScheme.SWIPE)
        {
            UpdateInputSwipe();
        }
        else if (controlScheme == ControlScheme.TAP_VERTICAL)
        {
            UpdateInputTapVertical();
        }
    }
    
    //character controls by tapping the screen
    //left,tap = duck    right,tap = jump
	protected void UpdateInputTap()
	{
		int half = Screen.width >> 1;
		
		// Jump lasts only one frame and is cleared on the next update. Duck stays on until its
		// touch ends.
		if(inputState == InputState.PRESSINGJUMP)
		{
			inputState = InputState.NONE;
		}
		
		for(int i=0; i<inputs.Length; i++)
		{
			// A touch exactly on the centre line matches neither half and is ignored.
			if(inputs[i].position.x>half)
			{
				if(inputs[i].gamePhase==InputPhase.BEGAN)
				{
					inputState = InputState.PRESSINGJUMP;
                    // A jump tap on the right half returns at once, so it wins over any duck touch
                    // later in the list.
                    return;
                }
				if(inputs[i].gamePhase==InputPhase.ENDED)
				{
					inputState = InputState.NONE;
				}
			}
			if(inputs[i].position.x<half)
			{
				if(inputs[i].gamePhase==InputPhase.BEGAN)
				{
					inputState = InputState.PRESSINGDUCK;
				}
				else if(inputs[i].gamePhase==InputPhase.ENDED)
				{
					inputState = InputState.NONE;
				}
			}
		}
	}
	
    //character controls by swiping on the screen
    //swipe up = jump    swipe down = duck (moving up while holding the duck = jump)
	protected void UpdateInputSwipe()
	{
		inputs[0].lookingForSwipe = true;
		
		if(inputState == InputState.PRESSINGJUMP)
		{
			inputState = InputState.NONE;
		}
		
		if(inputs[0].gamePhase==InputPhase.SWIPEUP)
		{
			inputState = InputState.PRESSINGJUMP;
			_holdingDuck = false;
		}
		else if(inputs[0].gamePhase==InputPhase.SWIPEDOWN)
		{
			inputState = InputState.PRESSINGDUCK;
			_holdingDuck = true;
		}
		else if(inputs[0].gamePhase!=InputPhase.SWIPEHELD)
		{
			inputState = InputState.NONE;
			_holdingDuck = false;
		}
		else if(_holdingDuck)
		{
			// Moving more than 0.1 inch upward while still holding a duck turns it into a jump
			// without lifting the finger.
			if(inputs[0].deltaPositionInches.y>0.1f)
			{
				inputState = InputState.PRESSINGJUMP;
				_holdingDuck = false;
			}
		}
	}
	
    //character controls by tapping the screen
    //bottom,tap = duck    top,tap = jump
	protected void UpdateInputTapVertical()
	{
		// The duck zone is only the bottom 22.5% of the screen. Example: 1000 px high gives a
		// boundary at 225.
		int halfHeight = (int)(Screen.height*0.225f);
		
		if(inputState == InputState.PRESSINGJUMP)
		{
			inputState = InputState.NONE;
		}
		
		for(int i=0; i<inputs.Length; i++)
		{
			if(inputs[i].position.y>halfHeight && inputs[i].gamePhase==InputPhase.BEGAN)
			{
				inputState = InputState.PRESSINGJUMP;
                return;
            }
            if (inputs[i].position.y < halfHeight && inputs[i].gamePhase == InputPhase.BEGAN)
            {
                inputState = InputState.PRESSINGDUCK;
            }
            // Any touch ending clears the state, including a duck started by a different touch.
            if (inputs[i].gamePhase == InputPhase.ENDED)
            {
                inputState = InputState.NONE;
            }
        }
	}

    //keyboard support: up or space = jump    down or left control = duck
	protected void UpdateInputKeyboard()
	{
		if(inputState == InputState.PRESSINGJUMP)
		{
			inputState = InputState.NONE;
		}
		
		if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.Space))
		{
			inputState = InputState.PRESSINGJUMP;
			return;
		}
		if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.LeftControl))
		{
			inputState = InputState.PRESSINGDUCK;
			return;
		}
		if(Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.LeftControl))
		{
			inputState = InputState.NONE;
			return;
		}
	}
}
