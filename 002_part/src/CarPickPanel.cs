/*
 * Lets the player browse six cars by index, showing every car's name but the stats, bonus and
 * confirm buttons only for unlocked ones, and sends the game onward once one is confirmed. NextCar
 * and PrevCar step carIndex with wraparound and redraw through UpdateScreen. UpdateScreen also
 * writes the shown car into Stats.CarType whenever that car is available, so the last available
 * car viewed is the one taken forward. OnEnable grants the skull reward car before the first
 * redraw, and LoadNext picks the next scene from the game mode and tutorial progress and then
 * saves.
 */
using UnityEngine;

public class CarPickPanel : MonoBehaviour
{
    public BetterPanelManager PanelManager;
    public GameObject carHelpPanel;
    public GameObject okayButton;
    public GameObject helpButton;

    public PackedSprite carSprite;

    /// <summary>
    /// Ranges over 0 to 5, and index 0 is never treated as locked.
    /// </summary>
    public int carIndex = 0; // What car are we lookin at?

    public SpriteText titleText;
    public SpriteText bonusText;
    public UIProgressBar speedBar, durabilityBar, reliabilityBar;

    public GameObject statsObj;
    public GameObject lockedObj;
    public SpriteText lockedText;

    public void OnEnable()
    {
        // Done before UpdateScreen so a car unlocked here already appears unlocked on this same
        // visit.
        if (SkullInfo.Instance.bAllEarned) CarTypeInfo.UnlockCar(eCar.SamRami); // Unlock the car if the player has found all skulls

        UpdateScreen();
        if (!Stats.bOwnsFinalCut)
        {
            Debug.LogError("Moved this code. You should never see this!");
        }
    }

    float animStart = 0.0f;
    float animTime = 0.0f;

    public void LoadNext()
    {
        LoadNext(false);
    }

    /// <summary>
    /// An endless run goes straight to the road scene and a finished tutorial (state 100) goes to
    /// inventory. Any other state sets the tutorial to step 81, stores a scripted travel template
    /// and loads the combat loader scene.
    /// </summary>
    public void LoadNext(bool bImmediate)
    {
        if (Stats.Endless)
        {
            GameManager.Transition("Road", bImmediate);
        }
        else if (Stats.TutorialState == 100)
        {
            GameManager.Transition("Inventory", bImmediate);
        }
        else
        {
            Stats.TutorialState = 81;
            Stats.CurrentCombatTemplate = Stats.CombatTemplate.TutorialTravelTemplate(0.0f, 0,
                12,
                0, 0.0f, 0.0f, 5.0f, 35.0f, 1.5f, Stats.LocationType.LOC_City, "TutorialTravelTemplate");
            GameManager.Transition("CombatLoadTest", bImmediate);
        }

        // Saves after the transition request in every branch, including the tutorial state and
        // template set just above.
        Stats.Save(true, true);
    }

    public void Help()
    {
        PanelManager.BringIn(carHelpPanel);
    }

    public void NextCar()
    {
        // Wraps past the last car back to the first, e.g. 5 + 1 = 6 becomes 0.
        carIndex += 1;
        if (carIndex >= 6)
        {
            carIndex = 0;
        }
        UpdateScreen();
    }

    public void PrevCar()
    {
        // Wraps below the first car to the last, e.g. 0 - 1 = -1 becomes 5.
        carIndex -= 1;
        if (carIndex < 0)
        {
            carIndex = 5;
        }
        UpdateScreen();
    }

    public void UpdateScreen()
    {
        // Car 0 is always available, and any other car needs its own unlock flag or the global
        // unlock-all switch.
        if ((carIndex >= 1 && (Stats.carUnlocks[carIndex] || GameManager.AllUnlocked)) || carIndex == 0)
        {
            // Only an available car is written into Stats, so stepping onto a locked car keeps the
            // previous choice.
            Stats.CarType = (eCar)carIndex;

            okayButton.SetActive(true);
            helpButton.SetActive(true);

            // Available cars play the animation matching their index, 0 to 5.
            carSprite.PlayAnim((carIndex));

            lockedObj.SetActive(false);
            statsObj.SetActive(true);

            switch (carIndex)
            {
                case 0:
                    bonusText.Text = "No Bonus";
                    // Bar values are fractions of a full bar, from 0 to 1.
                    speedBar.Value = 0.6f;
                    durabilityBar.Value = 0.6f;
                    reliabilityBar.Value = 0.6f;
                    break;
                case 1:
                    bonusText.Text = "Roomy: Fewer mishaps in the car";
                    speedBar.Value = 0.2f;
                    durabilityBar.Value = 1.0f;
                    reliabilityBar.Value = 0.6f;
                    break;
                case 2:
                    bonusText.Text = "Classy: More points of interest";
                    speedBar.Value = 0.8f;
                    durabilityBar.Value = 0.2f;
                    reliabilityBar.Value = 0.8f;
                    break;
                case 3:
                    bonusText.Text = "Badass: Fewer bandit attacks";
                    speedBar.Value = 1.0f;
                    durabilityBar.Value = 0.6f;
                    reliabilityBar.Value = 0.2f;
                    break;
                case 4:
                    bonusText.Text = "Haunted: More tombstone encounters";
                    speedBar.Value = 0.4f;
                    durabilityBar.Value = 0.4f;
                    reliabilityBar.Value = 1.0f;
                    break;
                case 5:
                    bonusText.Text = "Cheater: Can't unlock anything";
                    speedBar.Value = 1.0f;
                    durabilityBar.Value = 1.0f;
                    reliabilityBar.Value = 1.0f;
                    break;
            }
        }
        else
        {
            // Hiding the confirm and help buttons means a locked car can't be confirmed from this
            // screen.
            okayButton.SetActive(false);
            helpButton.SetActive(false);

            // Locked cars use animations offset by five, e.g. locked car 3 plays animation 8;
            // since car 0 is never locked, these run from 6 to 10.
            carSprite.PlayAnim((carIndex + 5));

            lockedObj.SetActive(true);
            statsObj.SetActive(false);


            switch (carIndex)
            {
                case 1:
                    lockedText.Text = "Make it to Safe Haven with all party members to unlock";
                    break;
                case 2:
                    lockedText.Text = "Beat Suicidal to unlock";
                    break;
                case 3:
                    lockedText.Text = "Beat the Bandit King to unlock";
                    break;
                case 4:
                    lockedText.Text = "Collect all skulls in Endless mode to unlock";
                    break;
                case 5:
                    lockedText.Text = "???";
                    break;
            }
        }

        // Titles are set outside both branches, so a locked car still shows its name.
        switch (carIndex)
        {
            case 0:
                titleText.Text = "Station Wagon";
                break;
            case 1:
                titleText.Text = "SUV";
                break;
            case 2:
                titleText.Text = "The Jag";
                break;
            case 3:
                titleText.Text = "Interceptor";
                break;
            case 4:
                titleText.Text = "\"The Classic\"";
                break;
            case 5:
                titleText.Text = "UFO";
                break;
        }
    }
}
