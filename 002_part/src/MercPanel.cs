/*
 * Charges 20 money when the player agrees, then starts a time popup. Update waits for that popup
 * to close before setting the merc horde approach and bringing in the driving panel.
 */
using UnityEngine;


public class MercPanel : MonoBehaviour
{
	public FordingState fordingState;

	public BetterPanelManager fordingPanelManager;
	
	public GameObject drivingPanel;

    private bool waitingOnTimePopup;

    public UIButton agreeButton;
	
	// Use this for initialization
	void Start ()
	{
		// Money is checked only once, in Start, so the button stays disabled here even if money
		// later reaches 20.
		if (Stats.Money < 20)
		{
			agreeButton.controlIsEnabled = false;
			agreeButton.GetComponentInChildren<SpriteText>().SetColor(new Color(0.5686275f, 0.5686275f, 0.5686275f));
			agreeButton.GetComponentInChildren<SpriteText>().Text = "Agree (Not enough money)";
		}
	}

	public void Agree()
	{
		Stats.GiveResource(eResource.Money, -20f, true);
		GameManager.TimePopup(4, eTimeChange.City);
        // Update polls this flag, so the panel switch is delayed until GameManager.bTimePopup
        // turns false.
        waitingOnTimePopup = true;
	}


    void Update ()
    {
        if (waitingOnTimePopup && !GameManager.bTimePopup)
        {
            waitingOnTimePopup = false;
            fordingState.hordeApproach = eHordeApproach.Merc;
            fordingPanelManager.BringIn(drivingPanel);
        }
    }
}
