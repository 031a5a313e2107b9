/*
 * Runs a help screen that switches between three topic menus and one shared info panel whose text
 * is built for each topic. Each topic method forwards a fixed eHelpItem to ChangeScreen, which
 * hides the screen last shown, picks either a menu or the info panel with new text, and shows it.
 * Menus are also recorded as previousScreen, so ReturnInfo can go back from the info panel to the
 * menu it was opened from. Several texts and buttons depend on ownership flags, the control setup
 * and the game mode read from Stats.
 */
using UnityEngine;

public class HelpPanel : MonoBehaviour
{
	/// <summary>
	/// These are toggled with SetActive; ChangeScreen turns off the one it last showed before
	/// turning on the next.
	/// </summary>
	public GameObject HelpMenu, HealthMenu, ResourcesMenu, infoPanel;
	public SpriteText infoText;
	/// <summary>
	/// Starts as HelpMenu, so the first ChangeScreen hides that menu.
	/// </summary>
	GameObject currentScreen;
	/// <summary>
	/// Only menus are stored here. It stays null until a menu item is chosen, and ReturnInfo then
	/// falls back to Help.
	/// </summary>
	GameObject previousScreen;
	
	public enum eHelpItem {Help,Health,Driver,Healing,Incapped,Death,Sickness,Infection,Radiation,Resources,Fuel,Food,Medkits,Ammo,Money,CarParts,Scrap,Combat,Scoring,Saving,Coop};
	public eHelpItem helpItem;
    public GameObject radiationButton;
    public GameObject coopButton;
	
	void Awake()
	{
		currentScreen = HelpMenu;
	}
	
	/// <summary>
	/// Each of these parameterless methods forwards one fixed item to ChangeScreen.
	/// </summary>
	public void Help()
	{
		ChangeScreen(eHelpItem.Help);
	}
	public void Health()
	{
		ChangeScreen(eHelpItem.Health);
	}
	public void Driver()
	{
		ChangeScreen (eHelpItem.Driver);
	}
	public void Healing()
	{
		ChangeScreen(eHelpItem.Healing);
	}
	public void Incapped()
	{
		ChangeScreen(eHelpItem.Incapped);
	}
	public void Death()
	{
		ChangeScreen(eHelpItem.Death);
	}
	public void Sickness()
	{
		ChangeScreen(eHelpItem.Sickness);
	}
	public void Infection()
	{
		ChangeScreen(eHelpItem.Infection);
	}
	public void Radiation()
	{
		ChangeScreen(eHelpItem.Radiation);
	}
	public void Resources()
	{
		ChangeScreen(eHelpItem.Resources);
	}
	public void Fuel()
	{
		ChangeScreen(eHelpItem.Fuel);
	}
	public void Food()
	{
		ChangeScreen(eHelpItem.Food);
	}
	public void Ammo()
	{
		ChangeScreen(eHelpItem.Ammo);
	}

	public void Medkits()
	{
		ChangeScreen(eHelpItem.Medkits);
	}
	public void Money()
	{
		ChangeScreen(eHelpItem.Money);
	}
	public void CarParts()
	{
		ChangeScreen(eHelpItem.CarParts);
	}
	public void Scrap()
	{
		ChangeScreen(eHelpItem.Scrap);
	}
	public void Combat()
	{
		ChangeScreen(eHelpItem.Combat);
	}
	public void Coop()
	{
		ChangeScreen(eHelpItem.Coop);
	}
	
	public void Saving()
	{
		ChangeScreen(eHelpItem.Saving);
	}
	
	public void Scoring()
	{
		ChangeScreen(eHelpItem.Scoring);
	}
	
