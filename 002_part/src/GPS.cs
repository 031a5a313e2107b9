/*
 * Runs road travel as a step machine and works out where the car stands relative to landmarks.
 * Each Movement call handles one state. Calculate sets this step's speed from pace, weather, car
 * parts and fuel, and picks a pending event. EarlyMessage shows queued pre-drive popups. Moving
 * waits, then applies the step's stat changes through CalculateChanges. Message shows the
 * resulting texts and event prompts. Delay waits before the next step or hands off to a city visit
 * or the menu. Landmark stores each landmark's outgoing routes, and the position helpers derive
 * location from the distance counters in Stats, with separate branches for endless mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;

/// <summary>
/// Serialized description of one landmark; destinations lists the routes that leave it, each with a
/// base mileage scaled by DestinationMiles.
/// </summary>
[Serializable]
public class Landmark {
    public string Name;
    public eLandmark landmarkID;
    public int Location; 
    public LandmarkDestination[] destinations;
    public AudioClip Music;
    public bool bCity;
    public bool bFording;
    public bool bChased;
    public bool bRadiated;
    public eWeatherSide weatherSide;
    public GameObject lilMapIcon;
    public GameObject bigMapIcon;
    public eBackgroundType background;

    public Landmark() {}

    /// <summary>
    /// Returns the miles from this landmark to l, scaled by difficulty. For example, a 100-mile
    /// route gives 100 at difficulty 1 and 120 at difficulty 2, since (int)(100 * 1.2) = 120 after
    /// truncation. Passing Default returns the negated total distance instead of a route length.
    /// </summary>
    public int DestinationMiles(eLandmark l) {
        if (l == eLandmark.Default) return -Stats.TotalDistance;

        // The first entry with a matching id wins. If no entry matches, an error is logged and 0
        // is returned, so callers then treat the route as zero miles long.
        foreach (LandmarkDestination d in destinations) {
            if (d.landmarkID == l) return (int)((float)d.distance * (1 + (Stats.Difficulty - 1) * .2f));
        }

        Debug.LogError("Could not find: " + l + " destination");
        return 0;
    }
}

/// <summary>
/// One route out of a landmark: the target id, its base mileage before difficulty scaling, and the
/// music CheckMusicToPlay plays while driving it.
/// </summary>
[Serializable]
public class LandmarkDestination {
    public eLandmark landmarkID;
    public int distance;
    public AudioClip music;

    public LandmarkDestination() { }
}

/// <summary>
/// Scene component that owns the travel loop. Movement only acts while GameManager.OnRoad is true.
/// </summary>
[Serializable]
public class GPS : MonoBehaviour {
    public int EstimatedFinalDistance = 5700;

    /// <summary>
    /// Set in Awake, so Instance points to whichever GPS woke most recently.
    /// </summary>
    private static GPS instance;
    public List<Landmark> Landmarks;
    public List<AudioClip> roadTracks;
    public GameObject popUpPrefab, popUpPromptPrefab;
    public RoadPanel roadPanel;
    public CityPanel cityPanel;
    public BetterPanelManager RoadPanelManager;
    public GameObject menuPanel;
    public BetterPanelManager MenuPanelManager;
    public GameObject travelPanel;
    public ApocoBackground backdrop;
    public ApocoBackground road;
    /// <summary>
    /// Static popup flags. While _popUp is true, the EarlyMessage and Message states wait, so
    /// exactly one popup is handled at a time.
    /// </summary>
    private static bool _popUp, _popUpPrompt;

	//Declaration for the move state variable
	private eMoveState moveState;
    private int _moveSpeed = 0;
    /// <summary>
    /// Idle time, in GameManager.GameTime units, that Delay waits after _lastMove before starting
    /// the next Calculate.
    /// </summary>
    private float _movingDelay = 2;
    /// <summary>
    /// Time that the Moving state lasts before CalculateChanges applies the step.
    /// </summary>
    private float _movingDuration = 3;
    /// <summary>
    /// Time of the last completed step. The value -1 is a sentinel: Delay never starts a new step
    /// while it holds -1, and AskToStop leads to it being set to -1.
    /// </summary>
    private float _lastMove = -1;
    private float _timeGoal;
    private bool _startMove, _stopping;
    /// <summary>
    /// Set when this step's speed is 0. Moving then finishes at once, and CalculateChanges skips
    /// both distance and fuel.
    /// </summary>
    private bool _skipMove;
    private bool _weatherChecked;
    /// <summary>
    /// Event chosen in Calculate. Some kinds are applied in CalculateChanges, and tombstone, POI
    /// and combat events are acted on in Message.
    /// </summary>
    private PendingEvent _pendingEvent;
    /// <summary>
    /// Messages shown before the car moves. Both queues are stacks, so the most recently pushed
    /// text pops first.
    /// </summary>
    private Stack<string> _earlyDisplayText;
    private Stack<string> _displayText;
    private bool _showedDistance;
    /// <summary>
    /// Sample offset saved by StoreRoadMusicPosition. CheckMusicToPlay uses it once to resume road
    /// music and then resets it to 0.
    /// </summary>
    private int musicSamplePosition;

    private static Dictionary<string, int> gw;

    public static GPS Instance {
        get { return instance; }
    }

    public static bool PopUp {
        get { return _popUp; }
        set { _popUp = value; }
    }

    public static bool PopUpPrompt {
        get { return _popUpPrompt; }
        set { _popUpPrompt = value; }
    }

    public int MoveSpeed {
        get { return _moveSpeed; }
        set { _moveSpeed = value; }
    }

    public float MoveDelay {
        get { return _movingDelay; }
    }

    public float MoveDuration {
        get { return _movingDuration; }
    }

    /// <summary>
    /// True only during the Moving state, not during the Calculate, message or Delay states.
    /// </summary>
    public bool Move {
        get { return moveState == eMoveState.Moving; }
    }

    public float TimeGoal {
        get { return _timeGoal; }
        set { _timeGoal = value; }
    }

    public float LastMove {
        get { return _lastMove; }
        set { _lastMove = value; }
    }

    public bool Stopping {
        get { return _stopping; }
        set { _stopping = value; }
    }

    public int DisplayTextCount {
        get { return _displayText.Count; }
    }

    /// <summary>
    /// Chooses the starting state from the saved position. The branches are: a brand-new trip opens
    /// the travel menu; arriving at the first landmark queues a distance message; having arrived at
    /// a city starts the city visit; leaving runs the Fording transition; anything else waits in
    /// Delay.
    /// </summary>
    private void Awake() {
        instance = this;

        // Converts an old save's map data before any of the position checks below read it.
        if (Stats.UpgradeSaveSlot == Stats.CurrentSaveSlot) {
            Stats.ParseOldSaveToNewMapData();
        }

        // Puts _lastMove one delay into the future. Because Delay also adds MoveDelay, the first
        // step starts at least 4 time units after Awake with the default delay of 2.
        _lastMove = GameManager.GameTime + _movingDelay;
        _earlyDisplayText = new Stack<string>();
        _displayText = new Stack<string>();
		Debug.Log("GPS AWAKE: " + Stats.LocationState);
        
		// A new trip is zero total distance with no destination or with the first landmark as
		// destination. The comparison is by reference.
		if (Stats.TotalDistance == 0 && (Stats.CurrentDestination == null || Stats.CurrentDestination == Landmarks[0])) {
            Debug.Log("FIRST");
            Debug.Log("CurrentDesitination: " + Stats.CurrentDestination + " Distance: " + Stats.TotalDistance);

            if (Stats.Endless) SkullInfo.Instance.Increment(eSkull.Start);

            RoadPanelManager.BringIn(menuPanel);
            MenuPanelManager.BringIn(travelPanel);

        } else if (TouchingLandmark() == Landmarks[0] && !Stats.Endless) { //At starting point arriving
			Debug.Log("At DC");
			moveState = eMoveState.Calculate;
            // Queued before the first step, so EarlyMessage shows a text such as "120 miles to
            // ..." before the car moves.
            _earlyDisplayText.Push(DistanceToLandmark() + " miles to " + NextLandmarkName());
            _showedDistance = true;
            Stats.LocationState = eLocationState.NotAtCity;
            Stats.Save();
        } else if (Stats.LocationState == eLocationState.Arrived || Stats.LocationState == eLocationState.ArrivedAndAfterMessages) {
			Debug.Log("At City");
            GameManager.AtCity = true;
            
            if (!Stats.Endless) {
                StartCoroutine(cityPanel.VisitCity(TouchingLandmark().Name, (int)TouchingLandmark().landmarkID));
            } else {
                StartCoroutine(cityPanel.VisitEndlessCity());
            }

        } else if (Stats.LocationState == eLocationState.Leaving) {

			Debug.Log("LEAVING");
			GameManager.Transition("Fording");
			
            // Fording is entered through a scene transition. Delay does nothing while
            // GameManager.Transitioning() is true, so the loop resumes only after it ends.
            moveState = eMoveState.Delay;
        } else{
        	Debug.Log("LAST");
            moveState = eMoveState.Delay;
		}
    }

	private void OnEnable() {
        CheckMusicToPlay();
        // Clears a popup flag that may still be set from before this component was disabled, so
        // the message states do not stall.
        _popUp = false;
    }

    private void Start() {
        CheckMusicToPlay();
    }

    public void StoreRoadMusicPosition() {
        musicSamplePosition = AudioManager.Instance.GetCurrentTimeSamples();
    }

    /// <summary>
    /// Picks the music for the current position. At a landmark while leaving, it plays the route
    /// music toward the current destination; at zero total distance, that route is taken from
    /// Washington DC. At a landmark otherwise, it plays the landmark's own clip. Between landmarks,
    /// it resumes the route music from the saved sample position. In endless mode, it plays a road
    /// track by index instead.
    /// </summary>
    public void CheckMusicToPlay() {
        if (AudioManager.Instance != null) {
            if (!Stats.Endless) {

                if (JustOutsideLandmark()) {
                    if (Stats.LocationState == eLocationState.Leaving || Stats.LocationState == eLocationState.Left) {
                        Landmark l = TouchingLandmark();

                        if (Stats.TotalDistance == 0) {
                            l = GetLandmark(eLandmark.WashingtonDC);
                        }

                        // Plays the clip for each matching route that has music. Routes with a
                        // null clip leave the current music unchanged.
                        foreach (LandmarkDestination ld in l.destinations) {
                            if (ld.landmarkID == Stats.CurrentDestination.landmarkID && ld.music != null) {
                                AudioManager.Instance.PlayMusic(ld.music);
                            }
                        }
                    } else if (TouchingLandmark().Music != null) {
                        AudioManager.Instance.PlayMusic(TouchingLandmark().Music);
                    }
                } else {
                    foreach (LandmarkDestination ld in Stats.GetLandmark(Stats.LastLandmark).destinations) {
                        if (ld.landmarkID == Stats.CurrentDestination.landmarkID) {
                            AudioManager.Instance.PlayMusic(ld.music, musicSamplePosition);
                            musicSamplePosition = 0;
                        }
                    }
                }
            } else {
                // EndlessMusic comes from GenerateEndlessLandmark and is 0 to 7, or 0 to 4 without
                // Final Cut. Any other value plays nothing, and roadTracks must hold at least
                // eight clips for the higher indexes.
                switch (Stats.EndlessMusic) {
                    case 0:
                        AudioManager.Instance.PlayMusic(roadTracks[0]);
                        break;
                    case 1:
                        AudioManager.Instance.PlayMusic(roadTracks[1]);
                        break;
                    case 2:
                        AudioManager.Instance.PlayMusic(roadTracks[2]);
                        break;
                    case 3:
                        AudioManager.Instance.PlayMusic(roadTracks[3]);
                        break;
                    case 4:
                        AudioManager.Instance.PlayMusic(roadTracks[4]);
                        break;
                    case 5:
                        AudioManager.Instance.PlayMusic(roadTracks[5]);
                        break;
                    case 6:
                        AudioManager.Instance.PlayMusic(roadTracks[6]);
                        break;
                    case 7:
                        AudioManager.Instance.PlayMusic(roadTracks[7]);
                        break;
                }
            }
        }
    }

    public void Movement() 
    {
        if (GameManager.OnRoad) 
        {
            switch (moveState) 
            {
				case eMoveState.Calculate:
					
                    // The base speed for this step comes from pace. Every adjustment below starts
                    // from this value, so their order matters.
                    MoveSpeed = Stats.PaceSpeed();

                    // Starts the part-selection transition but keeps calculating. The Delay state
                    // repeats this check if the upgrade is still pending.
                    if (GameManager.tempCarUpgrade != null) 
                    {
                        GameManager.Transition("CarPartSelect");
                    }

                    if (JustOutsideLandmark() && Stats.CurrentDestination.Name == Landmarks[0].Name) 
                    {
                        Debug.Log("Attempting to set destination to default");
                        travelPanel.GetComponent<TravelChoicePanel>().PickBasicRoute();
                    }

                    if (Stats.LocationState == eLocationState.Left) 
                    {
                        _earlyDisplayText.Push(DistanceToLandmark() + " miles to " + NextLandmarkName());
                        Stats.LocationState = eLocationState.NotAtCity;
                    }

                    // Weather counts down one unit per step. For example, WeatherTime 1 becomes 0
                    // here and clears the weather on the same step. The else branch clears any
                    // non-normal weather left with no time remaining.
                    if (Stats.WeatherTime > 0) 
                    {
                        Stats.WeatherTime--;
                        if (Stats.WeatherTime == 0) 
                        {
                            Stats.ChangeWeather(eWeather.Normal);
                            _earlyDisplayText.Push("The sky clears up.");
                        }
                    } 
                    else if (Stats.WeatherTime < 1 && Stats.Weather != eWeather.Normal) 
                    {
                        Stats.ChangeWeather(eWeather.Normal);
                        _earlyDisplayText.Push("The sky clears up.");
                    }

                    // If this step would reach or pass the player's grave (a nonzero distance),
                    // the tombstone replaces the normal random event. For example, total 500,
                    // speed 30 and grave 520 gives 520 <= 530, so the tombstone is chosen.
                    if (!Stats.Endless && Stats.MyGraveDistance <= Stats.TotalDistance + MoveSpeed && Stats.MyGraveDistance != 0 
                        || Stats.Endless && Stats.EndlessGraveDistance <= Stats.TotalDistance + MoveSpeed && Stats.EndlessGraveDistance != 0) 
                    {
                        _pendingEvent = MapEvents.Instance.GetMyTombstone();
                    } 
                    else 
                    {
                        _pendingEvent = MapEvents.Instance.GetPendingEvent();
                    }

                    if (_pendingEvent != null && _pendingEvent.mapEvent != null)
                    {
                        Debug.Log(_pendingEvent.mapEvent.Text);
                    }

                    // Any weather except Normal and Heat halves speed with integer division, so 25
                    // becomes 12. The only exception is when the matching part is fitted: Fog
                    // Lights for fog, and Snow, Rain or Offroad Tires for blizzard, rain or sand.
                    // If that slot is empty, the chain falls through to the final else and still
                    // halves.
                    if (Stats.Weather != eWeather.Normal && Stats.Weather != eWeather.Heat) 
                    {
                        if (Stats.Weather == eWeather.Fog && Stats.FrontCarPart != null) 
                        {
                            if (Stats.FrontCarPart.name == "Fog Lights") 
                            {
                                // fog lights work
                            } 
                            else 
                            {
                                MoveSpeed = MoveSpeed / 2;
                            }
                        }
                        else if (Stats.Weather == eWeather.Blizzard && Stats.BottomCarPart != null) 
                        {
                            if (Stats.BottomCarPart.name == "Snow Tires") 
                            {
                                // snow tires work
                            } 
                            else 
                            {
                                MoveSpeed = MoveSpeed / 2;
                            }
                        }
                        else if (Stats.Weather == eWeather.Rain && Stats.BottomCarPart != null) 
                        {
                            if (Stats.BottomCarPart.name == "Rain Tires") 
                            {
                                // rain tires work
                            } 
                            else 
                            {
                                MoveSpeed = MoveSpeed / 2;
                            }
                        }
                        else if (Stats.Weather == eWeather.Sand && Stats.BottomCarPart != null) 
                        {
                            if (Stats.BottomCarPart.name == "Offroad Tires") 
                            {
                                //offroad tires work
                            } 
                            else 
                            {
                                MoveSpeed = MoveSpeed / 2;
                            }
                        }
                        else
                        {
                            MoveSpeed = MoveSpeed / 2;
                        }
                    }

                    //Car V6 speed boost
                    if (MoveSpeed > 0 && Stats.FrontCarPart != null && Stats.FrontCarPart.name == "V6 Engine") 
                    {
                        // The V6 boost is applied after any weather halving and is truncated. For
                        // example, 30 becomes 34, while 30 halved by fog becomes 15 and then 17.
                        MoveSpeed = (int)(MoveSpeed * 1.15f);
                    }

                    // With no fuel, speed becomes 0, replacing every earlier adjustment. A Solar
                    // Panel instead gives a flat 5.
                    if (Stats.Fuel == 0) 
                    {
                        MoveSpeed = 0;
                        if (Stats.TopCarPart != null && Stats.TopCarPart.name == "Solar Panel") 
                        {
                            MoveSpeed = 5;
                        }
                    }

                    if (MoveSpeed == 0) 
                    {
                        _skipMove = true;
                    }

                    // A wrecked or broken car skips driving entirely. Delay keeps returning early
                    // until the car is repaired.
                    if (Stats.CarHealth == 0 || Stats.BrokenCarParts()) 
                    {
                        moveState = eMoveState.Delay;
                        break;
                    }

                    // check if we're at the end of the current journey
                    if (DistanceToLandmark() <= MoveSpeed && TouchingLandmark().Name != Landmarks[0].Name) 
                    {
                        // Clamps this step to the miles left, so the car stops exactly at the
                        // landmark. For example, 12 miles left at speed 30 becomes 12. A POI event
                        // is dropped because arrival takes its place.
                        MoveSpeed = DistanceToLandmark();
                        if (!Stats.bTutorial) 
                        {
                            GameManager.AtCity = true;
                            Stats.LocationState = eLocationState.Arrived;
                            
                            if (_pendingEvent != null && _pendingEvent.GetEventKind() == eEvent.POI) 
                            {
                                _pendingEvent = null;
                            }
                        }
                    }

                    // rare older saves where tombstone was at 0 and after a few days of texts events never were called
                    if (DistanceToLandmark() < 0 && Stats.VisitedLandmarks.Count > 0) 
                    {
                        // When the remaining distance is already negative, speed is set to that
                        // negative remainder and arrival is marked the same way as above.
                        MoveSpeed = DistanceToLandmark();
                        if (!Stats.bTutorial) 
                        {
                            GameManager.AtCity = true;
                            Stats.LocationState = eLocationState.Arrived;

                            if (_pendingEvent != null && _pendingEvent.GetEventKind() == eEvent.POI) 
                            {
                                _pendingEvent = null;
                            }
                        }
                    }
                    
                    // Queued early messages are shown first, and the Moving timer starts only
                    // after they are all shown. Otherwise the timer starts now.
                    if (_earlyDisplayText.Count > 0) 
                    {
                        moveState = eMoveState.EarlyMessage;
                    }
                    else 
                    {
                        moveState = eMoveState.Moving;
                        TimeGoal = GameManager.GameTime + MoveDuration;
                    }
					break;

                case eMoveState.EarlyMessage:
                    if (!_popUp) 
                    {
                        if (_earlyDisplayText.Count > 0) 
                        {
                            // Pops one message per call. The next one waits until PopUpClosed
                            // clears the flag.
                            CreatePopup(_earlyDisplayText.Pop());
                        } 
                        else 
                        {
                            TimeGoal = GameManager.GameTime + MoveDuration;
                            moveState = eMoveState.Moving;
                        }
                    }
                    break;
            	case eMoveState.Moving:
                    // With zero speed, the step applies at once instead of waiting out
                    // MoveDuration.
                    if (GameManager.GameTime >= TimeGoal || _skipMove) 
                    {
                        // calculate results of driving
                        CalculateChanges();
                        _skipMove = false;

                        // Messages or an event send the loop to Message. Otherwise the idle delay
                        // is counted from now.
                        if (_pendingEvent != null || _displayText.Count > 0) 
                        {
                            moveState = eMoveState.Message;
                        }
                        else 
                        {
                            _lastMove = GameManager.GameTime;
                            moveState = eMoveState.Delay;
                        }

                        // update living/dead display
                        if (roadPanel != null) {
                            roadPanel.UpdateDisplay();
                        }
                    }
                    break;
                case eMoveState.Message:
                    if (!_popUp && !GameManager.Transitioning()) 
                    {
                        // rare bug where we have no displaytext, but left is true when we pass end of Stats.RemainingDistance
                        if (Stats.LocationState == eLocationState.Left && !JustOutsideLandmark()) {
                            // Corrects a Left state when the car is no longer at the landmark
                            // edge. The state is left unchanged, so the next call continues with
                            // the message checks.
                            Stats.LocationState = eLocationState.NotAtCity;
                            Stats.Save();
                        }
                        else if (_displayText.Count > 0) 
                        {
                            CreatePopup(_displayText.Pop());
                        }
                        else if (Stats.TutorialState == 12) 
                        {
                            Stats.TutorialState = 13;
                            Stats.Save();
                            GameManager.Transition("Title");
                        }
                        else if (_pendingEvent != null) 
                        {
                            // Tombstone and POI events open a prompt. The event is cleared but the
                            // state stays Message, so a later call with nothing left moves to
                            // Delay.
                            if (_pendingEvent.GetEventKind() == eEvent.Tombstone) 
                            {
                                CreatePopupPrompt(_pendingEvent.message, eEvent.Tombstone);
                                _pendingEvent = null;
                            } 
                            else if (_pendingEvent.GetEventKind() == eEvent.POI) 
                            {
                                CreatePopupPrompt(_pendingEvent.message, eEvent.POI);
                                _pendingEvent = null;
                            } 
                            else if (_pendingEvent.GetEventKind() == eEvent.Combat)
                            {
                                // Each known combat name launches its template. An unrecognised
                                // name launches nothing, but the event is still cleared.
                                switch (_pendingEvent.mapEvent.Combat) 
                                {
                                    case "Turret":
                                        Stats.LaunchCombat(Stats.CombatTemplate.TurretTemplate(0, 0, 0, 12, .2f, 0, 0, 0, 1f, Stats.LocationType.LOC_NoOverride, "TurretTemplate"));
                                        break;
                                    case "Hostage":
                                        Stats.LaunchCombat(Stats.CombatTemplate.HostageTemplate());
                                        break;
                                    case "Deer":
                                        Stats.LaunchCombat(Stats.CombatTemplate.DeerTemplate(40, 0, 0, 20, 0, 0, 5, 35, 1f, Stats.LocationType.LOC_NoOverride, "DeerTemplate"));
                                        break;
                                    case "BanditBus":
                                        Stats.LaunchCombat(Stats.CombatTemplate.BanditBusTemplate(40, 0, 0, 50, 0, 0, 5, 35, 1f, Stats.LocationType.LOC_NoOverride, "BanditBusTemplate"));
                                        break;
                                }
                                _pendingEvent = null;
                            } 
                            else 
                            {
                                // Other event kinds were already applied in CalculateChanges, so
                                // there is nothing left to show for them.
                                _lastMove = GameManager.GameTime;
                                moveState = eMoveState.Delay;
                            }
                        }
                        else 
                        {
                            _lastMove = GameManager.GameTime;
                            moveState = eMoveState.Delay;
                        }
                    }
                    break;
                case eMoveState.Delay:
                    bool solar = false;
                    bool arrived = (Stats.LocationState == eLocationState.Arrived);
                    // Arrival at the first landmark does not start a city visit, except in endless
                    // mode.
                    bool notAtStart = (TouchingLandmark() != Landmarks[0] || Stats.Endless);

                    if (GameManager.Transitioning()) 
                    {
                        // gets trapped by windows showing and not transitioning. we might not be ready to show messages at this point.
                    }
                    else if (GameManager.tempCarUpgrade != null) 
                    {
                        GameManager.Transition("CarPartSelect");
                    }
                    else if (arrived && notAtStart) 
                    {
                        // Arriving at a city cancels a pending stop request, since the city visit
                        // takes over.
                        _stopping = false;

                        if (!Stats.Endless) 
                        {
                            CheckMusicToPlay();
                            StartCoroutine(cityPanel.VisitCity(TouchingLandmark().Name,(int)TouchingLandmark().landmarkID));
                        } 
                        else 
                        {
                            StartCoroutine(cityPanel.VisitEndlessCity());
                        }
					} 
                    else if (_stopping) 
                    {
                        _stopping = false;
                        // Setting _lastMove to -1 halts stepping after the menu opens, until
                        // _lastMove is set again, for example by PopUpClosed.
                        _lastMove = -1;
                        roadPanel.OpenMenu();
                    }
			        else 
                    {
                        if (Stats.TopCarPart != null && Stats.TopCarPart.name == "Solar Panel") 
                        {
                            solar = true;
                        }

                        if (Stats.Fuel == 0 && !solar) return;

                        if (Stats.CarHealth == 0 || Stats.BrokenCarParts()) return;

                        // Waits for the delay to pass and never starts while _lastMove is the -1
                        // stop sentinel.
                        if (_lastMove + MoveDelay < GameManager.GameTime && _lastMove != -1) 
                        {
                            moveState = eMoveState.Calculate;

                            // do skull counts for moving. this is delayed so multiple parts left to fix don't count more than once until we actually travel.
                            if (MoveSpeed > 0) 
                            {
                                // Travel skull count
                                SkullInfo.Instance.Increment(eSkull.Travel, MoveSpeed);

                                // travel combination counts
                                if (Stats.Pace == ePace.Fast) 
                                {
                                    SkullInfo.Instance.Increment(eSkull.Travel_Fast, MoveSpeed);
                                } else if (Stats.Pace == ePace.Slow) {
                                    SkullInfo.Instance.Increment(eSkull.Travel_Slow, MoveSpeed);
                                }

                                if (Stats.Rations == eRation.Large) {
                                    SkullInfo.Instance.Increment(eSkull.Travel_Max_Rations, MoveSpeed);
                                } else if (Stats.Rations == eRation.Small) {
                                    SkullInfo.Instance.Increment(eSkull.Travel_Min_Rations, MoveSpeed);
                                }

                                // These three counters grow on every counted step, whatever the
                                // rest, scavenge or stop settings.
                                SkullInfo.Instance.Increment(eSkull.Travel_No_Rest, MoveSpeed);
                                SkullInfo.Instance.Increment(eSkull.Travel_No_Scavenge, MoveSpeed);
                                SkullInfo.Instance.Increment(eSkull.Travel_No_Stop, MoveSpeed);

                                // In endless mode, reaching 10000 total miles unlocks the skin.
                                if (Stats.Endless && Stats.TotalDistance >= 10000) {
                                    Stats.UnlockSkin(eSkin.TheSurvivor);
                                }
                            }
                        }
			        }
                    break;
                }
        }
    }

    /// <summary>
    /// Applies one driving step to the stats and queues the resulting messages on _displayText.
    /// Non-null event text comes from Generic, Sickness, Weather and Combat events only. Distance
    /// and fuel are skipped on a zero-speed step. The results are saved at the end.
    /// </summary>
    public void CalculateChanges() 
    {
        Stack<string> newMessages = new Stack<string>();
        string fuelMessage = null, eventMessage = null;

        // Get event text
        if (_pendingEvent != null && _pendingEvent.mapEvent != null) 
        {
            if (_pendingEvent.mapEvent.EventKind == eEvent.Generic || _pendingEvent.mapEvent.EventKind == eEvent.Sickness || _pendingEvent.mapEvent.EventKind == eEvent.Weather || _pendingEvent.mapEvent.EventKind == eEvent.Combat) 
            {
                eventMessage = MapEvents.Instance.ApplyPendingEvent(_pendingEvent);
            }
        }

        // Calculate relative changes
        newMessages = Stats.IncrementHealth(eTimeChange.Normal);
        AddStringStack(newMessages);

        newMessages = Stats.IncrementCarHealth();
        AddStringStack(newMessages);

        // Time advances even when the car did not move.
        Stats.IncrementTime();

        if (!_skipMove) 
        {
            Stats.IncrementDistance();
        }

        if (!_skipMove) // don't use fuel if we're at 0%, or it'll go negative!
        {
            fuelMessage = Stats.IncrementFuel();
            AddStringStack(fuelMessage);
        }

        // Reuses fuelMessage to hold the food result.
        fuelMessage = Stats.IncrementFood();
        AddStringStack(fuelMessage);

        // Store, so new numbers persist if app is shut down
        AddStringStack(eventMessage);
        Stats.Save();
    }

    /// <summary>
    /// Enumerating a stack runs from top to bottom, so pushing each item reverses the relative
    /// order. For example, a source stack with A on top of B ends with B above A in _displayText.
    /// Null entries are skipped, and the caller's stack is emptied.
    /// </summary>
    public void AddStringStack(Stack<string> eventMessages) {
        foreach (string s in eventMessages) {
            if (s != null) {
                _displayText.Push(s);
            }
        }

        eventMessages.Clear();
    }

    /// <summary>
    /// Queues one post-drive message and ignores null.
    /// </summary>
    public void AddStringStack(string eventMessage) {
        if (eventMessage != null) {
            _displayText.Push(eventMessage);
        }
        eventMessage = null;
    }
 
    /// <summary>
    /// Queues a message for the EarlyMessage state, so it is shown before the next drive.
    /// </summary>
    public void AddEarlyStringStack(string eventMessage) {
        if (eventMessage != null) //Could be setting to empty string after this.
        {
            _earlyDisplayText.Push(eventMessage);
        }
        eventMessage = null;
    }

    /// <summary>
    /// Sets the popup flag first, which blocks the message states until PopUpClosed runs. The text
    /// goes to the first BTButton under the Spr_Message child, or under the popup root if that
    /// child is missing.
    /// </summary>
    public void CreatePopup(string text) 
    {
        _popUp = true;
        GameObject gO = Instantiate(popUpPrefab) as GameObject;
        gO.transform.parent = transform;

        string Child;
        Transform tTarget;
        Child = "Spr_Message";
        tTarget = gO.transform.FindChild(Child);
        if(tTarget == null){
            tTarget = gO.transform;   
        }
        ((UIButton)tTarget.GetComponentInChildren<BTButton> ()).Text = text;

    }

    /// <summary>
    /// Prompt version of CreatePopup. It also records the event type on the RoadPopupPrompt
    /// component so the prompt knows which event it answers.
    /// </summary>
    public void CreatePopupPrompt(string text, eEvent eventType) 
    {
        _popUp = true;
        GameObject gO = Instantiate(popUpPromptPrefab) as GameObject;
        gO.transform.parent = transform;
        gO.GetComponent<RoadPopupPrompt>().message.Text = text;
        gO.GetComponent<RoadPopupPrompt>().eventType = eventType;
    }

    /// <summary>
    /// Clears the popup flag and restarts the idle delay from now. This also ends the -1 stop
    /// sentinel.
    /// </summary>
    public void PopUpClosed() {
        _popUp = false;
        _lastMove = GameManager.GameTime;
    }

    /// <summary>
    /// Only sets the flag. The menu opens at the next Delay state that has no transition, upgrade
    /// or arrival to handle first.
    /// </summary>
    public void AskToStop() {
        _stopping = true;
    }

    /// <summary>
    /// Speed relative to 30. For example, speed 15 gives 0.5 and speed 34 gives about 1.13.
    /// </summary>
    public float GetSpeedModifier() {
        return MoveSpeed / 30f;
    }

    // save the current endless data so we're not doing it in two places
    public void GenerateEndlessLandmark(string cityName, bool bCity, int distance, bool bRadiated, bool flush = true) 
    {
        Stats.EndlessLocationName = cityName;
        Stats.EndlessCity = bCity;
        Stats.EndlessDistanceToLandmark = Stats.TotalDistance + distance;
        Stats.EndlessRadiated = bRadiated;

        // let environment and music trend for long-ish term.
        if (Stats.EndlessEnvTime == 0) 
        {
            Stats.EndlessEnvTime = Random.Range(3, 6);
            Stats.EndlessBackground = Random.Range(0, 10);
			Stats.EndlessEnvironment = Random.Range(0, 10);
                
            if (Stats.bOwnsFinalCut) 
            {
                Stats.EndlessMusic = Random.Range(0, 8);
            }
            else 
            {
                Stats.EndlessMusic = Random.Range(0, 5);
            }
        } 
        else 
        {
            Stats.EndlessEnvTime--;
        }

        // Refreshes music and both backgrounds so they use the values just rolled.
        CheckMusicToPlay();
        backdrop.CheckSetting();
        road.CheckSetting();

        Stats.SaveEndless(false);
        Stats.Save(flush, flush);
    }
	
	/// <summary>
	/// City names keep their case. Other landmark names are lowercased for the "miles to" sentence.
	/// Endless mode uses the stored generated name.
	/// </summary>
	public string NextLandmarkName() {
		if (!Stats.Endless) {
			string name = "somewhere";
			if (Stats.CurrentDestination.bCity) {
				name = Stats.CurrentDestination.Name;
			} else {
				name = Stats.CurrentDestination.Name.ToLower();
			}

			return name;
		} else {
			return Stats.EndlessLocationName;
		}
	}

    public Landmark GetLandmark(int id) {
        return GetLandmark((eLandmark)id);
    }

    /// <summary>
    /// Linear search that returns the first landmark with the id, or logs an error and returns
    /// null.
    /// </summary>
    public Landmark GetLandmark(eLandmark inL) {
        foreach (Landmark l in Landmarks) {
            if (l.landmarkID == inL)
                return l;
        }

        Debug.LogError("Couldn't find landmark: " + inL);
        return null;
    }

    /// <summary>
    /// Returns the miles left on the current stretch. For example, a 120-mile route with 45 miles
    /// traveled gives 75. A negative total distance is reported as its positive value. In endless
    /// mode the result is the stored absolute target minus the total distance.
    /// </summary>
    public int DistanceToLandmark() {
        if (!Stats.Endless) {
            if (Stats.TotalDistance < 0) {
                return -Stats.TotalDistance;
            }

            return GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID) - Stats.CurrentStretchDistanceTraveled;
        }
        return Stats.EndlessDistanceToLandmark - Stats.TotalDistance;
    }

    /// <summary>
    /// Outside endless mode, being at the start of a stretch counts as in the landmark, whatever
    /// the location state. In endless mode it needs both the exact position and an arrived state.
    /// </summary>
    public bool AtAndInLandmark() {
        if (!Stats.Endless) {
            if (Stats.CurrentStretchDistanceTraveled == 0) {
                return true;
            }
        } else {
            if (Stats.EndlessDistanceToLandmark == Stats.TotalDistance) {
                if (Stats.LocationState == eLocationState.Arrived || Stats.LocationState == eLocationState.ArrivedAndAfterMessages) {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// True at zero total distance, or when the miles traveled equal the route length exactly, so
    /// an overshoot does not count. In endless mode it requires exact equality with the stored
    /// target.
    /// </summary>
    public bool JustOutsideLandmark() {
        if (!Stats.Endless) {
            Landmark l = GetLandmark(Stats.LastLandmark);
            if(Stats.TotalDistance == 0 || l.DestinationMiles(Stats.CurrentDestination.landmarkID) == Stats.CurrentStretchDistanceTraveled) {
                return true;
            }
        } else {
            if (Stats.EndlessDistanceToLandmark == Stats.TotalDistance) {
                return true;
            }
        }
        return false;
    }

    public int LandmarkCount() {
        return Stats.VisitedLandmarks.Count;
    }

    /// <summary>
    /// Returns the destination when the car is at it, checked first so zero total distance yields
    /// the destination. It returns the last landmark when the car is at the start of a stretch.
    /// Between landmarks it returns a new Landmark with unset fields, so callers reading Name or
    /// Music get null instead of an exception.
    /// </summary>
    public Landmark TouchingLandmark() {
        if (!Stats.Endless) {
            if (Stats.TotalDistance == 0 || GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID) == Stats.CurrentStretchDistanceTraveled) {
                return Stats.CurrentDestination;
            } else if (Stats.CurrentStretchDistanceTraveled == 0) {
                return Stats.GetLandmark(Stats.LastLandmark);
            }
        } else {

            if (Stats.TotalDistance == 0 || Stats.EndlessDistanceToLandmark == Stats.TotalDistance) {
                return Stats.CurrentDestination;
            } else if (Stats.CurrentStretchDistanceTraveled == 0) {
                return Stats.GetLandmark(Stats.LastLandmark);
            }
        }
        return new Landmark();
    }

    public bool IsCity() {
        if (!Stats.Endless) {
            return TouchingLandmark().bCity;
        }
        return Stats.EndlessCity;
    }

    /// <summary>
    /// Fraction of the current route covered. For example, 45 of 120 miles gives 0.375. It uses
    /// float division because the length is held as a float.
    /// </summary>
    public float PercentToLandmark() {
        float landmarkDistance = GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID);
        return Stats.CurrentStretchDistanceTraveled / landmarkDistance;
    }
    
    /// <summary>
    /// Restores normal time scale and clears the paused flag.
    /// </summary>
    public void PauseMenuClosed() {
        Time.timeScale = 1;
        GameManager.Paused = false;
    }
}
