/*
 * Holds game-wide shared state as static fields and runs per-frame housekeeping from one Unity
 * component that survives scene loads. Awake stores the component in a static field, captures the
 * main camera's baseline and computes screen scaling; the static properties that read through that
 * field only work after Awake has run. Each Update advances a real-time clock and a scaled game
 * clock, places the main camera, decays screen shake, starts game over once when player one dies,
 * drives GPS movement and, in debug builds, handles Right Shift hotkeys. Scene changes go through
 * Transition, which instantiates a transition prefab only when the target differs from LastLevel.
 * The high-score screen remembers what it hid so CloseHighScores can bring it back.
 */
using System.Collections.Generic;

using UnityEngine;
using PreviewLabs;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// The live instance, set first thing in Awake. MainCamera, AllUnlocked, LoadedLevel and the
    /// panel accessors all read through it, so calling any of them before Awake runs throws a
    /// NullReferenceException.
    /// </summary>
    static GameManager _Inst;

    /// <summary>
    /// Scaling values written only by SetScreenScale, which runs whenever DoubleCheckScreenSize
    /// sees a new world-space screen size.
    /// </summary>
    static float _scale;
    static float _pixelScale;
    static float _widthScale;
    static Vector3 _pixelScreen;

    public Camera _mainCamera;

    public static bool b3DMode;

 
    public bool _bAllUnlocked;
    static bool _autoReposition;

    /// <summary>
    /// Static views of inspector-assigned fields. Other code can reach them without holding a
    /// reference to the component.
    /// </summary>
    public static Camera MainCamera { get { return _Inst._mainCamera; } }
    public static bool AllUnlocked { get { return _Inst._bAllUnlocked; } }
    public static bool AutoReposition { get { return _autoReposition; } set { _autoReposition = value; } }
	public bool autoReposition;

    /// <summary>
    /// The inspector reference is copied into the static DebugDisplay in Awake so the static
    /// OpenDebug can reach it. _debugDisplayShow tracks the state toggled by the Y hotkey and
    /// CloseDebug.
    /// </summary>
    public GameObject debugDisplay;
    public static GameObject DebugDisplay;
    bool _debugDisplayShow;

    public GameObject _options;
    public GameObject _controls;
	public GameObject _achievementPanel;
	public GameObject _pauseMenu;
    public GameObject _helpMenu;
    public GameObject _skullPanel;
    public GameObject _tombstonePanel;
    public GameObject _resumePanel;

    /// <summary>
    /// Static accessors for the UI panels assigned in the inspector, each read through _Inst.
    /// </summary>
    public static GameObject options { get { return _Inst._options; } }
    public static GameObject controls { get { return _Inst._controls; } }
	public static GameObject achievementPanel { get { return _Inst._achievementPanel; } }
	public static GameObject pauseMenu { get { return _Inst._pauseMenu; } }
    public static GameObject helpMenu { get { return _Inst._helpMenu; } }
    public static GameObject skullPanel { get { return _Inst._skullPanel; } }
    public static GameObject tombstonePanel { get { return _Inst._tombstonePanel; } }
    public static GameObject resumePanel { get { return _Inst._resumePanel; } }


    public static bool Paused;
    static bool _onRoad;
    static bool _targeting;
    public static bool bSacrifice;
    public static bool bDidSacrifice;
    public static int gasCansLeft;
    public static int hoursFishing;
    public static int friendsLostInFinale;

    public GameObject bleedPrefab;

    public static bool OnRoad { get { return _onRoad; } set { _onRoad = value; } }
    public static bool Targeting { get { return _targeting; } set { _targeting = value; } }

    public static GameObject RoadRoot;
    public GameObject transitionPrefab;
    static GameObject transit;
    public static GameObject transitionObject;

	public GameObject timePopupPrefab;
	static GameObject timePop;
	public static bool bTimePopup;
	
	public GameObject menuMessagePopupPrefab;
	static GameObject menuMessagePop;
	public static bool bMenuMessagePopup;

    public static GameObject Transit { get { return transit; } set { transit = value; } }
    public static GameObject TimePop { get { return timePop; } set { timePop = value; } }
    public static GameObject MenuMessagePop { get { return menuMessagePop; } set { menuMessagePop = value; } }

    public static float Scale { get { return _scale; } }
    public static float PixelScale { get { return _pixelScale; } }
    public static float WidthScale { get { return _widthScale; } }

    static Vector2 _screenWorldSize;
    public static Vector2 ScreenWorldSize { get { return _screenWorldSize; } }

    /// <summary>
    /// _lastTime holds the previous frame's Time.realtimeSinceStartup so Update can compute
    /// _deviceTime, the real seconds between the last two Update calls, which Time.timeScale does
    /// not affect.
    /// </summary>
    static float _lastTime;
    static float _deviceTime;
    public static float DeviceTime { get { return _deviceTime; } }

    /// <summary>
    /// Accumulates Time.deltaTime multiplied by GameTimeScale each frame. A 0.033 s frame at scale
    /// 0.5 adds 0.0165 s; scale 0 freezes it.
    /// </summary>
    static float _gameTime;
    public static float GameTime { get { return _gameTime; } }

    static float _gameTimeScale = 1f;
    public static float GameTimeScale { get { return _gameTimeScale; } set { _gameTimeScale = value; } }

    static PartyMember _targetPlayer;
    /// <summary>
    /// A non-null convPlayer always wins and also overwrites the cached value. Otherwise the cached
    /// member is returned, and a random party member is drawn only when the cache is null, so
    /// repeated reads return the same pick until the setter clears or replaces it.
    /// </summary>
    public static PartyMember TargetPlayer
    {
        get
        {
            if (convPlayer != null)
            {
                _targetPlayer = convPlayer;
            }
            else if (_targetPlayer == null)
            {
                _targetPlayer = Stats.RandomPartyMember();
            }
            return _targetPlayer;
        }
        set
        {
            _targetPlayer = value;
        }
    }
    public static eGunType gunType;

    public static bool AtCity;

    /// <summary>
    /// Used by the panel overload of OpenHighScores and by CloseHighScores to reopen the panel
    /// manager and panel that were hidden. MenuRoadPanel is written by ReturnToRoadScreen.
    /// </summary>
    static BetterPanelManager _topPanelManager;
    static string _topRoadPanel;
    static string _menuRoadPanel;

    public static BetterPanelManager TopPanelManager { get { return _topPanelManager; } set { _topPanelManager = value; } }
    public static string TopRoadPanel { get { return _topRoadPanel; } set { _topRoadPanel = value; } }
    public static string MenuRoadPanel { get { return _menuRoadPanel; } set { _menuRoadPanel = value; } }

    /// <summary>
    /// The name of the most recent Transition target. Transition ignores a request for this same
    /// name, which is why Awake seeds it with the initializer scene's name.
    /// </summary>
    static string _lastLevel;
    public static string LastLevel { get { return _lastLevel; } set { _lastLevel = value; } }

    /// <summary>
    /// The score screen hidden by OpenHighScores(GameObject). CloseHighScores shows it again and
    /// checks it before the panel manager.
    /// </summary>
    static GameObject _scoreScreen;

    /// <summary>
    /// Stays empty until OnLevelWasLoaded first runs, so "Title" and "Road" comparisons in Update
    /// fail until then.
    /// </summary>
    string _loadedLevel = string.Empty;
    public static string LoadedLevel { get { return _Inst._loadedLevel; } }

    /// <summary>
    /// Static slots shared with other code. TargetPlayer gives convPlayer priority over its own
    /// cached member.
    /// </summary>
    public static string convGoTo;
    public static eResource convResource;
    public static int convAmount;
    public static PartyMember convPlayer;
    public static CarUp convCarUpgrade;
    public static CarUp tempCarUpgrade;

    public static bool SetTown;
    /// <summary>
    /// A latch that keeps Update from calling GameOver on every frame after player one dies. Only
    /// StartOver clears it.
    /// </summary>
    public static bool bKilled;

    void Awake()
    {
        // Must come first because MainCamera, used by DoubleCheckScreenSize and the camera capture
        // below, reads through _Inst.
        _Inst = this;

        // Keeps this component alive across scene loads, so the static state and the captured
        // camera baseline persist.
        DontDestroyOnLoad(this);

        LastLevel = "GameInitializer";

        AutoReposition = true;
        Application.targetFrameRate = 30;

        // Shows bleedPrefab only when AutoReposition is false. Because AutoReposition was just set
        // to true, this always deactivates it at startup.
        bleedPrefab.SetActive(!AutoReposition);
        Transit = transitionPrefab;
		TimePop = timePopupPrefab;
        MenuMessagePop = menuMessagePopupPrefab;

        // Computes the world screen size and scale values during Awake, before the first
        // FixedUpdate re-check.
        DoubleCheckScreenSize();

        debugDisplay.gameObject.SetActive(false);
        DebugDisplay = debugDisplay;

        // Saves the baseline that Update restores on every frame spent outside the quest camera
        // view.
        originalCamOrthoSize = MainCamera.orthographicSize;
        originalCamPosition = MainCamera.transform.position;
        originalCamLayers = MainCamera.cullingMask;
    }

    /// <summary>
    /// Records the new scene's name for the per-frame checks. RoadRoot is looked up by name only in
    /// the Road scene; in other scenes it keeps its previous value.
    /// </summary>
    void OnLevelWasLoaded()
    {
        _loadedLevel = Application.loadedLevelName;

        if (_loadedLevel == "Road")
        {
            RoadRoot = GameObject.Find("RoadRoot");


        }
    }
    public static void LogToPlayerPrefs(string LogMessage)
    {

    }

    static bool _debugLeft = false;
    static bool _debugRight = false;

    void Update()
    {

        // The difference is taken before _lastTime is updated. On the first frame _lastTime is 0,
        // so _deviceTime equals the full time since startup.
        _deviceTime = Time.realtimeSinceStartup - _lastTime;
        _lastTime = Time.realtimeSinceStartup;

		
		_gameTime += Time.deltaTime * _gameTimeScale;

        // The camera is rewritten every frame. During the quest it copies the quest camera's size
        // and position and adds that layer to the culling mask; otherwise it restores the values
        // saved in Awake.
        if (CoreStuff.Instance.InClementsQuest)
        {
            MainCamera.orthographicSize =  FuckStats.Instance.QuestCamera.orthographicSize;
            MainCamera.transform.position = FuckStats.Instance.QuestCamera.transform.position;
            MainCamera.cullingMask |= 1 << LayerMask.NameToLayer("Fuck");
        }
        else
        {
            // Divides the saved orthographic size by the platform display ratio. For example, a
            // base size of 5 with a ratio of 1.25 gives 4.
            MainCamera.orthographicSize = originalCamOrthoSize * (1 / Platform.SystemDisplayRatio()) ;
            MainCamera.transform.position = originalCamPosition;
            MainCamera.cullingMask = originalCamLayers;
        }

		// shaking
        if (shake > 0)
        {
            // While shake is positive, every camera's local position is set to a random point
            // inside a sphere of radius shakeAmount. Shake then counts down by deltaTime ×
            // decreaseFactor, so shake 0.5 with factor 1 lasts about half a second.
            foreach (var cam in Camera.allCameras)
            {
                cam.transform.localPosition = Random.insideUnitSphere * shakeAmount;
            }

            shake -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            // Clamps the overshoot below zero back to exactly 0.
            shake = 0f;
        }

        // The game-over check is skipped on the title screen and whenever no player data exists.
        if (Stats.players != null && LoadedLevel != "Title")
        {
            bool bCheckForSinglePlayerOver = false;
            // On the Road scene, death is checked only when GPS shows no popup and has no pending
            // display text. If no GPS instance exists, the check runs anyway.
            if (LoadedLevel == "Road")
            {
                if (GPS.Instance != null)
                {
                    if (!GPS.PopUp && GPS.Instance.DisplayTextCount < 1)
                    {
                        bCheckForSinglePlayerOver = true;
                    }
                    else
                    {
                        bCheckForSinglePlayerOver = false;
                    }
                }
                else
                {
                    bCheckForSinglePlayerOver = true;
                }
            }
            else
            {
                bCheckForSinglePlayerOver = true;
            }

            // Sets bKilled before calling GameOver so this branch fires only once per death.
            if (Stats.players[0] != null && bCheckForSinglePlayerOver && !Stats.PlayerOneAlive() && !bKilled)
            {
                bKilled = true;
                GameOver();
                Debug.Log("GAME OVER DUDE!");
            }
        }

        // GPS movement is advanced from here every frame whenever a GPS instance exists.
        if (GPS.Instance != null)
        {
            GPS.Instance.Movement();
        }
        // Debug hotkeys run only in debug builds while Right Shift is held. GetKeyDown makes each
        // action fire once per key press.
        if (Debug.isDebugBuild && Input.GetKey(KeyCode.RightShift))
        {
            // Q on the title screen jumps straight to the title panel and blackens the camera
            // background.
            if (Input.GetKeyDown(KeyCode.Q) && LoadedLevel == "Title")
            {
                GameObject t = GameObject.Find("TitlePanelManager");
                if (t != null)
                {
                    t.GetComponent<BetterPanelManager>().BringIn("3_TitlePanel");
                    MainCamera.backgroundColor = Color.black;
                }
            }

            // G flips each player's god mode independently, so if the two ever differ they stay
            // different. The log reports player one's new value.
            if (Input.GetKeyDown(KeyCode.G) && LevelManager.getInstance())
            {
                LevelManager.getInstance()._Player.GetComponent<Player>().godMode = !LevelManager.getInstance()._Player.GetComponent<Player>().godMode;
                LevelManager.getInstance()._Player2Corgi.GetComponent<PlayerTwoCorgi>().godMode = !LevelManager.getInstance()._Player2Corgi.GetComponent<PlayerTwoCorgi>().godMode;
                Debug.Log("Toggle God Mode: " + LevelManager.getInstance()._Player.GetComponent<Player>().godMode);
            }
            if (Input.GetKeyDown(KeyCode.E))
            {

            }
            // X deletes all saved data and flushes the deletion immediately.
            if (Input.GetKeyDown(KeyCode.X))
            {
                SaveSystem.DeleteAll();
                SaveSystem.Flush(true);
            }
            if (Input.GetKeyDown(KeyCode.J))
            {
                Debug.LogError("Hotkey to reset and display achievement progress has been removed!");
            }
            // K logs one achievement's progress, increments it once, then logs it again so the
            // change can be compared.
            if (Input.GetKeyDown(KeyCode.K))
            {
                Debug.LogError("Before: " + CoreStuff.Instance.GetAchievementProgress(AchievementManager.EAchievementNames.ACH_TheLoner));
                CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_TheLoner);
                Debug.Log("After: " + CoreStuff.Instance.GetAchievementProgress(AchievementManager.EAchievementNames.ACH_TheLoner));
            }
            if (Input.GetKeyDown(KeyCode.O))
            {
                Stats.Baby = true;
            }
            if (Input.GetKeyDown(KeyCode.B))
            {
                // B toggles endless-expansion ownership, sets final-cut ownership to the same
                // value and saves both.
                Stats.bOwnsEndlessExpansion = !Stats.bOwnsEndlessExpansion;
                Stats.SaveOwnsEndlessExpansion();
                Stats.bOwnsFinalCut = Stats.bOwnsEndlessExpansion;
                Stats.SaveOwnsFinalCut();
                Debug.Log("Endless: " + Stats.bOwnsEndlessExpansion + " Final: " + Stats.bOwnsFinalCut);
            }
            // Y toggles the debug display, keeping _debugDisplayShow in step with the object's
            // active state.
            if (Input.GetKeyDown(KeyCode.Y))
            {
                Debug.Log(_debugDisplayShow ? "Closing Debug" : "Opening Debug");
                if (_debugDisplayShow)
                {
                    _debugDisplayShow = false;
                    debugDisplay.SetActive(false);
                }
                else
                {
                    _debugDisplayShow = true;
					debugDisplay.SetActive(true);
                }
            }
            if (Input.GetKeyDown(KeyCode.P))
            {
                // P grants a random part for the Misc car slot.
                Stats.GiveCarUpgrade(CarUpgrades.Instance.GetRandomPart(eCarSlot.Misc));
            }
            // T unlocks up to 50 more tombstones. numAvailTomb is not updated inside the loop, so
            // one strategy is chosen for the whole batch. With 100 epitaphs and 30 unlocked, 70
            // remain, which is more than 20, so 50 random picks are made, each retrying until it
            // lands on a locked entry. With 90 unlocked, 10 remain, so a forward scan from index 0
            // unlocks them in order.
            if (Input.GetKeyDown(KeyCode.T))
            {
                int numTombstones = 0;
                foreach (bool b in Stats.Tombstones)
                {
                    if (b) numTombstones++;
                }
                int numAvailTomb = Epitaphs.Instance.Epitaph.Count - numTombstones;
                int numToUnlock = Mathf.Min(50, numAvailTomb);
                if (numAvailTomb != 0)
                {
                    // The scan index persists across iterations, so each sequential unlock resumes
                    // just past the previous one.
                    int ii = 0;
                    for (int i = 0; i < numToUnlock; i++)
                    {
                        if (numAvailTomb > Epitaphs.Instance.Epitaph.Count * 0.2f)
                        {
                            bool done = true;
                            while (done)
                            {
                                int jj = UnityEngine.Random.Range(0, Epitaphs.Instance.Epitaph.Count);
                                if (!Stats.Tombstones[jj])
                                {
                                    Stats.Tombstones[jj] = true;
                                    done = false;
                                }
                            }
                        }
                        else
                        {
                            bool done = true;
                            while (done)
                            {
                                if (!Stats.Tombstones[ii])
                                {
                                    Stats.Tombstones[ii] = true;
                                    done = false;
                                }
                                ii++;
                            }
                        }
                    }
                    // Persists the new tombstone flags once, after the whole batch.
                    Stats.SaveTombstones(true);
                }
            }
            if (Input.GetKeyDown(KeyCode.U))
            {
                Debug.Log("[Activating Random Combat Tech]");
                CombatTraining.Instance.List[UnityEngine.Random.Range(0, CombatTraining.Instance.List.Length)].bOn = true;
            }
            if (Input.GetKeyDown(KeyCode.I))
            {
                Debug.Log("[Deactivating Combat Techs]");
                foreach (CombatTech combat in CombatTraining.Instance.List)
                {
                    combat.bOn = false;
                }
            }
            // In story mode, digits teleport to just before a landmark. Each replaces the visited
            // list with one landmark, targets the next one and sets the stretch distance to 30
            // short of that leg's length. Alpha3 with an EstimatedFinalDistance of 5000 sets
            // TotalDistance to 1500, visited [6], destination 7.
            if (Stats.Endless == false)
            {
				
                if (Input.GetKeyDown(KeyCode.Alpha0))
                {
                    Stats.TotalDistance = 0;
                    List<int> list = new List<int>();
                    list.Add(0);
                    Stats.VisitedLandmarks = list;
                    Stats.CurrentDestination = Stats.GetLandmark(1);
                    Stats.CurrentStretchDistanceTraveled = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID) - 30;
                    Debug.Log("Setting location just outside of " + Stats.CurrentDestination.Name);
                }

                if (Input.GetKeyDown(KeyCode.Alpha1))
                {
                    // Digits 1 through 8 read GPS.Instance, so they need a GPS instance to exist.
                    Stats.TotalDistance = (int)(GPS.Instance.EstimatedFinalDistance / 10 * 1);
                    List<int> list = new List<int>();
                    list.Add(2);
                    Stats.VisitedLandmarks = list;
                    Stats.CurrentDestination = Stats.GetLandmark(3);
                    Stats.CurrentStretchDistanceTraveled = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID) - 30;
                    Debug.Log("Setting location just outside of " + Stats.CurrentDestination.Name);
                }

                if (Input.GetKeyDown(KeyCode.Alpha2))
                {
                    Stats.TotalDistance = (int)(GPS.Instance.EstimatedFinalDistance / 10 * 2);
                    List<int> list = new List<int>();
                    list.Add(4);
                    Stats.VisitedLandmarks = list;
                    Stats.CurrentDestination = Stats.GetLandmark(5);
                    Stats.CurrentStretchDistanceTraveled = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID) - 30;
                    Debug.Log("Setting location just outside of " + Stats.CurrentDestination.Name);
                }

                if (Input.GetKeyDown(KeyCode.Alpha3))
                {
                    Stats.TotalDistance = (int)(GPS.Instance.EstimatedFinalDistance / 10 * 3);
                    List<int> list = new List<int>();
                    list.Add(6);
                    Stats.VisitedLandmarks = list;
                    Stats.CurrentDestination = Stats.GetLandmark(7);
                    Stats.CurrentStretchDistanceTraveled = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID) - 30;
                    Debug.Log("Setting location just outside of " + Stats.CurrentDestination.Name);
                }

                if (Input.GetKeyDown(KeyCode.Alpha4))
                {
                    Stats.TotalDistance = (int)(GPS.Instance.EstimatedFinalDistance / 10 * 4);
                    List<int> list = new List<int>();
                    list.Add(8);
                    Stats.VisitedLandmarks = list;
                    Stats.CurrentDestination = Stats.GetLandmark(9);
                    Stats.CurrentStretchDistanceTraveled = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID) - 30;
                    Debug.Log("Setting location just outside of " + Stats.CurrentDestination.Name);
                }

                if (Input.GetKeyDown(KeyCode.Alpha5))
                {
                    Stats.TotalDistance = (int)(GPS.Instance.EstimatedFinalDistance / 10 * 5);
                    List<int> list = new List<int>();
                    list.Add(11);
                    Stats.VisitedLandmarks = list;
                    Stats.CurrentDestination = Stats.GetLandmark(12);
                    Stats.CurrentStretchDistanceTraveled = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID) - 30;
                    Debug.Log("Setting location just outside of " + Stats.CurrentDestination.Name);
                }

                if (Input.GetKeyDown(KeyCode.Alpha6))
                {
                    Stats.TotalDistance = (int)(GPS.Instance.EstimatedFinalDistance / 10 * 6);
                    List<int> list = new List<int>();
                    list.Add(13);
                    Stats.VisitedLandmarks = list;
                    Stats.CurrentDestination = Stats.GetLandmark(14);
                    Stats.CurrentStretchDistanceTraveled = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID) - 30;
                    Debug.Log("Setting location just outside of " + Stats.CurrentDestination.Name);
                }

                if (Input.GetKeyDown(KeyCode.Alpha7))
                {
                    Stats.TotalDistance = (int)(GPS.Instance.EstimatedFinalDistance / 10 * 7);
                    List<int> list = new List<int>();
                    list.Add(15);
                    Stats.VisitedLandmarks = list;
                    Stats.CurrentDestination = Stats.GetLandmark(16);
                    Stats.CurrentStretchDistanceTraveled = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID) - 30;
                    Debug.Log("Setting location just outside of " + Stats.CurrentDestination.Name);
                }

                if (Input.GetKeyDown(KeyCode.Alpha8))
                {
                    Stats.TotalDistance = (int)(GPS.Instance.EstimatedFinalDistance / 10 * 8);
                    List<int> list = new List<int>();
                    list.Add(17);
                    Stats.VisitedLandmarks = list;
                    Stats.CurrentDestination = Stats.GetLandmark(18);
                    Stats.CurrentStretchDistanceTraveled = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID) - 30;
                    Debug.Log("Setting location just outside of " + Stats.CurrentDestination.Name);
                }

                if (Input.GetKeyDown(KeyCode.Alpha9))
                {
                    // Uses a fixed total distance instead of a tenth of the estimate.
                    Stats.TotalDistance = 5660;
                    List<int> list = new List<int>();
                    list.Add(19);
                    Stats.VisitedLandmarks = list;
                    Stats.CurrentDestination = Stats.GetLandmark(20);
                    Stats.CurrentStretchDistanceTraveled = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID) - 30;
                    Debug.Log("Setting location just outside of " + Stats.CurrentDestination.Name);
                }
            }
            else
            {
                // In endless mode with Left Alt, keys 1–5 add one to the first five active skulls
                // and keys 6–0 add 1000 to them. These keys need at least five active skulls.
                if (Input.GetKey(KeyCode.LeftAlt))
                {
                    if (Input.GetKeyDown(KeyCode.Alpha1))
                    {
                        SkullInfo.Instance.Increment(SkullInfo.Instance.ActiveSkulls[0].type, true);
                    }
                    if (Input.GetKeyDown(KeyCode.Alpha2))
                    {
                        SkullInfo.Instance.Increment(SkullInfo.Instance.ActiveSkulls[1].type, true);
                    }
                    if (Input.GetKeyDown(KeyCode.Alpha3))
                    {
                        SkullInfo.Instance.Increment(SkullInfo.Instance.ActiveSkulls[2].type, true);
                    }
                    if (Input.GetKeyDown(KeyCode.Alpha4))
                    {
                        SkullInfo.Instance.Increment(SkullInfo.Instance.ActiveSkulls[3].type, true);
                    }
                    if (Input.GetKeyDown(KeyCode.Alpha5))
                    {
                        SkullInfo.Instance.Increment(SkullInfo.Instance.ActiveSkulls[4].type, true);
                    }
                    if (Input.GetKeyDown(KeyCode.Alpha6))
                    {
                        SkullInfo.Instance.Increment(SkullInfo.Instance.ActiveSkulls[0].type, 1000, true);
                    }
                    if (Input.GetKeyDown(KeyCode.Alpha7))
                    {
                        SkullInfo.Instance.Increment(SkullInfo.Instance.ActiveSkulls[1].type, 1000, true);
                    }
                    if (Input.GetKeyDown(KeyCode.Alpha8))
                    {
                        SkullInfo.Instance.Increment(SkullInfo.Instance.ActiveSkulls[2].type, 1000, true);
                    }
                    if (Input.GetKeyDown(KeyCode.Alpha9))
                    {
                        SkullInfo.Instance.Increment(SkullInfo.Instance.ActiveSkulls[3].type, 1000, true);
                    }
                    if (Input.GetKeyDown(KeyCode.Alpha0))
                    {
                        SkullInfo.Instance.Increment(SkullInfo.Instance.ActiveSkulls[4].type, 1000, true);
                    }
                }
                else
                {
                    // Without Alt, each digit sets TotalDistance to a repeated-digit value, and 0
                    // resets it to zero.
                    if (Input.GetKeyDown(KeyCode.Alpha1))
                    {
                        Stats.TotalDistance = 1111;
                    }
                    if (Input.GetKeyDown(KeyCode.Alpha2))
                    {
                        Stats.TotalDistance = 2222;
                    }
                    if (Input.GetKeyDown(KeyCode.Alpha3))
                    {
                        Stats.TotalDistance = 3333;
                    }
                    if (Input.GetKeyDown(KeyCode.Alpha4))
                    {
                        Stats.TotalDistance = 4444;
                    }
                    if (Input.GetKeyDown(KeyCode.Alpha5))
                    {
                        Stats.TotalDistance = 5555;
                    }
                    if (Input.GetKeyDown(KeyCode.Alpha6))
                    {
                        Stats.TotalDistance = 6666;
                    }
                    if (Input.GetKeyDown(KeyCode.Alpha7))
                    {
                        Stats.TotalDistance = 7777;
                    }
                    if (Input.GetKeyDown(KeyCode.Alpha8))
                    {
                        Stats.TotalDistance = 8888;
                    }
                    if (Input.GetKeyDown(KeyCode.Alpha9))
                    {
                        Stats.TotalDistance = 9999;
                    }
                    if (Input.GetKeyDown(KeyCode.Alpha0))
                    {
                        Stats.TotalDistance = 0;
                    }
                }
            }
            if (Input.GetKeyDown(KeyCode.Period))
            {
                // Period steps both car and skin forward, wrapping to StationWagon or WhiteMale on
                // reaching MAX.
                Stats.CarType = (eCar)((int)Stats.CarType + 1);
                if (Stats.CarType == eCar.MAX)
                {
                    Stats.CarType = eCar.StationWagon;
                }
                Debug.Log("Car changed to: " + Stats.CarType);
                Stats.SkinType = (eSkin)((int)Stats.SkinType + 1);
                if (Stats.SkinType == eSkin.MAX)
                {
                    Stats.SkinType = eSkin.WhiteMale;
                }
                Debug.Log("Skin changed to: " + Stats.SkinType);
            }
            else if (Input.GetKeyDown(KeyCode.Comma))
            {
                // Comma steps both car and skin back but stops at StationWagon and WhiteMale
                // instead of wrapping.
                if (Stats.CarType != eCar.StationWagon)
                {
                    Stats.CarType = (eCar)((int)Stats.CarType - 1);
                }
                Debug.Log("Car changed to: " + Stats.CarType);
                if (Stats.SkinType != eSkin.WhiteMale)
                {
                    Stats.SkinType = (eSkin)((int)Stats.SkinType - 1);
                }
                Debug.Log("Skin changed to: " + Stats.SkinType);
            }

            if (Input.GetKeyDown(KeyCode.H))
            {
                // H cycles difficulty 1→2→3→4→1. Any other stored value is left unchanged.
                switch (Stats.Difficulty)
                {
                    case 1:
                        Stats.SetDifficultyMedium();
                        Debug.Log("Difficulty changed to medium");
                        break;
                    case 2:
                        Stats.SetDifficultyHard();
                        Debug.Log("Difficulty changed to hard");
                        break;
                    case 3:
                        Stats.SetDifficultyHarder();
                        Debug.Log("Difficulty changed to suicide");
                        break;
                    case 4:
                        Stats.SetDifficultyEasy();
                        Debug.Log("Difficulty changed to easy");
                        break;
                }
            }

            if (Input.GetKeyDown(KeyCode.A))
            {
                // The flag at index 13 decides the direction. If it is clear, the listed skins and
                // cars are unlocked through the Stats and CarTypeInfo helpers; if set, the listed
                // flags are cleared directly and saved.
                if (!Stats.skinUnlocks[13])
                {
                    Debug.Log("Unlocking everything");
                    Stats.UnlockSkin(eSkin.NotClements);
                    Stats.UnlockSkin(eSkin.RoadWarrior);
                    Stats.UnlockSkin(eSkin.TheKing);
                    Stats.UnlockSkin(eSkin.TheDirector);
                    Stats.UnlockSkin(eSkin.TheSurvivor);
                    Stats.UnlockSkin(eSkin.TheStranger);
                    CarTypeInfo.UnlockCar(eCar.Hummer);
                    CarTypeInfo.UnlockCar(eCar.Jaguar);
                    CarTypeInfo.UnlockCar(eCar.MadMax);
                    CarTypeInfo.UnlockCar(eCar.SamRami);
                    CarTypeInfo.UnlockCar(eCar.UFO);
                }
                else
                {
                    Debug.Log("Locking everything?");
                    Stats.skinUnlocks[8] = false;
                    Stats.skinUnlocks[9] = false;
                    Stats.skinUnlocks[10] = false;
                    Stats.skinUnlocks[11] = false;
                    Stats.skinUnlocks[13] = false;
                    Stats.skinUnlocks[16] = false;
                    Stats.carUnlocks[1] = false;
                    Stats.carUnlocks[2] = false;
                    Stats.carUnlocks[3] = false;
                    Stats.carUnlocks[4] = false;
                    Stats.carUnlocks[5] = false;
                    Stats.SaveUnlocks(true);
                }
            }

            if (Input.GetKeyDown(KeyCode.M))
            {
                // M toggles all three volume channels between 0 and 1, deciding only from the
                // current music volume.
                if (AudioManager.Instance.musicVolume == 0.0f)
                {
                    AudioManager.Instance.SetVolume(1.0f, 1.0f, 1.0f);
                }
                else
                {
                    AudioManager.Instance.SetVolume(0.0f, 0.0f, 0.0f);
                }
            }
        }
    }

    void FixedUpdate()
    {
        // Re-checking at the fixed physics rate catches window resizes and orientation changes
        // after startup.
        DoubleCheckScreenSize();
    }

    void DoubleCheckScreenSize()
    {
        // With VR on, the size is pinned to 1024×768, and scale is recomputed only when the stored
        // size differs.
        if (CoreStuff.IsVREnabled())
        {
            if (_screenWorldSize.x != 1024 || _screenWorldSize.y != 768)
            {
                _screenWorldSize = new Vector2(1024, 768);
                SetScreenScale();
            }
        }
        else
        {
            // Converts the top-right screen corner to world space; doubling its coordinates gives
            // the full extent when the camera sits at the world origin. A corner at (6.4, 4.8)
            // stores (12.8, 9.6). Scale is recomputed when the stored size is portrait or its
            // width has changed.
            Vector3 v = MainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
            if (ScreenWorldSize.x < ScreenWorldSize.y || v.x * 2 != _screenWorldSize.x)
            {
                _screenWorldSize = new Vector2(v.x * 2, v.y * 2);
                SetScreenScale();
            }
        }
    }

    void SetScreenScale()
    {
        // Fixed regardless of screen size.
        _scale = 0.20833333f;

        // Height relative to a 768-pixel reference; a 1080-pixel screen gives 1.40625.
        _pixelScale = Screen.height / 768.0f;

        // World width relative to 1024 units, using the size DoubleCheckScreenSize just stored.
        _widthScale = ScreenWorldSize.x / 1024f;
    }

	/// <summary>
	/// Saves before fading the music and loading the game-over scene. Transition ignores the
	/// request if LastLevel already names that scene.
	/// </summary>
	public static void GameOver()
	{
        Stats.Save(true, true);
        AudioManager.Instance.FadeOutMusic(0.8f, 0);
        Transition("GameOver");
	}

	/// <summary>
	/// Clears the latch so a later death can trigger game over again.
	/// </summary>
	public static void StartOver()
	{
        bKilled = false;
	}

    /// <summary>
    /// Stores only the panel names; the GameObjects themselves are not kept.
    /// </summary>
    public static void ReturnToRoadScreen(GameObject topPanel, GameObject menuPanel)
	{
        TopRoadPanel = topPanel.name;
        MenuRoadPanel = menuPanel.name;
	}

	public void DebugMenuLeft()
	{
        _debugLeft = true;
	}

	public void DebugMenuRight()
	{
        _debugRight = true;
	}

    /// <summary>
    /// Takes effect only in debug builds. It activates the display without changing
    /// _debugDisplayShow.
    /// </summary>
    public static void OpenDebug()
    {
        if (Debug.isDebugBuild)
        {
            DebugDisplay.SetActive(true);
        }
    }

    /// <summary>
    /// An instance wrapper so UI events, which need an instance method, can open the debug display.
    /// </summary>
    public void LaunchDebug()
    {
        OpenDebug();
    }

    public void CloseDebug()
    {
        _debugDisplayShow = false;
        debugDisplay.SetActive(false);
    }

    /// <summary>
    /// Uses a non-immediate transition by default.
    /// </summary>
    public static void Transition(string level)
    {
        Transition(level, false);
    }

    /// <summary>
    /// Records the level before creating the transition object, so a second request for the same
    /// level while one is in flight does nothing.
    /// </summary>
    public static void Transition(string level, bool bImmediate)
    {
        if (level != LastLevel)
        {
            LastLevel = level;

            transitionObject = Instantiate(Transit) as GameObject;
            transitionObject.GetComponent<Transition>().Init(level, bImmediate);
        }
    }

    /// <summary>
    /// The panel overload neither checks nor updates LastLevel, so panel switches never block or
    /// count as level changes.
    /// </summary>
    public static void Transition(BetterPanelManager bpm, GameObject panel)
    {
        transitionObject = Instantiate(Transit) as GameObject;
        transitionObject.GetComponent<Transition>().Init(bpm, panel);
    }

    /// <summary>
    /// Stays true until the transition object is destroyed; Unity's overloaded != treats a
    /// destroyed object as null.
    /// </summary>
    public static bool Transitioning()
    {
        return transitionObject != null;
    }

    /// <summary>
    /// Creates the popup, fills in its hours and change type, raises bTimePopup and returns the
    /// instance to the caller.
    /// </summary>
    public static GameObject TimePopup(int hours, eTimeChange timeChange)
	{
		GameObject go = Instantiate(TimePop) as GameObject;
		TimePopup popup = go.GetComponent<TimePopup>();

		popup.hours = hours;
		popup.timeChange = timeChange;

		bTimePopup = true;
		return go;
	}

    /// <summary>
    /// If the GPS menu panel is visible, the popup is created immediately; otherwise the message is
    /// queued with GPS. A GPS instance is required either way.
    /// </summary>
    public static void MenuMessagePopup(string message)
	{
        if (GPS.Instance.menuPanel.activeInHierarchy)
        {
            GameObject go = Instantiate(MenuMessagePop) as GameObject;

            go.GetComponent<RoadPopup>().messageText.Text = message;
            bMenuMessagePopup = true;
        }
        else
        {
            GPS.Instance.AddEarlyStringStack(message);
        }
	}

	public static void ResetAllData()
	{
	}
	
	/// <summary>
	/// Hides the whole panel manager and records it with the current panel name so CloseHighScores
	/// can bring that panel back.
	/// </summary>
	public static void OpenHighScores(BetterPanelManager bpm, string currentPanel)
	{
		_topPanelManager = bpm;
		_topRoadPanel = currentPanel;
		bpm.gameObject.SetActive(false);
		HighScore.Instance.gameObject.SetActive(true);
		
		Stats.LoadHighScores();
	}

    /// <summary>
    /// Hides the given score screen and records it for CloseHighScores.
    /// </summary>
    public static void OpenHighScores(GameObject scoreScreen)
	{
		_scoreScreen = scoreScreen;
		_scoreScreen.SetActive(false);
		HighScore.Instance.gameObject.SetActive(true);
		
		Stats.LoadHighScores();
	}

	/// <summary>
	/// A recorded score screen takes precedence over the panel manager. If neither was recorded,
	/// only the high-score view is hidden.
	/// </summary>
	public static void CloseHighScores()
	{
		HighScore.Instance.gameObject.SetActive(false);
		if (_scoreScreen != null)
		{
			_scoreScreen.SetActive(true);
		}
		else if (_topPanelManager != null && _topRoadPanel != null)
		{
			_topPanelManager.gameObject.SetActive(true);
			_topPanelManager.BringIn(_topRoadPanel);
		}
	}

    /// <summary>
    /// The flag arrives as a string, and only the exact text "true" counts as authenticated.
    /// </summary>
    public void CallbackGooglePlayAuthenticated(string bValidAuthentication)
    {
        Debug.LogError("Google play is authenticated " + bValidAuthentication);
        if (AndroidPlatform.Instance() != null)
        {
            AndroidPlatform.Instance().GooglePlayAuthenticated(bValidAuthentication == "true" ? true : false);
        }
    }

    /// <summary>
    /// Marks the reported achievement as fully complete in the local progress data.
    /// </summary>
    public void CallbackGooglePlayAchievementAlreadyUnlocked(string AchievementID)
    {
        Debug.LogError("Google play achievement " + AchievementID + " has already been earned!");
        if (CoreStuff.Instance != null)
        {
            CoreStuff.Instance.UpdateAchievementWithNetDataPercent(AchievementID, 1.0f);
        }
    }

	/// <summary>
	/// Forwards the purchase result string unchanged to IAPIntegration, as do the two methods
	/// below.
	/// </summary>
	public void ProductPurchased(string Product)
	{
		IAPIntegration.ProductPurchased(Product);
	}

	public void ProductFailedPurchase(string Product)
	{
		IAPIntegration.ProductFailedPurchase(Product);
	}

	public void IAPIsSupported(string IsSupported)
	{
		IAPIntegration.IAPIsSupported(IsSupported);
	}

    /// <summary>
    /// Destroys this object's parent and everything under it, including this component. It requires
    /// the manager to have a parent.
    /// </summary>
    public static void RemoveCore()
    {
        Destroy(_Inst.transform.parent.gameObject);
    }

    /// <summary>
    /// shake is the remaining shake time, counted down in Update by deltaTime × decreaseFactor.
    /// shakeAmount is the radius of each random offset.
    /// </summary>
    public float shake = 0;
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;
    /// <summary>
    /// The camera baseline captured in Awake and restored each frame outside the quest.
    /// </summary>
    private float originalCamOrthoSize;
    private Vector3 originalCamPosition;
    private int originalCamLayers;

    /// <summary>
    /// Sets only the duration. The amount and decrease factor keep whatever values they last had,
    /// including ones left by the three-argument overload.
    /// </summary>
    public static void ScreenShake(float inShake)
    {
        _Inst.shake = inShake;
    }

    public static void ScreenShake(float inShake, float inShakeAmount, float inDecreaseFactor)
    {
        _Inst.shake = inShake;
        _Inst.shakeAmount = inShakeAmount;
        _Inst.decreaseFactor = inDecreaseFactor;
    }
}