	/// <summary>
	/// infoPanel is the default target; only the Help, Health and Resources cases replace it with a
	/// menu.
	/// </summary>
	public void ChangeScreen(eHelpItem hi)
	{
		currentScreen.SetActive(false);
		currentScreen = infoPanel;
		switch(hi)
		{
		case eHelpItem.Help:
                currentScreen = HelpMenu;
				// Remembered so that ReturnInfo comes back to this menu from any topic opened from
				// it.
				previousScreen = currentScreen;
                // The Coop topic button appears only when Stats.bOwnsEndlessExpansion is set, and
                // it is re-evaluated on every visit.
                coopButton.SetActive(Stats.bOwnsEndlessExpansion);
			break;
		case eHelpItem.Health:
                currentScreen = HealthMenu;
				previousScreen = currentScreen;
			// The Radiation topic button under Health follows the same flag.
			radiationButton.SetActive(Stats.bOwnsEndlessExpansion);
			break;
		case eHelpItem.Driver:
			// The sentence ending switches on Stats.bOwnsFinalCut so the text matches the features
			// owned; the Healing and Medkits texts do the same.
			infoText.Text = "The driver does not take damage over time or from most road events while you have passengers. You can still be harmed in combat" + (Stats.bOwnsFinalCut ? " and from radiation." : ".") + "\n\nWhile passengers are alive, the driver does not heal from resting, only from medkits.";
			break;
		case eHelpItem.Healing:
			infoText.Text = "Resting with large rations is a good way to heal. Resting in towns is the most restorative.\n\nMedkits can be used to instantly heal a portion of health" + (Stats.bOwnsFinalCut ? " while also  reducing rad poisoning." : ".") + " They also revive incapped party members.";
			break;
		case eHelpItem.Sickness:
			infoText.Text = "Passengers will occasionally become ill, recovering with time. While sick, they take extra damage every hour. Infected passengers contract more severe illnesses.";
			break;
		case eHelpItem.Infection:
			infoText.Text = "If a party member is unfortunate enough to be bitten, they aren't a lost cause, but they are a liability: infected party members will find the road more taxing to their health and contract more severe illnesses.\n\nIf they die, they will turn.";
			break;
		case eHelpItem.Incapped:
			infoText.Text = "When a party member reaches 0 health, they become incapacitated. While incapped, they have a chance to die every hour (based on their ration size.)\n\nUse medkits to revive incapped party members.";
			break;
		case eHelpItem.Death:
			infoText.Text = "If the driver's health reaches 0, your journey ends. If all other passengers are dead, the driver will take damage over time and from road events.\n\nInfected party members who die will turn.";
			break;
		case eHelpItem.Radiation:
			infoText.Text = "Your party will slowly begin to gain rad sickness while entering and exiting radiated zones. You can also gain rad sickness during combat if you touch radioactive pools. The more exposure, the greater the toll on their health.\n\nResting outside of radiated zones and medkits reduce rad sickness.";
			break;
		case eHelpItem.Resources:
				currentScreen = ResourcesMenu;
				previousScreen = currentScreen;
			break;
		case eHelpItem.Food:
			infoText.Text = "Rationing and party size will determine how much food you go through. You will eat 1-3 oz per person, per hour. Scavenging is the easiest way to gain food.\n\nWithout food, your health will decline quickly.";
			break;
		case eHelpItem.Fuel:
			infoText.Text = "You can travel for 4 hours on a tank of gas.";
			break;
		case eHelpItem.Money:
			infoText.Text = "Money can be used in settlements and towns to buy supplies, repair or gain upgrades. You can sell your own goods or sometimes find money while scavenging.";
			break;
		case eHelpItem.Medkits:
			infoText.Text = "Medkits will instantly heal a portion of a party member's health. They " + (Stats.bOwnsFinalCut ? "also reduce rad sickness and can" : "can also") + " revive an incapacitated party member.";
			break;
		case eHelpItem.CarParts:
			infoText.Text = "Your car may break down if it loses essential parts like tires, batteries and mufflers. You can always try trading for spare parts if your car breaks down.";
			break;
		case eHelpItem.Ammo:
			infoText.Text = "Bullets are needed for many situations and will limit your options if you run out. Having no ammo is very dangerous.";
			break;
		case eHelpItem.Scrap:
			infoText.Text = "The general health of your car can be repaired with scrap, otherwise your car may break down. Scrap can be found easily while scavenging.";
			break;	
		case eHelpItem.Combat:
                // This starting text stays if the controller type matches none of the cases below.
                infoText.Text = "Tap to move.";
                switch (ControllerProfiles.getInstance().ControllerType)
                {
                    case ControlType.Controller:
                        // On a controller, movement is on the left stick, except in SeparateAims
                        // where it is on the right.
                        if (Stats.StickMode != (int) Stats.eStickMode.SeparateAims)
                        {
                            infoText.Text = "Use left stick to move.";
                        }
                        else
                        {
                            infoText.Text = "Use right stick to move";
                        }
                        // Fixed label, used only in the SecondPlayer sentence.
                        string firingButton = "L";
                        switch (Stats.StickMode)
                        {
                            case (int) Stats.eStickMode.Normal:
                            // Unknown stick modes get the Normal aiming text.
                            default:
                                infoText.Text += "\n\nPull back with the right stick to start aiming. Press any button to fire.";
                                break;
                            case (int) Stats.eStickMode.LeftHanded:
                                infoText.Text += "\n\nPress any button to start aiming. Aim with the left stick and release the button to fire.";
                                break;
                            case (int) Stats.eStickMode.SeparateAims:
                                infoText.Text += "\n\nPress any button to start aiming. Aim with the right stick and release the button to fire.";
                                break;
                            case (int) Stats.eStickMode.SecondPlayer:
                                infoText.Text += "\n\nPull back with the left stick to start aiming. Press the " + firingButton + " button to fire.";
                                break;
                        }
                        break;
                       case ControlType.Mobile:
                            infoText.Text = "Tap to move.\n\nTap on the enemy and draw a line towards yourself to aim. Release to shoot.";
                        break;
                    case ControlType.Mouse:
                        // Stats.MouseOnly picks click-to-move over keyboard movement.
                        if (Stats.MouseOnly)
                        {
                            infoText.Text = "Click to move.\n\nClick on the enemy and draw a line towards yourself to aim. Release to shoot.";
                        }
                        else
                        {
                            infoText.Text = "Use WASD or arrow keys to move.\n\nClick on the enemy and draw a line towards yourself to aim. Release to shoot.";    
                        }
                        break;
                }
			
			// Appended after every control branch, including the fallback text.
			infoText.Text += "\n\nCombat encounters during the day will attract fewer zombies than at night.";
			break;	
		case eHelpItem.Scoring:
			// Stats.Endless picks which scoring rules are described.
			if(Stats.Endless)
			{
				infoText.Text = "Endless mode is not about distance but about speed.\n\nYou get 1 point for every 10 miles a party member survives.\n\nYou lose 5 points per hour taken.\n\nModifiers change your score for bonuses or detriments.";
			}
			else
			{
				infoText.Text = "Your Campaign mode score is based on distance and is multiplied by your difficulty.\n\nIf you make it to Safe Haven, you gain additional points for living party members and supplies but take a penalty based on hours taken.";
			}
			break;
		case eHelpItem.Saving:
			infoText.Text = "The game saves automatically every time anything happens.";
			// The cloud-save line is added only where Platform reports support.
			if(Platform.HasCloudSaves())
			{
				infoText.Text += "\n\nOrgan Trail also supports cloud saves.";
			}
			break;
            case eHelpItem.Coop:
                infoText.Text = "A second player can join into any combat and several other encounters by pressing any button on a second controller during the encounter. Try experimenting!\n\nIn a select few cases, you need a second party member alive.";
                break;
		}
		// Shows either the chosen menu or infoPanel with the text just set.
		currentScreen.SetActive(true);
	}
	
	/// <summary>
	/// Leaves the help screens as they are and swaps the global help menu for the pause menu.
	/// </summary>
	public void CloseHelp()
	{
		GameManager.helpMenu.SetActive(false);
		GameManager.pauseMenu.SetActive(true);
	}
	
	/// <summary>
	/// Goes back to the menu last stored in previousScreen and rebuilds it through ChangeScreen, so
	/// button visibility is refreshed. Any other value, including null when no menu was chosen yet,
	/// leads to the main Help menu.
	/// </summary>
	public void ReturnInfo()
	{
		if(previousScreen == HelpMenu)
		{
			ChangeScreen(eHelpItem.Help);
		}
		else if(previousScreen == ResourcesMenu)
		{
			ChangeScreen(eHelpItem.Resources);
		}
		else if(previousScreen == HealthMenu)
		{
			ChangeScreen(eHelpItem.Health);
		}
		else
		{
			ChangeScreen(eHelpItem.Help);
		}
	}
}
