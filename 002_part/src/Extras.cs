/*
 * Drives the extras menu. On each enable it turns buttons on or greys them out according to
 * expansion ownership and the Marathon achievement. Its button handlers open shared panels, change
 * scenes, flip and save the Halloween flag, or start a purchase restore. Instance is set in Awake
 * so other code can reach the live menu.
 */
using UnityEngine;
 

public class Extras : MonoBehaviour
{
    public BetterPanelManager panelManager;
    public GameObject skullPanel;
    public GameObject titlePanel;

    public UIButton HalloweenToggleButton;
    public SpriteText HalloweenToggleText;
    public SpriteText HalloweenToggleStatusText;
    public GameObject HalloweenUnlockText;

    public UIButton skullsButton;
    public UIButton restoreButton;
    public GameObject achievementButton;

    public GameObject storePopup;

    public UIButton ClementsQuestButton;

    public static Extras Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Owning the endless expansion turns on the skulls and quest buttons and greys the restore
    /// button, and not owning it does the reverse.
    /// </summary>
    void OnEnable()
    {
        if(Stats.bOwnsEndlessExpansion)
        {
            skullsButton.controlIsEnabled = true;
            skullsButton.spriteText.Color = Color.white;

            // The restore button may be unassigned in a layout, so it is only touched when
            // present.
            if (restoreButton != null)
            {
                restoreButton.controlIsEnabled = false;
                restoreButton.spriteText.Color = Color.gray;
            }
            ClementsQuestButton.controlIsEnabled = true;
            ClementsQuestButton.spriteText.Color = Color.white;
        }
        else
        {
            skullsButton.controlIsEnabled = false;
            skullsButton.spriteText.Color = Color.gray;

            if (restoreButton != null)
            {
                restoreButton.controlIsEnabled = true;
                restoreButton.spriteText.Color = Color.white;
            }
            ClementsQuestButton.controlIsEnabled = false;
            ClementsQuestButton.spriteText.Color = Color.gray;
        }

        // The saved Halloween state is shown whether or not the toggle can be used.
        if (Stats.Halloween)
        {
            HalloweenToggleStatusText.Text = "Enabled";
        }
        else
        {
            HalloweenToggleStatusText.Text = "Disabled";
        }

        // Check to see if we've completed the Marathon achievement
        // if so, we unlock Halloween
        int MarathonProgress = CoreStuff.Instance.GetAchievementProgress(AchievementManager.EAchievementNames.ACH_Marathon);
        // Any progress above zero counts as unlocked. The unlock hint is hidden only in this
        // branch and is not re-shown in the other one.
        if (MarathonProgress > 0)
        {
            HalloweenUnlockText.SetActive(false);
            HalloweenToggleButton.controlIsEnabled = true;
            HalloweenToggleButton.spriteText.Color = Color.white;
            HalloweenToggleText.Color = Color.white;
            HalloweenToggleStatusText.Color = Color.white;
        }
        else
        {
            HalloweenToggleButton.controlIsEnabled = false;
            HalloweenToggleButton.spriteText.Color = Color.gray;
            HalloweenToggleText.Color = Color.gray;
            HalloweenToggleStatusText.Color = Color.gray;
        }
    }

    public void Leaderboards()
    {
        // Passes this object's name along with the panel manager to the high score opener.
        GameManager.OpenHighScores(panelManager, name);
    }

    public void Credits()
    {
        GameManager.Transition("Credits");
    }

    public void ClementsQuest()
    {
        GameManager.Transition("Fuck");
    }

    /// <summary>
    /// Flips the flag, updates the label to match and saves the new value immediately.
    /// </summary>
    public void ToggleHalloween()
    {
        if (Stats.Halloween)
        {
            Stats.Halloween = false;
            HalloweenToggleStatusText.Text = "Disabled";
        }
        else
        {
            Stats.Halloween = true;
            HalloweenToggleStatusText.Text = "Enabled";
        }

        Stats.SaveHalloween();
    }

    /// <summary>
    /// Opens the shared skull panel, then resets the gamepad handler's current button to its normal
    /// state; the achievement and tombstone handlers follow the same pattern.
    /// </summary>
    public void Skull()
    {
        GameManager.skullPanel.SetActive(true);
        GlobalGamepadHandler.Instance.SetCurrentButtonStateNormal();
    }

    public void Achievements()
    {
        GameManager.achievementPanel.SetActive(true);
        GlobalGamepadHandler.Instance.SetCurrentButtonStateNormal();
    }

    public void Tombstones()
    {
        GameManager.tombstonePanel.SetActive(true);
        GlobalGamepadHandler.Instance.SetCurrentButtonStateNormal();
    }

    /// <summary>
    /// Shows the store popup before asking the store to restore purchases.
    /// </summary>
    public void Restore()
    {
        storePopup.SetActive(true);
        IAPManager.RestorePurchases();
    }
}
