/*
 * A debug panel whose public methods are UI callbacks that edit the game's shared static state
 * directly. Resource setters parse the text in statField. Health and radiation setters parse
 * partyField and act on a target chosen with p1–p5 or car; that choice is kept in targetPlayer and
 * bCar between clicks. Scene and encounter loaders first close the debug view through GM, then
 * either transition to a named scene or pass a combat template to Stats.LaunchCombat. Travel jumps
 * the run to one of ten fixed points on the route, and the two toggles flip and save the expansion
 * ownership flags that Update shows every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class OTDebug : MonoBehaviour
{
    /// <summary>
    /// Used only to call CloseDebug before every scene or combat load below.
    /// </summary>
    public GameManager GM;
    /// <summary>
    /// Shows the name of the current target, set by p1–p5 or car.
    /// </summary>
    public SpriteText debugDisplay;
    /// <summary>
    /// Input for the resource setters; int.Parse and float.Parse throw on text that is not a
    /// number, and then nothing is assigned.
    /// </summary>
    public UITextField statField;
    /// <summary>
    /// Input for SetHealth and SetRads, parsed as an integer.
    /// </summary>
    public UITextField partyField;
    /// <summary>
    /// Switches between the four sub-panels below through BringIn.
    /// </summary>
    public BetterPanelManager pm;
    public GameObject statsPanel;
    public GameObject partyPanel;
    public GameObject levelPanel;
    public GameObject otherPanel;
    public SpriteText expansions;

    /// <summary>
    /// Party member that the health, radiation, condition, kill and infection commands act on; it
    /// stays null until one of p1–p5 has been pressed, so those commands need a selection first.
    /// </summary>
    private PartyMember targetPlayer;
    /// <summary>
    /// When true, SetHealth and FullHeal change the car's health instead of targetPlayer; SetRads,
    /// Incap, Kill, Infect and UnInfect do not check it.
    /// </summary>
    private bool bCar;


    private void Awake()
    {
    }

    private void Update()
    {
        // Rebuilt every frame, so the label follows ToggleEndless, ToggleFinal and any other
        // change to the two flags.
        expansions.Text = "Endless: " + Stats.bOwnsEndlessExpansion + " Final: " + Stats.bOwnsFinalCut;
    }

    public void SetFood()
    {
        Stats.Food = int.Parse(statField.Text);
    }

    public void SetFuel()
    {
        // Fuel is the one stat parsed as a float, so input such as 12.5 is accepted here.
        Stats.Fuel = float.Parse(statField.Text);
    }

    public void SetMedkits()
    {
        Stats.Medkit = int.Parse(statField.Text);
    }

    public void SetAmmo()
    {
        Stats.Ammo = int.Parse(statField.Text);
    }

    public void SetMoney()
    {
        Stats.Money = int.Parse(statField.Text);
    }

    /// <summary>
    /// Typing 0 while no tires are held clears HasTire; any other case zeroes the count and re-adds
    /// the typed amount through GiveResource, e.g. 2 held and 3 typed gives Tire 0, then
    /// GiveResource(Tire, 3), and 2 held with 0 typed gives GiveResource(Tire, 0).
    /// </summary>
    public void SetTire()
    {
        if (Stats.Tire == 0 && int.Parse(statField.Text) == 0)
        {
            Stats.HasTire = false;
        }
        else
        {
            Stats.Tire = 0;
            Stats.GiveResource(eResource.Tire, int.Parse(statField.Text));
        }
    }

    /// <summary>
    /// Same rule as SetTire, applied to Battery and HasBattery.
    /// </summary>
    public void SetBattery()
    {
        if (Stats.Battery == 0 && int.Parse(statField.Text) == 0)
        {
            Stats.HasBattery = false;
        }
        else
        {
            Stats.Battery = 0;
            Stats.GiveResource(eResource.Battery, int.Parse(statField.Text));
        }
    }

    /// <summary>
    /// Same rule as SetTire, applied to Muffler and HasMuffler.
    /// </summary>
    public void SetMuffler()
    {
        if (Stats.Muffler == 0 && int.Parse(statField.Text) == 0)
        {
            Stats.HasMuffler = false;
        }
        else
        {
            Stats.Muffler = 0;
            Stats.GiveResource(eResource.Muffler, int.Parse(statField.Text));
        }
    }

    public void SetScrap()
    {
        Stats.Scrap = int.Parse(statField.Text);
    }

    /// <summary>
    /// p1 to p5 pick Stats.players[0] to [4] by fixed index and switch car mode off; an index past
    /// the end of players throws.
    /// </summary>
    public void p1()
    {
        targetPlayer = Stats.players[0];
        debugDisplay.Text = targetPlayer.playerName;
        bCar = false;
    }

    public void p2()
    {
        targetPlayer = Stats.players[1];
        debugDisplay.Text = targetPlayer.playerName;
        bCar = false;
    }

    public void p3()
    {
        targetPlayer = Stats.players[2];
        debugDisplay.Text = targetPlayer.playerName;
        bCar = false;
    }

    public void p4()
    {
        targetPlayer = Stats.players[3];
        debugDisplay.Text = targetPlayer.playerName;
        bCar = false;
    }

    public void p5()
    {
        targetPlayer = Stats.players[4];
        debugDisplay.Text = targetPlayer.playerName;
        bCar = false;
    }

    /// <summary>
    /// targetPlayer keeps its previous value, so the commands that ignore bCar still hit the last
    /// chosen member.
    /// </summary>
    public void car()
    {
        bCar = true;
        debugDisplay.Text = CarTypeInfo.NameUp;
    }

    /// <summary>
    /// Each panel method asks pm to bring in one of the four panel objects held in the fields
    /// above.
    /// </summary>
    public void StatPanel()
    {
        pm.BringIn(statsPanel);
    }

    public void PartyPanel()
    {
        pm.BringIn(partyPanel);
    }

    public void LevelPanel()
    {
        pm.BringIn(levelPanel);
    }

    public void OtherPanel()
    {
        pm.BringIn(otherPanel);
    }

    /// <summary>
    /// Setting a member's health also resets their condition to Healthy, so a member marked
    /// PassedOut by Incap comes back with the typed health; in car mode only CarHealth changes.
    /// </summary>
    public void SetHealth()
    {
        if (bCar)
        {
            Stats.CarHealth = int.Parse(partyField.Text);
        }
        else
        {
            targetPlayer.condition = eCondition.Healthy;
            targetPlayer.health = int.Parse(partyField.Text);
        }
    }

    /// <summary>
    /// Writes to targetPlayer even when car mode is on.
    /// </summary>
    public void SetRads()
    {
        targetPlayer.radiation = int.Parse(partyField.Text);
    }

    /// <summary>
    /// Sets the car or the member to 100, clearing the member's condition to Healthy as SetHealth
    /// does.
    /// </summary>
    public void FullHeal()
    {
        if (bCar)
        {
            Stats.CarHealth = 100;
        }
        else
        {
            targetPlayer.condition = eCondition.Healthy;
            targetPlayer.health = 100;
        }
    }

    /// <summary>
    /// Marks the member PassedOut with 0 health without calling Kill.
    /// </summary>
    public void Incap()
    {
        targetPlayer.condition = eCondition.PassedOut;
        targetPlayer.health = 0;
    }

    public void Kill()
    {
        targetPlayer.Kill();
    }

    public void Infect()
    {
        targetPlayer.Infect(true);
    }

    /// <summary>
    /// Infect is called with false here and with true in Infect above.
    /// </summary>
    public void UnInfect()
    {
        targetPlayer.Infect(false);
    }

    /// <summary>
    /// Each scene loader calls GM.CloseDebug before GameManager.Transition with a scene name.
    /// </summary>
    public void Restart()
    {
        GM.CloseDebug();
        GameManager.Transition("Restart");
    }

    public void LoadInventory()
    {
        GM.CloseDebug();
        GameManager.Transition("Inventory");
    }

    public void LoadTitle()
    {
        GM.CloseDebug();
        GameManager.Transition("Title");
    }

    public void LoadRoad()
    {
        GM.CloseDebug();
        GameManager.Transition("Road");
    }

    public void LoadPOI()
    {
        GM.CloseDebug();
        GameManager.Transition("PointOfInterest");
    }

    public void LoadTombstone()
    {
        GM.CloseDebug();
        GameManager.Transition("Tombstone");
    }

    public void LoadCredits()
    {
        GM.CloseDebug();
        GameManager.Transition("Credits");
    }

    /// <summary>
    /// Combat loaders close the debug view, then build a template with preset arguments and pass it
    /// to Stats.LaunchCombat; LOC_NoOverride is passed by every template that takes a location
    /// except LoadFinale, which passes LOC_City.
    /// </summary>
    public void LoadScavenge()
    {
        GM.CloseDebug();
        Stats.LaunchCombat(Stats.CombatTemplate.ScavengeTemplate(40, 4, 6, 16, .2f, .05f, 5, 35, 1, Stats.LocationType.LOC_NoOverride));
    }

    public void LoadBear()
    {
        GM.CloseDebug();
        Stats.LaunchCombat(Stats.CombatTemplate.BearTemplate(60, 4, 6, 12, 0, 1.0f, 5, 35, 1, Stats.LocationType.LOC_NoOverride));
    }

    public void LoadKill()
    {
        GM.CloseDebug();
        Stats.LaunchCombat(Stats.CombatTemplate.PutDownTemplate());
    }

    public void LoadHeal()
    {
        GM.CloseDebug();
        Stats.LaunchCombat(Stats.CombatTemplate.HealTemplate());
    }

    public void LoadShootout()
    {
        GM.CloseDebug();
        Stats.LaunchCombat(Stats.CombatTemplate.ShootoutTemplate(0, 0, 0, 4, 0, 0, 5, 35, 1, Stats.LocationType.LOC_NoOverride));
    }

    public void LoadCloseEncounter()
    {
        GM.CloseDebug();
        Stats.LaunchCombat(Stats.CombatTemplate.CloseEncounterTemplate());
    }

    public void LoadDefend()
    {
        GM.CloseDebug();
        Stats.LaunchCombat(Stats.CombatTemplate.DefendTemplate(0, 0, 0, 15, .2f, 0, 0, 0, 1, Stats.LocationType.LOC_NoOverride));
    }

    public void LoadTurret()
    {
        GM.CloseDebug();
        Stats.LaunchCombat(Stats.CombatTemplate.TurretTemplate(0, 0, 0, 12, .2f, 0, 0, 0, 1, Stats.LocationType.LOC_NoOverride));
    }

    public void LoadFinale()
    {
        GM.CloseDebug();
        Stats.LaunchCombat(Stats.CombatTemplate.CollectTemplate(0, 8, 20, 900, .1f, 0, 0, 0, 2.5f, Stats.LocationType.LOC_City));
    }

    public void LoadDeer()
    {
        GM.CloseDebug();
        Stats.LaunchCombat(Stats.CombatTemplate.DeerTemplate(40, 0, 0, 20, 0, 0, 5, 35, 1, Stats.LocationType.LOC_NoOverride));
    }

    public void LoadChase()
    {
        GM.CloseDebug();
        Stats.LaunchCombat(Stats.CombatTemplate.ChaseTemplate(0, 0, 0, 20, 0, 0, 5, 25, 1, Stats.LocationType.LOC_NoOverride));
    }

    public void LoadHitAndRun()
    {
        GM.CloseDebug();
        Stats.LaunchCombat(Stats.CombatTemplate.HitAndRunTemplate(40, 100, 0, 50, 0, 0, 5, 35, 1, Stats.LocationType.LOC_NoOverride));
    }

    public void LoadBanditBus()
    {
        GM.CloseDebug();
        Stats.LaunchCombat(Stats.CombatTemplate.BanditBusTemplate(40, 0, 0, 50, 0, 0, 5, 35, 1, Stats.LocationType.LOC_NoOverride));
    }

    public void LoadAlien()
    {
        GM.CloseDebug();
        Stats.LaunchCombat(Stats.CombatTemplate.AlienTemplate(60, 4, 6, 4, 0, 1.0f, 5, 60, 1, Stats.LocationType.LOC_NoOverride));
    }

    public void LoadBanditKing()
    {
        GM.CloseDebug();
        Stats.LaunchCombat(Stats.CombatTemplate.BanditKingTemplate(60, 0, 6, 12, 0, 1.0f, 0, 60, 1, Stats.LocationType.LOC_NoOverride));
    }

    public void LoadLastChance()
    {
        // Unlike the other loaders, this one sets friendsLostInFinale to 4 before CloseDebug and
        // before the template is built.
        GameManager.friendsLostInFinale = 4;
        GM.CloseDebug();
        Stats.LaunchCombat(Stats.CombatTemplate.LastChanceTemplate());
    }

    public void LoadOcto()
    {
        GM.CloseDebug();
        Stats.LaunchCombat(Stats.CombatTemplate.OctoTemplate());
    }

    public void LoadHostage()
    {
        GM.CloseDebug();
        Stats.LaunchCombat(Stats.CombatTemplate.HostageTemplate());
    }

    public void LoadDog()
    {
        GM.CloseDebug();
        Stats.LaunchCombat(Stats.CombatTemplate.DogTemplate(60, 4, 6, 12, 0, 1.0f, 5, 35, 1, Stats.LocationType.LOC_NoOverride));
    }

    public void LoadTravel()
    {
        GM.CloseDebug();
        Stats.LaunchCombat(Stats.CombatTemplate.TravelTemplate(0, 0, 12, 30, 0.2f, 0, 5, 35, 3f, Stats.LocationType.LOC_NoOverride));
    }

    public void LoadGrave()
    {
        GM.CloseDebug();
        Stats.LaunchCombat(Stats.CombatTemplate.GraveyardTemplate());
    }

    /// <summary>
    /// Flips the flag and saves it at once; ToggleFinal does the same for the Final Cut flag.
    /// </summary>
    public void ToggleEndless()
    {
        Stats.bOwnsEndlessExpansion = !Stats.bOwnsEndlessExpansion;
        Stats.SaveOwnsEndlessExpansion();
    }

    public void ToggleFinal()
    {
        Stats.bOwnsFinalCut = !Stats.bOwnsFinalCut;
        Stats.SaveOwnsFinalCut();
    }

    /// <summary>
    /// Travel0 to Travel9 take no arguments so each button can call Travel with a fixed position.
    /// </summary>
    public void Travel0()
    {
        Travel(0);
    }
    public void Travel1()
    {
        Travel(1);
    }
    public void Travel2()
    {
        Travel(2);
    }
    public void Travel3()
    {
        Travel(3);
    }
    public void Travel4()
    {
        Travel(4);
    }
    public void Travel5()
    {
        Travel(5);
    }
    public void Travel6()
    {
        Travel(6);
    }
    public void Travel7()
    {
        Travel(7);
    }
    public void Travel8()
    {
        Travel(8);
    }
    public void Travel9()
    {
        Travel(9);
    }

    /// <summary>
    /// Places the run at one of ten points. TotalDistance becomes pos tenths of
    /// GPS.Instance.EstimatedFinalDistance, VisitedLandmarks is replaced by a one-item list and the
    /// destination is the next landmark ID. For pos 0–4 the visited ID is 2·pos and the destination
    /// 2·pos+1; for pos 5–9 both shift by one to 2·pos+1 and 2·pos+2. Any other pos changes
    /// nothing.
    /// </summary>
    public void Travel(int pos)
    {
        if (pos == 0)
        {
            // Start of the route: distance 0, landmark 0 visited, heading to landmark 1.
            Stats.TotalDistance = 0;
            List<int> list = new List<int>();
            list.Add(0);
            Stats.VisitedLandmarks = list;
            Stats.CurrentDestination = Stats.GetLandmark(1);
            // Runs after VisitedLandmarks and CurrentDestination are assigned, and sets the
            // stretch counter 30 short of the leg from LastLandmark to the destination; e.g. a
            // 120-mile leg gives 90, leaving the run just before arrival.
            Stats.CurrentStretchDistanceTraveled = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID) - 30;
            Debug.Log("Setting location just outside of " + Stats.CurrentDestination.Name);
        }
        if (pos == 1)
        {
            // Example: with an estimated final distance of 5000, pos 1 gives 500 and pos 4 gives
            // 2000; the int cast drops any fraction.
            Stats.TotalDistance = (int)((GPS.Instance.EstimatedFinalDistance / 10) * 1);
            List<int> list = new List<int>();
            list.Add(2);
            Stats.VisitedLandmarks = list;
            Stats.CurrentDestination = Stats.GetLandmark(3);
            Stats.CurrentStretchDistanceTraveled = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID) - 30;
            Debug.Log("Setting location just outside of " + Stats.CurrentDestination.Name);
        }
        if (pos == 2)
        {
            Stats.TotalDistance = (int)((GPS.Instance.EstimatedFinalDistance / 10) * 2);
            List<int> list = new List<int>();
            list.Add(4);
            Stats.VisitedLandmarks = list;
            Stats.CurrentDestination = Stats.GetLandmark(5);
            Stats.CurrentStretchDistanceTraveled = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID) - 30;
            Debug.Log("Setting location just outside of " + Stats.CurrentDestination.Name);
        }
        if (pos == 3)
        {
            Stats.TotalDistance = (int)((GPS.Instance.EstimatedFinalDistance / 10) * 3);
            List<int> list = new List<int>();
            list.Add(6);
            Stats.VisitedLandmarks = list;
            Stats.CurrentDestination = Stats.GetLandmark(7);
            Stats.CurrentStretchDistanceTraveled = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID) - 30;
            Debug.Log("Setting location just outside of " + Stats.CurrentDestination.Name);
        }
        if (pos == 4)
        {
            Stats.TotalDistance = (int)((GPS.Instance.EstimatedFinalDistance / 10) * 4);
            List<int> list = new List<int>();
            list.Add(8);
            Stats.VisitedLandmarks = list;
            Stats.CurrentDestination = Stats.GetLandmark(9);
            Stats.CurrentStretchDistanceTraveled = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID) - 30;
            Debug.Log("Setting location just outside of " + Stats.CurrentDestination.Name);
        }
        if (pos == 5)
        {
            Stats.TotalDistance = (int)((GPS.Instance.EstimatedFinalDistance / 10) * 5);
            List<int> list = new List<int>();
            list.Add(11);
            Stats.VisitedLandmarks = list;
            Stats.CurrentDestination = Stats.GetLandmark(12);
            Stats.CurrentStretchDistanceTraveled = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID) - 30;
            Debug.Log("Setting location just outside of " + Stats.CurrentDestination.Name);
        }
        if (pos == 6)
        {
            Stats.TotalDistance = (int)((GPS.Instance.EstimatedFinalDistance / 10) * 6);
            List<int> list = new List<int>();
            list.Add(13);
            Stats.VisitedLandmarks = list;
            Stats.CurrentDestination = Stats.GetLandmark(14);
            Stats.CurrentStretchDistanceTraveled = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID) - 30;
            Debug.Log("Setting location just outside of " + Stats.CurrentDestination.Name);
        }
        if (pos == 7)
        {
            Stats.TotalDistance = (int)((GPS.Instance.EstimatedFinalDistance / 10) * 7);
            List<int> list = new List<int>();
            list.Add(15);
            Stats.VisitedLandmarks = list;
            Stats.CurrentDestination = Stats.GetLandmark(16);
            Stats.CurrentStretchDistanceTraveled = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID) - 30;
            Debug.Log("Setting location just outside of " + Stats.CurrentDestination.Name);
        }
        if (pos == 8)
        {
            Stats.TotalDistance = (int)((GPS.Instance.EstimatedFinalDistance / 10) * 8);
            List<int> list = new List<int>();
            list.Add(17);
            Stats.VisitedLandmarks = list;
            Stats.CurrentDestination = Stats.GetLandmark(18);
            Stats.CurrentStretchDistanceTraveled = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID) - 30;
            Debug.Log("Setting location just outside of " + Stats.CurrentDestination.Name);
        }
        if (pos == 9)
        {
            // The last point uses a fixed total of 5660 rather than nine tenths of the estimate.
            Stats.TotalDistance = 5660;
            List<int> list = new List<int>();
            list.Add(19);
            Stats.VisitedLandmarks = list;
            Stats.CurrentDestination = Stats.GetLandmark(20);
            Stats.CurrentStretchDistanceTraveled = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID) - 30;
            Debug.Log("Setting location just outside of " + Stats.CurrentDestination.Name);
        }
    }

    /// <summary>
    /// Ends the current level as a win, and does nothing when getInstance returns no LevelManager.
    /// </summary>
    public void WinCombat()
    {
        if (LevelManager.getInstance())
        {
            LevelManager.GameOver(true);
        }
    }
}
