/*
 * Settings screen for control schemes. OnEnable copies the saved modes from Stats into the button
 * labels, the toggle handlers cycle Stats.StickMode, StickMode2 and MouseOnly, and UpdateText
 * rebuilds the help text after every change. Player one's modes are 0 twin stick, 1 single stick
 * left, 2 single stick right and 3 shared co-op. In co-op, player two's button is hidden and the
 * shared note is shown. Done returns to the options screen and saves the stick modes.
 */
using UnityEngine;

public class ControlsScreen : MonoBehaviour
{
	private const string TWIN_STICK = "Twin Stick";
	private const string SINGLE_STICK_L = "Single Stick (L)";
	private const string SINGLE_STICK_R = "Single Stick (R)";
	private const string SHARED_COOP = "Shared Co-op";
	private const string KEYBOARD_MOUSE = "Keyboard + Mouse";
	private const string MOUSE_ONLY = "Mouse Only";
	
	public GameObject controllerObj;
	public UIButton controllerBtn;
 	public UIButton controllerBtn2;
	public GameObject sharedText;
	public SpriteText helpText;
	
	public GameObject keyboardObj;
	public UIButton keyboardBtn;
	
	
	public void OnEnable()
	{
		if( null != keyboardObj )
			keyboardObj.SetActive( false );
		
		if( Stats.StickMode == 0 )
		{
			controllerBtn.Text = TWIN_STICK;
		}
		else if( Stats.StickMode == 1 )
		{
			controllerBtn.Text = SINGLE_STICK_L;
		}
		else if( Stats.StickMode == 2 )
		{
			controllerBtn.Text = SINGLE_STICK_R;
		}
		else
		{
			// Any StickMode outside 0–2 is labelled as shared co-op.
			controllerBtn.Text = SHARED_COOP;
			sharedText.SetActive( true );
		}
		
		// if we are sharedcoop, we are done
		if( Stats.StickMode == 3 ) 
		{
			// Only a value of exactly 3 hides player two's button; player two's label is set only
			// when player one is not in co-op.
			controllerBtn2.gameObject.SetActive( false );
			sharedText.SetActive( true );
		}
		else if( Stats.StickMode2 == 0 )
		{
			controllerBtn2.Text = TWIN_STICK;
		}
		else if( Stats.StickMode2 == 1 )
		{
			controllerBtn2.Text = SINGLE_STICK_L;
		}
		else
		{
			// Any StickMode2 other than 0 or 1 is labelled single stick right.
			controllerBtn2.Text = SINGLE_STICK_R;
		}
		
		UpdateText();
	}
	
	
	
	public void Done()
	{
		GameManager.controls.SetActive( false );
		GameManager.options.SetActive( true );

		// Stick modes are written to storage only here, whereas ToggleControls saves MouseOnly at
		// once.
		Stats.SaveTwinStick();
	}
	
	public void ToggleControls()
	{
		if( Stats.MouseOnly )
		{
			Stats.MouseOnly = false;
			keyboardBtn.Text = KEYBOARD_MOUSE;
		}
		else
		{
			Stats.MouseOnly = true;
			keyboardBtn.Text = MOUSE_ONLY;
		}
		
		Stats.SaveMouseOnly();
		
		UpdateText();
	}

	/// <summary>
	/// Cycles 0→1→2→3→0. Entering co-op hides player two's button and leaving it shows the button
	/// again, which keeps the screen matching what OnEnable would show.
	/// </summary>
	public void ToggleController()
	{
		
		if( Stats.StickMode == 0 )
		{
			Stats.StickMode = 1;
			controllerBtn.Text = SINGLE_STICK_L;
		}
		else if( Stats.StickMode == 1 )
		{
			Stats.StickMode = 2;
			controllerBtn.Text = SINGLE_STICK_R;
		}
		else if( Stats.StickMode == 2 )
		{
			Stats.StickMode = 3;
			controllerBtn.Text = SHARED_COOP;
		
			controllerBtn2.gameObject.SetActive( false );
			sharedText.SetActive( true );
		}
		else
		{
			Stats.StickMode = 0;
			controllerBtn.Text = TWIN_STICK;
		
			controllerBtn2.gameObject.SetActive( true );
			sharedText.SetActive( false );
		}
		
		
		UpdateText();
	}
	
	// same toggle as for player one but stores data for player 2
	public void ToggleController2()
	{
		
		// Cycles 0→1→2→0; any other stored value restarts at 0.
		if( Stats.StickMode2 == 0 )
		{
			Stats.StickMode2 = 1;
			controllerBtn2.Text = SINGLE_STICK_L;
		}
		else if( Stats.StickMode2 == 1 )
		{
			Stats.StickMode2 = 2;
			controllerBtn2.Text = SINGLE_STICK_R;
		}
		else
		{
			Stats.StickMode2 = 0;
			controllerBtn2.Text = TWIN_STICK;
		}
		
		
		UpdateText();
	}
	
	

	public void UpdateText()
	{
		
		helpText.Text = "Tap to move.";
		
		// Only mode 2 tells player one to use the right stick; shared co-op still moves player one
		// with the left stick.
		if(Stats.StickMode!=2)
		{
			helpText.Text = "P1, Use left stick to move.";
		}
		else
		{
			helpText.Text = "P1, Use right stick to move";	
		}
		
		
		string sharedCoopLeftJoystickDescription = "L";
		string sharedCoopRightJoystickDescription = "R";
		
		// Modes outside 0–3 add no second paragraph.
		switch ( Stats.StickMode )
		{
			case 0:
				helpText.Text+="\n\nPull back with the right stick to start aiming. Press any button to fire.";
				break;
			case 1:
				helpText.Text+="\n\nPress any button to start aiming. Aim with the left stick and release the button to fire.";
				break;
			case 2:
				helpText.Text+="\n\nPress any button to start aiming. Aim with the right stick and release the button to fire.";
				break;
			case 3:
				helpText.Text += "\n\nPull back with the left stick to start aiming. Press the " +
				sharedCoopLeftJoystickDescription + 
                 	" button to fire. "+
				    "P2 Uses the right stick to aim and " +
				sharedCoopRightJoystickDescription + 
                 	" button to fire.";
				break;
		}
	}
}
