/*
 * Runs the screen where the party picks its next stop: a campaign map of routes, or two generated
 * towns in endless mode. OnEnable picks the path. Without Stats.bOwnsFinalCut a route is taken at
 * once; otherwise CenterView draws the map and SetScreen shows the default choice, or
 * GenerateEndlessCities builds two options. carUpgrade and combatTech run parallel to the choices
 * and are indexed by destIndex or the endless slot. They are saved per slot with the endless
 * destinations, so reopening shows the same offers. Embark and EmbarkEndless use the choice, build
 * the market and clear those saved offers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PreviewLabs;

public class TravelChoicePanel : MonoBehaviour
{
	public BetterPanelManager _mainPanelManager;
	public GameObject _roadPanel;
	public BetterPanelManager _menuPanelManager;
	public GameObject _partyPanel;
	public GameObject _mapPanel;
	
	public ApocoBackground backdrop;
	public ApocoBackground road;

	public GameObject Campaign;
	public GameObject Endless;

	public GameObject mapSprite;

	public SpriteText nameTxt;
	public SpriteText infoTxt;

	public SpriteText endlessNameTxt1;
	public SpriteText endlessNameTxt2;
	public SpriteText endlessInfoTxt1;
	public SpriteText endlessInfoTxt2;

	/// <summary>
	/// Two-slot arrays for the endless choices: slot 0 feeds endlessNameTxt1, endlessInfoTxt1 and
	/// EndlessRoute1, and slot 1 feeds the second set.
	/// </summary>
	bool[] bEndCity;
	int[] endDistance;
	bool[] bEndRadiated;
	string[] endlessNames;

	/// <summary>
	/// A position within Stats.CurrentDestination.destinations, not a landmark ID; it also indexes
	/// carUpgrade and combatTech.
	/// </summary>
	public int destIndex = 0;
	public Landmark destination;

	public GameObject PixelLinePrefab;
	/// <summary>
	/// The first entries are the lines from the current stop, in the same order as its
	/// destinations, which UpdateScreen relies on when it indexes lines[i]; grey onward lines are
	/// appended after them.
	/// </summary>
	public List<PixelLine> lines;
	/// <summary>
	/// Set once every tracked line has stopped drawing, which lets FixedUpdate draw the onward
	/// routes a single time.
	/// </summary>
	public bool bFinishedLines = false;

	/// <summary>
	/// Marks the first destination line so it is drawn full and orange as the default choice.
	/// </summary>
	public bool bFirstLine = true;

	public List<CarUp> carUpgrade;
	public List<CombatTech> combatTech;

	public GameObject twitterButton;

	public void OnEnable()
	{
		// Without this ownership flag there is no choice screen; a route is picked and embarked at
		// once.
		if (!Stats.bOwnsFinalCut)
		{
			Debug.Log("Picking Default Route");
			PickBasicRoute ();
		}
		else
		{
			Campaign.SetActive (!Stats.Endless);
			Endless.SetActive (Stats.Endless);

			if (!Stats.Endless)
			{
				// Reset before CenterView so the indexes of lines match the destination indexes
				// again.
				lines = new List<PixelLine>();
				bFirstLine = true;
				bFinishedLines = false;

				// Hides every grandchild of the map sprite; CenterView then reactivates only the
				// icons for the current, next and visited landmarks.
				foreach(Transform child in mapSprite.transform)
				{
					foreach(Transform grandChild in child)
					{
						grandChild.gameObject.SetActive(false);
					}
				}

				CenterView();
				
				// Embark resets destIndex to 0, so this normally shows the first destination.
				SetScreen(destIndex);
			}
			else
			{
				GenerateEndlessCities();
				
				twitterButton.SetActive(Platform.HasTwitter() && Stats.Twitter);
			}
		}
	}

	/// <summary>
	/// Draws the map for the current stop: a line to each next destination and lines along the
	/// visited path, then centers mapSprite on the average of the shown icons. It also fills
	/// carUpgrade and combatTech with one pair per destination, read from the save or rolled new.
	/// </summary>
	public void CenterView()
	{
		combatTech = new List<CombatTech>();
		carUpgrade = new List<CarUp>();
		List<Vector3> shownPositions = new List<Vector3>();
		Vector3 average = Vector3.zero;

		//Draw lines for current location.
		Stats.CurrentDestination.bigMapIcon.SetActive(true);
		Stats.CurrentDestination.bigMapIcon.GetComponent<UIButton>().controlIsEnabled = false;
		shownPositions.Add(Stats.CurrentDestination.bigMapIcon.transform.localPosition);
		average += shownPositions[0];
		bool newUpgrades = true;
		
		string TravelUpgrades = string.Empty;
		string key = "TravelUpgrades" + Stats.CurrentSaveSlot;
		
		Stats.SerializeString(key, ref TravelUpgrades, false);
		
		// Saved offers are reused only when the key exists and holds text; Embark empties it, so
		// the first visit after embarking rolls new offers.
		if (SaveSystem.HasKey(key) && !string.IsNullOrEmpty(TravelUpgrades))
		{
			ParseTravelUpgrades(TravelUpgrades, out carUpgrade, out combatTech);
			
			newUpgrades = false;
		}

		foreach (LandmarkDestination next in Stats.CurrentDestination.destinations)
		{
			GameObject lineGO = GameObject.Instantiate(PixelLinePrefab) as GameObject;
			lines.Add(lineGO.GetComponent<PixelLine>());
			lineGO.transform.parent = mapSprite.transform;
			lineGO.transform.localPosition = Vector3.zero;

			// Only the first destination line starts full and orange; the rest start with bFull
			// off until UpdateScreen selects one.
			if (!bFirstLine)
			{
				lineGO.GetComponent<PixelLine>().bFull = false;
			}
			else
			{
				lineGO.GetComponent<PixelLine>().pixelColor = PixelLine.ePixelColor.Orange;
				bFirstLine = false;
			}
			// Init runs as a coroutine, so the line draws over time; FixedUpdate waits on bDrawing
			// for these lines.
			StartCoroutine(lineGO.GetComponent<PixelLine>().Init(Stats.CurrentDestination.bigMapIcon, GPS.Instance.GetLandmark(next.landmarkID).bigMapIcon));
			shownPositions.Add(GPS.Instance.GetLandmark(next.landmarkID).bigMapIcon.transform.localPosition);
			average += GPS.Instance.GetLandmark(next.landmarkID).bigMapIcon.transform.localPosition;

			GPS.Instance.GetLandmark(next.landmarkID).bigMapIcon.SetActive(true);
			
			// One random pair per destination, so three destinations give three entries in each
			// list, matching destIndex.
			if (newUpgrades)
			{
				Debug.Log("Making new upgrades");

				carUpgrade.Add(Stats.GetRandomCarUpgrade());

				combatTech.Add(CombatTraining.Instance.GetRandom());
			}
		}
		// The average of the current icon and every destination icon; shownPositions always holds
		// at least the current one, so the count is never zero.
		average /= (float)shownPositions.Count;
		// The map moves opposite to that average, scaled by 3 and raised by 80, keeping its z: an
		// average of (10, 20) puts mapSprite at (-30, 20).
		mapSprite.transform.position = Vector3.up * 80f + new Vector3(-average.x * 3f, -average.y * 3f, mapSprite.transform.position.z);

		// Visited icons are shown, disabled and joined in visit order. These lines are not added
		// to lines, so FixedUpdate does not wait on them and UpdateScreen indexes stay aligned.
		for(int i = 0; i < Stats.VisitedLandmarks.Count; i ++)
		{
			GameObject visitedLandmark = GPS.Instance.GetLandmark(Stats.VisitedLandmarks[i]).bigMapIcon;
			visitedLandmark.SetActive(true);
			visitedLandmark.GetComponent<UIButton>().controlIsEnabled = false;
			if (i != 0)
			{
				//Draw line from previous i to i;
				GameObject lineGO = GameObject.Instantiate(PixelLinePrefab) as GameObject;
				lineGO.transform.parent = mapSprite.transform;
				lineGO.transform.localPosition = Vector3.zero;
				StartCoroutine(lineGO.GetComponent<PixelLine>().Init(GPS.Instance.GetLandmark(Stats.VisitedLandmarks[i - 1]).bigMapIcon, visitedLandmark));
				lineGO.GetComponent<PixelLine>().bImmediate = true;
			}
		}
		
		// Closes the path from the last visited landmark to the stop the party is at now.
		if (Stats.VisitedLandmarks.Count > 0)
		{
			//Draw Line From Last Visited to Current Destination
			GameObject lineGO = GameObject.Instantiate(PixelLinePrefab) as GameObject;
			lineGO.transform.parent = mapSprite.transform;
			lineGO.transform.localPosition = Vector3.zero;
			
			StartCoroutine(lineGO.GetComponent<PixelLine>().Init(GPS.Instance.GetLandmark(Stats.VisitedLandmarks[Stats.VisitedLandmarks.Count - 1]).bigMapIcon, Stats.CurrentDestination.bigMapIcon));

			lineGO.GetComponent<PixelLine>().bImmediate = true;
		}
		
		Debug.Log(SaveSystem.GetString("TravelUpgrades" + Stats.CurrentSaveSlot) + " " + string.IsNullOrEmpty(SaveSystem.GetString("TravelUpgrades" + Stats.CurrentSaveSlot)));
		
		// Only freshly rolled offers are written, so a reopened panel reads back the same ones.
		if (newUpgrades)
		{
			Save();
		}
	}

	/// <summary>
	/// Polls until no line in lines is still drawing, then draws the onward routes. bFinishedLines
	/// stays true until OnEnable's campaign branch clears it, so the onward lines are added only
	/// once per visit.
	/// </summary>
	public void FixedUpdate()
	{
		if (!bFinishedLines)
		{
			bFinishedLines = true;
			foreach(PixelLine line in lines)
			{
				if (line.bDrawing)
				{
					bFinishedLines = false;
				}
			}

			if (bFinishedLines)
			{
				DrawNextRoute();
			}
		}
	}

	/// <summary>
	/// Adds a grey line with bFull off from each next destination to every landmark it leads to.
	/// These lines are appended to lines after the destination lines.
	/// </summary>
	public void DrawNextRoute()
	{
		foreach (LandmarkDestination next in Stats.CurrentDestination.destinations)
		{
			foreach(LandmarkDestination further in GPS.Instance.GetLandmark(next.landmarkID).destinations)
			{
				GameObject lineGO = GameObject.Instantiate(PixelLinePrefab) as GameObject;
				lines.Add(lineGO.GetComponent<PixelLine>());
				lineGO.transform.parent = mapSprite.transform;
				lineGO.transform.localPosition = Vector3.zero;
				StartCoroutine(lineGO.GetComponent<PixelLine>().Init(GPS.Instance.GetLandmark(next.landmarkID).bigMapIcon, GPS.Instance.GetLandmark(further.landmarkID).bigMapIcon));
				lineGO.GetComponent<PixelLine>().bFull = false;
				lineGO.GetComponent<PixelLine>().pixelColor = PixelLine.ePixelColor.Grey;
			}
		}
	}

	/// <summary>
	/// Selects by position in the destinations array and refreshes the text; it leaves the line
	/// styles as they are.
	/// </summary>
	public void SetScreen(int index)
	{
		destIndex = index;
		destination = GPS.Instance.GetLandmark(Stats.CurrentDestination.destinations[destIndex].landmarkID);
		
		UpdateText();
	}


	/// <summary>
	/// index is a landmark ID, matched against the IDs of the current destinations. With
	/// destination IDs 7 and 12, index 12 gives destIndex 1, lines[1] full and lines[0] dotted. If
	/// no ID matches, every line turns dotted and destIndex keeps its previous value.
	/// </summary>
	public void UpdateScreen(int index)
	{
		for(int i = 0; i < Stats.CurrentDestination.destinations.Length; i ++)
		{
			if (index == (int)Stats.CurrentDestination.destinations[i].landmarkID)
			{
				destIndex = i;
				lines[i].Full();
			}
			else
			{
				lines[i].Dotted();
			}
		}
		destination = GPS.Instance.GetLandmark(Stats.CurrentDestination.destinations[destIndex].landmarkID);

		UpdateText();
	}

	/// <summary>
	/// Builds the info text from destination and destIndex, so SetScreen or UpdateScreen must have
	/// set both first.
	/// </summary>
	public void UpdateText()
	{
		nameTxt.Text = destination.Name;
		if (destination.Name == "Safe Haven")
		{
			infoTxt.Text = Stats.CurrentDestination.DestinationMiles(destination.landmarkID).ToString() + " miles\n";
		}
		else
		{
			infoTxt.Text = Stats.CurrentDestination.DestinationMiles(destination.landmarkID).ToString() + " miles\n";

			// With the expansion, the offer matches the stop type: a city lists its car upgrade
			// and any other stop its combat tech, both taken at destIndex.
			if (Stats.bOwnsEndlessExpansion)
			{
				infoTxt.Text += GPS.Instance.GetLandmark(Stats.CurrentDestination.destinations[destIndex].landmarkID).bCity ? "Decent supplies and\n" + carUpgrade[destIndex].name : "Light supplies and\n" + combatTech[destIndex].name;
			}
			else
			{
				infoTxt.Text += GPS.Instance.GetLandmark(Stats.CurrentDestination.destinations[destIndex].landmarkID).bCity ? "Decent supplies" : "Light supplies";
			}
			
			// A warning for a radiated destination comes first; otherwise leaving a radiated
			// current stop is noted.
			if (GPS.Instance.GetLandmark(Stats.CurrentDestination.destinations[destIndex].landmarkID).bRadiated)
			{
				infoTxt.Text += new Color(54/255f, 205/255f, 25/255f)+ "\nRadiation Warning";
			}
			else if (Stats.CurrentDestination.bRadiated)
			{
				infoTxt.Text += new Color(54/255f, 205/255f, 25/255f)+ "\nExiting Radiated Area";
			}
		}
	}

	/// <summary>
	/// Fills the two endless choices. Offers and destination data are read from the save slot when
	/// present or rolled fresh, then shown in the two text pairs and saved if anything was new.
	/// </summary>
	public void GenerateEndlessCities()
	{
		combatTech = new List<CombatTech>();
		carUpgrade = new List<CarUp>();
		bEndCity = new bool[2];
		endDistance = new int[2];
		bEndRadiated = new bool[2];
		endlessNames = new string[2];
		
		bool newUpgrades = true;
		string TravelUpgrades = string.Empty;
		string key = "TravelUpgrades" + Stats.CurrentSaveSlot;
		
		Stats.SerializeString(key, ref TravelUpgrades, false);
		
		if (SaveSystem.HasKey(key) && !string.IsNullOrEmpty(TravelUpgrades))
		{
			ParseTravelUpgrades(TravelUpgrades, out carUpgrade, out combatTech);
			
			newUpgrades = false;
		}

		// Two pairs, one per choice, so carUpgrade[0] and combatTech[0] belong to the first town.
		if (newUpgrades)
		{
			//1st City
			carUpgrade.Add(Stats.GetRandomCarUpgrade());
			
			combatTech.Add(CombatTraining.Instance.GetRandom());
			
			//2nd City
			carUpgrade.Add(Stats.GetRandomCarUpgrade());
			
			combatTech.Add(CombatTraining.Instance.GetRandom());
		}

		bool newDest = true;
		string TravelEndless = string.Empty;
		string keyette = "TravelEndless" + Stats.CurrentSaveSlot;
		
		Stats.SerializeString(keyette, ref TravelEndless, false);
		
		if (SaveSystem.HasKey(keyette) && !string.IsNullOrEmpty(TravelEndless))
		{
			ParseEndlessTravelDestinations(TravelEndless, out bEndCity, out endDistance, out bEndRadiated, out endlessNames);
			
			newDest = false;
		}
		
		
		if (newDest)
		{
			//1st City
			if (Stats.EndlessCity)
			{
				// When Stats.EndlessCity is set, a city comes up only about 20% of the time (value
				// above 0.8); otherwise about 80%.
				bEndCity[0] = UnityEngine.Random.value > .8f;
				
				//2nd City
				bEndCity[1] = UnityEngine.Random.value > .8f;
			}
			else
			{
				bEndCity[0] = UnityEngine.Random.value > .2f;
				
				//2nd City
				bEndCity[1] = UnityEngine.Random.value > .2f;
			}
			
			//Radiation
			bEndRadiated[0] = UnityEngine.Random.value > .75f;
			// Each choice is radiated with about a 25% chance.
			bEndRadiated[1] = UnityEngine.Random.value > .75f;
			
			//Distances
			int max = 400+Stats.Difficulty*100;
			// Distances scale with Difficulty. At Difficulty 2 max is 600 and min 200, or 500 and
			// 150 with Closer Landmarks. Integer Random.Range excludes max, giving 150 to 499, and
			// a radiated choice is 50 shorter, giving 100 to 449.
			int min = 100+Stats.Difficulty*50;
			if (EndlessModifiers.Instance.CheckModifierOn("Closer Landmarks"))
			{
				max = max - 100;
				min = min - 50;
			}
			endDistance[0] = UnityEngine.Random.Range(min, max) - (bEndRadiated[0] ? 50 : 0);
			endDistance[1] = UnityEngine.Random.Range(min, max) - (bEndRadiated[1] ? 50 : 0);
		}

		// Logged before names are generated, so new destinations log empty names here.
		Debug.Log("distance: " + endDistance[0]);
		Debug.Log("bEndCity: " + bEndCity[0]);
		Debug.Log("carUpgrade: " + carUpgrade[0]);
		Debug.Log("combatTech: " + combatTech[0]);
		Debug.Log("bEndRadiated: " + bEndRadiated[0]);
		Debug.Log("name: " + endlessNames[0]);

		Debug.Log("distance: " + endDistance[1]);
		Debug.Log("bEndCity: " + bEndCity[1]);
		Debug.Log("carUpgrade: " + carUpgrade[1]);
		Debug.Log("combatTech: " + combatTech[1]);
		Debug.Log("bEndRadiated: " + bEndRadiated[1]);
		Debug.Log("name: " + endlessNames[1]);
		
		// Names are generated only for new destinations; a restored name is kept so the choice
		// reads the same after reopening.
		if (newDest)
		{
			endlessNames[0] = NameGenerator.GenerateNewName(bEndCity[0]);
		}
		endlessNameTxt1.Text = endlessNames[0];
		// A city offers its car upgrade and a small town its combat tech, each from the matching
		// slot.
		endlessInfoTxt1.Text = endDistance[0] + " miles\n" + (bEndCity[0] ? "City\nDecent supplies and\n" + carUpgrade[0].name : "Small Town\nLight supplies and\n" + combatTech[0].name);
		if (bEndRadiated[0])
		{
			endlessInfoTxt1.Text += new Color(54/255f, 205/255f, 25/255f)+ "\nRadiation Warning";
		}

		if (newDest)
		{
			endlessNames[1] = NameGenerator.GenerateNewName(bEndCity[1]);
		}
		endlessNameTxt2.Text = endlessNames[1];
		endlessInfoTxt2.Text = endDistance[1] + " miles\n" + (bEndCity[1] ? "City\nDecent supplies and\n" + carUpgrade[1].name : "Small Town\nLight supplies and\n" + combatTech[1].name);
		if (bEndRadiated[1])
		{
			endlessInfoTxt2.Text += new Color(54/255f, 205/255f, 25/255f)+ "\nRadiation Warning";
		}
		
		if (newUpgrades || newDest)
		{
			Save();
		}
	}


	/// <summary>
	/// Commits the campaign choice. The current landmark's ID is added to VisitedLandmarks before
	/// CurrentDestination is replaced, so the stop being left becomes the last visited entry that
	/// CenterView later draws from.
	/// </summary>
	public void Embark()
	{
		Stats.CurrentStretchDistanceTraveled = 0;
		Stats.VisitedLandmarks.Add((int)Stats.CurrentDestination.landmarkID);
		Stats.CurrentDestination = destination;
		Debug.Log("Destination" + destination);
		
		// The market is built from the offer pair shown for the chosen destination; destIndex is
		// then reset so the next visit starts on the first route.
		Market.GenerateMarket(carUpgrade[destIndex], combatTech[destIndex]);
		Market.GenerateJobs();
		Market.Save(false);
		destIndex = 0;
		
		_menuPanelManager.BringIn(_partyPanel);
		_mainPanelManager.BringIn(_roadPanel);
		
		// Leaving event: Safe Haven with a lost party member starts the bandit fight. Otherwise
		// the fording or chase flag of Stats.LastLandmark decides, and with neither the stop is
		// simply left.
		if (Stats.CurrentDestination.Name == "Safe Haven" && !string.IsNullOrEmpty(Stats.LostPartyMember) && Stats.bOwnsFinalCut)
		{
			Stats.LaunchCombat(Stats.CombatTemplate.BanditKingTemplate(60f, 0, 6, 12, 0f, 1f, 0f, 60f, 1f, Stats.LocationType.LOC_NoOverride, "BanditKingTemplate"));
			Stats.LocationState = eLocationState.Left;
		}
		else if (GPS.Instance.GetLandmark(Stats.LastLandmark).bFording)
		{
			GameManager.Transition("Fording");
			Stats.LocationState = eLocationState.Leaving;
		}
		else if (GPS.Instance.GetLandmark(Stats.LastLandmark).bChased)
		{
			Stats.LaunchCombat(Stats.CombatTemplate.ChaseTemplate(0f, 0, 0, 20, 0f, 0f, 5f, 25f, 1f, Stats.LocationType.LOC_NoOverride, "ChaseTemplate"));
			Stats.LocationState = eLocationState.Left;
		}else{
			Stats.LocationState = eLocationState.Left;
		}
		
		string dud = String.Empty;
		// Stores an empty upgrade string, so the next panel visit fails the non-empty check and
		// rolls offers for the new stop.
		Stats.SerializeString("TravelUpgrades" + Stats.CurrentSaveSlot, ref dud, true);
		
		Stats.Save(true, true);
		
		GPS.Instance.CheckMusicToPlay();
		backdrop.CheckSetting();
		road.CheckSetting();
	}
	
	public void EndlessRoute1()
	{
		EmbarkEndless(0);
	}
	public void EndlessRoute2()
	{
		EmbarkEndless(1);
	}

	/// <summary>
	/// Commits endless choice 0 or 1: the slot's name (from its text field), city flag, distance
	/// and radiation become a newly generated landmark.
	/// </summary>
	public void EmbarkEndless(int index)
	{
		GPS.Instance.GenerateEndlessLandmark(index == 0 ? endlessNameTxt1.Text : endlessNameTxt2.Text, bEndCity[index], index == 0 ? endDistance[0] : endDistance[1], bEndRadiated[index], false);
		
		// Appends the running count as the new entry, so with three visited entries the value 3 is
		// added.
		Stats.VisitedLandmarks.Add(Stats.VisitedLandmarks.Count);
		
		Stats.CurrentStretchDistanceTraveled = 0;
		
		Market.GenerateMarket(carUpgrade[index], combatTech[index]);
		Market.GenerateJobs();
		Market.Save(false);
		
		_menuPanelManager.BringIn(_partyPanel);
		_mainPanelManager.BringIn(_roadPanel);

		// Skipped on the first leg. Range(0, 6) yields 0 to 5. 0 fords unless No Fording is on,
		// and 1 starts a chase. The other four values, about two chances in three, leave normally.
		if (Stats.VisitedLandmarks.Count > 1)
		{
			int which = UnityEngine.Random.Range(0, 6);
			
			switch(which)
			{
			case 0 :
				if (EndlessModifiers.Instance.FindModifier("No Fording").bOn)
				{
					Stats.LocationState = eLocationState.Left;
				}
				else
				{
					GameManager.Transition("Fording");
					Stats.LocationState = eLocationState.Leaving;
				}
				break;
			case 1 :
				Stats.LaunchCombat(Stats.CombatTemplate.ChaseTemplate(0f, 0, 0, 20, 0f, 0f, 5f, 25f, 1f, Stats.LocationType.LOC_NoOverride,"ChaseTemplate"));
				Stats.LocationState = eLocationState.Left;
				break;
			default :
				Stats.LocationState = eLocationState.Left;
				break;
			}
		}else{
			Stats.LocationState = eLocationState.Left;
		}
		
		string dud = String.Empty;
		
		// Both saved offers are emptied, so the next endless visit rolls two new choices.
		Stats.SerializeString("TravelUpgrades" + Stats.CurrentSaveSlot, ref dud, true);
		
		Stats.SerializeString("TravelEndless" + Stats.CurrentSaveSlot, ref dud, true);
		
		Stats.Save(true, true);
		
		backdrop.CheckSetting();
		road.CheckSetting();
	}

	/// <summary>
	/// Used when the choice screen is not offered. Endless takes the first generated town. Campaign
	/// rolls one offer pair per destination and picks the last destination whose landmark ID is 20
	/// or less: for IDs 5, 18 and 25 that is index 1. If none qualifies, destIndex and destination
	/// keep their earlier values.
	/// </summary>
	public void PickBasicRoute()
	{
		if (Stats.Endless)
		{
			GenerateEndlessCities();
			
			EmbarkEndless(0);
		}
		else
		{	
			combatTech = new List<CombatTech>();
			carUpgrade = new List<CarUp>();
			for (int i = 0; i < Stats.CurrentDestination.destinations.Length; i ++)
			{
				//1st
				carUpgrade.Add(Stats.GetRandomCarUpgrade());
				combatTech.Add(CombatTraining.Instance.GetRandom());
				if ((int)Stats.CurrentDestination.destinations[i].landmarkID <= 20)
				{
					destIndex = i;
					destination = GPS.Instance.GetLandmark(Stats.CurrentDestination.destinations[i].landmarkID);
				}
			}
			Embark();
		}
	}
	
	/// <summary>
	/// Writes the offers as name pairs, each name followed by a comma: two destinations give
	/// "carA,techA,carB,techB,". In endless mode the two choices follow as eight '~'-terminated
	/// fields: city, distance and radiation for each, then both names. The parse methods depend on
	/// this trailing separator and field order.
	/// </summary>
	public void Save()
	{
		bool bPublic = true;
		string TravelUpgrades = string.Empty;
		
		// Reads combatTech at the same index, relying on both lists being filled in pairs.
		for(int i = 0; i < carUpgrade.Count; i ++)
		{
			TravelUpgrades += carUpgrade[i].name + "," + combatTech[i].name + ",";
		}
		Stats.SerializeString("TravelUpgrades" + Stats.CurrentSaveSlot, ref TravelUpgrades, bPublic);
		Debug.Log("Saving Upgrades: " + TravelUpgrades);
		
		if (Stats.Endless)
		{
			string TravelEndless = bEndCity[0] + "~" + endDistance[0] + "~" + bEndRadiated[0] + "~" + bEndCity[1] + "~" + endDistance[1] + "~" + bEndRadiated[1];
			
			TravelEndless += "~" + endlessNames[0] + "~" + endlessNames[1] + "~";
			Stats.SerializeString("TravelEndless" + Stats.CurrentSaveSlot, ref TravelEndless, bPublic);
			Debug.Log("Saving Endless: " + TravelEndless);
		}
		
		SaveSystem.Flush(true);
	}
	
	/// <summary>
	/// Splits at each comma and takes the text before it. Even fields are car upgrades and odd
	/// fields combat techs, so "A,B,C,D," gives cars A and C and techs B and D. Only six fields, or
	/// three pairs, are read; any more are logged as errors and skipped. Text after the last comma
	/// is ignored.
	/// </summary>
	void ParseTravelUpgrades(string TravelUpgrades, out List<CarUp> car, out List<CombatTech> combat)
	{
		car = new List<CarUp>();
		combat = new List<CombatTech>();
		
		int index = 0;
		
		Debug.Log("Parse Travel Upgrades: " + TravelUpgrades);
		
		while(TravelUpgrades.Contains(","))
		{
			int nextComma = TravelUpgrades.IndexOf(",");
			switch(index)
			{
			case 0 :
				car.Add(Stats.GetCarUpgrade(TravelUpgrades.Substring(0, nextComma)));
				break;
				
			case 1 :
				combat.Add(CombatTraining.Instance.FindCombatTech(TravelUpgrades.Substring(0, nextComma)));
				break;

			case 2 :
				car.Add(Stats.GetCarUpgrade(TravelUpgrades.Substring(0, nextComma)));
				break;
				
			case 3 :
				combat.Add(CombatTraining.Instance.FindCombatTech(TravelUpgrades.Substring(0, nextComma)));
				break;

			case 4 :
				car.Add(Stats.GetCarUpgrade(TravelUpgrades.Substring(0, nextComma)));
				break;
				
			case 5 :
				combat.Add(CombatTraining.Instance.FindCombatTech(TravelUpgrades.Substring(0, nextComma)));
				break;
				
			default :
				Debug.LogError ("I never expected more than 3 destinations! FIX ME!");
				break;
			}

			// Drops the field and its comma; the loop ends once no comma remains.
			TravelUpgrades = TravelUpgrades.Substring(nextComma + 1, TravelUpgrades.Length - nextComma - 1);
			index += 1;
		}
	}
	
	/// <summary>
	/// Reads, in fixed order, the eight '~'-terminated fields that Save writes. bool.Parse accepts
	/// the "True"/"False" text that concatenating a bool produces, and int.Parse reads the
	/// distances. Missing fields keep their defaults: false, 0 and null names.
	/// </summary>
	void ParseEndlessTravelDestinations(string TravelEndless, out bool[] cities, out int[] distances, out bool[] radiation, out string[] names)
	{
		cities = new bool[2];
		distances = new int[2];
		radiation = new bool[2];
		names = new string[2];
		
		int index = 0;
		int nextComma = 0;
		
		Debug.Log("Parse Endless Travel Destinations: " + TravelEndless);
		
		while(TravelEndless.Contains("~"))
		{
			nextComma = TravelEndless.IndexOf("~");
			switch(index)
			{
			case 0 :
				cities[0] = bool.Parse(TravelEndless.Substring(0, nextComma));
				break;
			case 1 :
				distances[0] = int.Parse(TravelEndless.Substring(0, nextComma));
				break;

			case 2 :
				radiation[0] = bool.Parse(TravelEndless.Substring(0, nextComma));
				break;
			case 3 :
				cities[1] = bool.Parse(TravelEndless.Substring(0, nextComma));
				break;
				
			case 4 :
				distances[1] = int.Parse(TravelEndless.Substring(0, nextComma));
				break;
				
			case 5 :
				radiation[1] = bool.Parse(TravelEndless.Substring(0, nextComma));
				break;

			case 6 :
				names[0] = TravelEndless.Substring(0, nextComma);
				break;
			case 7 :
				names[1] = TravelEndless.Substring(0, nextComma);
				break;
			default :
				Debug.LogError ("Wut");
				break;
			}
			
			TravelEndless = TravelEndless.Substring(nextComma + 1, TravelEndless.Length - nextComma - 1);
			index += 1;
		}
	}

	/// <summary>
	/// Picks one of five lead-ins (Range(0, 5) gives 0 to 4, and each is covered) and names both
	/// endless choices. It then URL-escapes the text and opens it appended to the Twitter base URL.
	/// </summary>
	public void Tweet()
	{
		string LeadIn = string.Empty;
		int newRand = UnityEngine.Random.Range(0, 5);
		switch(newRand)
		{
		case 0 :
			LeadIn = "Decisions, decisions. ";
			break;
		case 1 :
			LeadIn = "Tough call. ";
			break;
		case 2 :
			LeadIn = "Hmmm. ";
			break;
		case 3 :
			LeadIn = "We must choose our fate. ";
			break;
		case 4 :
			LeadIn = "What lies ahead? ";
			break;
		}
		
		string TestString = LeadIn + "Should we go to " + endlessNameTxt1.Text + " or " + endlessNameTxt2.Text + "? #OrganTrail #EndlessMode";
		
		Application.OpenURL(CoreStuff.TwitterBaseURL+Uri.EscapeDataString(TestString));
	}

	/// <summary>
	/// Opens the map panel and stores this panel as its lastPanel.
	/// </summary>
	public void ViewMap()
	{
		_menuPanelManager.BringIn(_mapPanel);
		_menuPanelManager.lastPanel = gameObject;
	}

	/// <summary>
	/// Each LocationN passes landmark ID N, not a list position, to UpdateScreen; IDs 0 to 41 each
	/// have such a wrapper.
	/// </summary>
	public void Location0()
	{
		UpdateScreen (0);
	}
	
	public void Location1()
	{
		UpdateScreen (1);
	}
	
	public void Location2()
	{
		UpdateScreen (2);
	}
	
	public void Location3()
	{
		UpdateScreen (3);
	}
	
	public void Location4()
	{
		UpdateScreen (4);
	}
	
	public void Location5()
	{
		UpdateScreen (5);
	}
	
	public void Location6()
	{
		UpdateScreen (6);
	}
	
	public void Location7()
	{
		UpdateScreen (7);
	}
	
	public void Location8()
	{
		UpdateScreen (8);
	}
	
	public void Location9()
	{
		UpdateScreen (9);
	}
	
	public void Location10()
	{
		UpdateScreen (10);
	}
	
	public void Location11()
	{
		UpdateScreen (11);
	}
	
	public void Location12()
	{
		UpdateScreen (12);
	}
	
	public void Location13()
	{
		UpdateScreen (13);
	}
	
	public void Location14()
	{
		UpdateScreen (14);
	}
	public void Location15()
	{
		UpdateScreen (15);
	}

	public void Location16()
	{
		UpdateScreen (16);
	}

	public void Location17()
	{
		UpdateScreen (17);
	}

	public void Location18()
	{
		UpdateScreen (18);
	}

	public void Location19()
	{
		UpdateScreen (19);
	}

	public void Location20()
	{
		UpdateScreen (20);
	}

	public void Location21()
	{
		UpdateScreen (21);
	}

	public void Location22()
	{
		UpdateScreen (22);
	}

	public void Location23()
	{
		UpdateScreen (23);
	}

	public void Location24()
	{
		UpdateScreen (24);
	}

	public void Location25()
	{
		UpdateScreen (25);
	}

	public void Location26()
	{
		UpdateScreen (26);
	}

	public void Location27()
	{
		UpdateScreen (27);
	}

	public void Location28()
	{
		UpdateScreen (28);
	}

	public void Location29()
	{
		UpdateScreen (29);
	}

	public void Location30()
	{
		UpdateScreen (30);
	}

	public void Location31()
	{
		UpdateScreen (31);
	}

	public void Location32()
	{
		UpdateScreen (32);
	}

	public void Location33()
	{
		UpdateScreen (33);
	}

	public void Location34()
	{
		UpdateScreen (34);
	}

	public void Location35()
	{
		UpdateScreen (35);
	}

	public void Location36()
	{
		UpdateScreen (36);
	}

	public void Location37()
	{
		UpdateScreen (37);
	}

	public void Location38()
	{
		UpdateScreen (38);
	}

	public void Location39()
	{
		UpdateScreen (39);
	}

	public void Location40()
	{
		UpdateScreen (40);
	}
	
	public void Location41()
	{
		UpdateScreen (41);
	}
}
