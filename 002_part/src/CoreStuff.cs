/*
 * Persistent singleton that drives startup and saving. Awake keeps the object across scene loads
 * and starts a coroutine that initialises the platform, loads saved data, and runs post-load setup
 * (spawning info objects, settings, achievements). It then initialises purchases, optionally syncs
 * global data with cloud storage, and only then sets GameReady. Load results arrive through
 * OnPlatformLoadSuccess and OnPlatformLoadFailure, which feed the save system and fire a one-shot
 * post-load delegate. It also caches VR state, freezes time on system pause, shows a resume panel
 * on return from background, and wraps achievement calls and local and cloud slot saves.
 */
using UnityEngine;
using System.Collections;
using System;

using Hashtable = System.Collections.Hashtable;
using Path = System.IO.Path;
using File = System.IO.File;

public class CoreStuff : MonoBehaviour {
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; reading Instance while it is null logs a message.
    /// </summary>
    private static CoreStuff _instance;
    public GameObject[] infoObjects;

    [SerializeField]
    private Options OptionsInst;    

    private AchievementSystem achievementSystem;
    private CloudSyncManager cloudSync;
    private Hashtable latestSyncCloud;
    private Hashtable latestSyncLocal;
    public bool GameLoaded { get; private set; }
    public bool GameReady { get; private set; }

    /// <summary>
    /// True only once startup has finished and the loaded level is gameplay. Title counts only
    /// while the tutorial flag is set, and GameInitializer, CloudConflict and the level tested by
    /// InClementsQuest never count. Pause handling and the resume panel depend on it.
    /// </summary>
    public bool PlayerInGame { get { return GameReady && ((GameManager.LoadedLevel != "Title" || (GameManager.LoadedLevel == "Title" && Stats.bTutorial)) && (GameManager.LoadedLevel != "GameInitializer" && GameManager.LoadedLevel != "Fuck") && (GameManager.LoadedLevel != "CloudConflict")); } }
    public bool InClementsQuest { get { return GameManager.LoadedLevel == "Fuck"; } }

    private float GLOBAL_CLOUD_PUSH_INTERVAL = 60f;

    /// <summary>
    /// Filled after startup's cloud sync; DoGlobalDataSync also stores its freshly generated local
    /// table here.
    /// </summary>
    private Hashtable lastGlobalCloudData = new Hashtable();
    private float globalCloudPushTimer = 0f;

    public delegate void PostLoadDelegate();
    /// <summary>
    /// One-shot callback set by Reload; whichever load callback runs invokes it once and then
    /// clears it.
    /// </summary>
    private PostLoadDelegate PostLoadDelegateInst;

    public static string TwitterBaseURL = "https://twitter.com/intent/tweet?text=";

    public static CoreStuff Instance
    {
        get 
        {
            if (_instance == null)
                Debug.Log("Attempting to get null CoreStuff!");
            return _instance; 
        }
    }

    /// <summary>
    /// Read-once accessor: each get returns a copy and clears the stored table, so a second read
    /// with no new set yields an empty table. The setter keeps the caller's reference, so that
    /// clear also empties the caller's table.
    /// </summary>
    public Hashtable LatestSyncCloud
    {
        get
        { 
            Hashtable temp = new Hashtable(latestSyncCloud);
            latestSyncCloud.Clear();
            return temp;
        }
        set
        {
            latestSyncCloud = value;
        }
    }

    /// <summary>
    /// Same read-and-clear behaviour as LatestSyncCloud, for the local side.
    /// </summary>
    public Hashtable LatestSyncLocal
    {
        get
        { 
            Hashtable temp = new Hashtable(latestSyncLocal);
            latestSyncLocal.Clear();
            return temp;
        }
        set
        {
            latestSyncLocal = value;
        }
    }

    void OnDestroy()
    {
        _instance = null;
        infoObjects = null;
    }

    void Awake()
    {
        GameLoaded = false;
        GameReady = false;
        // Keeps this object, and the info objects later parented under it, alive across scene
        // loads.
        DontDestroyOnLoad(gameObject);
        _instance = this;
        Platform.SetPlatform();
        
        // the cloud sync manager should be platform agnostic
        cloudSync = new CloudSyncManager();
        
        StartCoroutine( StartupSequence() );
    }
    
    /// <summary>
    /// Each step waits for the previous one. The load callbacks run before GameLoaded is set,
    /// PostLoad finishes before purchases are initialised, and GameReady (and so PlayerInGame)
    /// stays false until the optional cloud sync has completed.
    /// </summary>
    private IEnumerator StartupSequence()
    {
        // init our Player Details
        yield return StartCoroutine( Platform.Init( null ) );
        
        // then load our achievements
        yield return StartCoroutine( Platform.Load( OnPlatformLoadSuccess,OnPlatformLoadFailure  ) );
        GameLoaded = true;

        //So we can finish the PostLoad functions in sequence already in progress        
        yield return StartCoroutine( PostLoad() );
        IAPManager.Init();
        
        // then perform our cloud sync
        if( Platform.HasCloudSaves() && !Stats.IgnoreCloudSave )
        {
            yield return StartCoroutine( DoGlobalDataSync() );
            // Regenerated after the sync, because the merge may have written values back through
            // Stats.SerializeString.
            lastGlobalCloudData = cloudSync.GenerateGlobalSaveData();
        }
        GameReady = true;
    }
    
    /// <summary>
    /// OptionalDelegate runs after the load callback has passed data to the save system, on failure
    /// as well as on success; calling Reload again before that callback replaces the pending
    /// delegate.
    /// </summary>
    public void Reload( PostLoadDelegate OptionalDelegate = null )
    {
        PostLoadDelegateInst = OptionalDelegate;

        StartCoroutine( Platform.Load( OnPlatformLoadSuccess, OnPlatformLoadFailure ) );
    }
    
    public IEnumerator DoGlobalDataSync()
    {
        // first try and pull our global cloud data
        Hashtable cloudTable = null; 
        // Stays null until one of the two pull callbacks runs; the loop below polls it once per
        // frame, so this coroutine blocks until the pull reports success or failure.
        bool? proceed = null;
        StartCoroutine( cloudSync.PullGlobalData( ( Hashtable cloudData ) => {
            cloudTable = cloudData;
            proceed = true;            
        }, ( string failureReason ) => {
            Debug.Log( "pull global data failed: " + failureReason );
            proceed = false;
        }));
        
        // pause until this is satisfied
        while( null == proceed )
        {
            yield return null;
        }
        
        // A failed pull, or a success that hands back null, leaves cloudTable null, and then
        // nothing is pushed.
        if( null != cloudTable )
        {
            // -- then, we push our local global data
            // first, generate and merge our local global data with the cloud
            string pushString = string.Empty;
            
            Debug.Log("generate local global save");
            Hashtable localTable = cloudSync.GenerateGlobalSaveData();
            lastGlobalCloudData = localTable;
           Debug.Log("complete generate local global save");
            // An empty cloud table means there is no earlier cloud save, so the local table is
            // pushed unchanged; otherwise the merged table is both applied locally and pushed.
            if( cloudTable.Keys.Count > 0 )
            {
                Debug.Log( "Cloud data found! Merging.." );
                Hashtable mergedTable = cloudSync.MergeGlobalData( localTable, cloudTable );
                Debug.Log("post merge global data");
                // Every key of the merged table must be a string, or the cast throws.
                System.Collections.Generic.List<string> mergedKeys = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<string>( mergedTable.Keys ));
                Debug.Log("post cast to list");
                for ( int hashCounter = 0; hashCounter < mergedKeys.Count; hashCounter++)
                {
                    string key = mergedKeys[hashCounter];
                    string val = (string)mergedTable[key];
                    // Applies each merged pair to local data; each value must also be a string, or
                    // the cast above throws.
                    Stats.SerializeString( key, ref val, true );
                }

                // The push below passes -1 as the slot, where PushCloudSaveSlot passes a real save
                // slot index.
                pushString = PreviewLabs.SaveSystem.Serialize( mergedTable );
            }
            else
            {
                Debug.Log( "No cloud data found, creating new cloud data!") ;
                pushString = PreviewLabs.SaveSystem.Serialize( localTable );
            }

            
            // now push that data!
            yield return StartCoroutine( Platform.PushCloudSave( pushString, -1, () => { Debug.Log("Save Global to cloud success!"); }, ( string failureString ) => { Debug.Log( failureString ); }) );
        }
        else
        {
            Debug.Log("Error pulling save data, not pushing..");
        }
    }

    public static bool IsOculusConnected()
    {
        return false;
    }

    public static bool IsOculusEnabled()
    {
        return IsOculusConnected() && UnityEngine.VR.VRSettings.enabled;
    }

    public static bool IsViveSupported()
    {
        bool bViveSupported = false;

        return bViveSupported;
    }

    public static bool IsViveConnected()
    {

        bool bIsViveConnected = false;

        return bIsViveConnected;

    }

    public static bool IsViveEnabled()
    {
        return IsViveConnected() && UnityEngine.VR.VRSettings.enabled;
    }

    public static bool bCachedVREnabled = false;
    public static bool bCachedVRConnected = false;
    /// <summary>
    /// Frame countdown that Update decrements; the VR checks recompute only when it reads 500 or 0.
    /// From startup, that means the first frame's checks and the checks on the 501st frame. After
    /// that the counter goes negative and the cached values stay fixed until EnableVR resets it to
    /// 0.
    /// </summary>
    public static int UpdateVREnabledCache = 500;
    
    /// <summary>
    /// Resetting the countdown to 0 makes the two calls below refresh both cached values at once.
    /// The next Update refreshes them once more before the counter drops below 0.
    /// </summary>
    public static void EnableVR( bool bEnabledNow )
    {
        UnityEngine.VR.VRSettings.enabled = bEnabledNow;
        
        UpdateVREnabledCache = 0;
        
        IsVRConnected();
        IsVREnabled();
    }
    
	public static bool IsVRConnected()
	{
		if( UpdateVREnabledCache == 0 || UpdateVREnabledCache == 500 ) // initial state was not updating
		{
			bool bConnected = IsOculusConnected() || IsViveConnected() || false;
			
			Debug.LogError( "IsVRConnected() " + bConnected);
			bCachedVRConnected = bConnected;
		}

		return bCachedVRConnected;
	}

	public static bool IsVREnabled()
	{
		if(UpdateVREnabledCache == 0 || UpdateVREnabledCache == 500) // initial state was not updating
		{
			bool bEnabled = IsOculusEnabled() || IsViveEnabled() || false;
			
			Debug.LogError( "IsVREnabled() " + bEnabled);
			bCachedVREnabled = bEnabled;
		}
		
		return bCachedVREnabled;
	}
    
    void OnPlatformLoadSuccess( string loadstring )
    {
        // With VR enabled, the 3D world ends up on: it is toggled off and on again if it is
        // already active, or toggled on once if not. Without VR, an active 3D world is toggled
        // off.
        if(IsVREnabled())
        {
            if(null != OptionsInst&&null!=OptionsInst.ThreeDeeWorld)
            {
               //Turn reset view on and off to get entire scene to render to iPhones for VR
                if(OptionsInst.ThreeDeeWorld.activeInHierarchy)
                    OptionsInst.Toggle3D();
                OptionsInst.Toggle3D();

            }
        }
        else
        {
            if(null != OptionsInst&&null!=OptionsInst.ThreeDeeWorld)
            {
                if(OptionsInst.ThreeDeeWorld.activeInHierarchy)
                    OptionsInst.Toggle3D();

            }

        }
        // serialize our data 
        PreviewLabs.SaveSystem.OnLoadSuccess( loadstring );
        
        if (PostLoadDelegateInst!=null)
        {
            PostLoadDelegateInst();
            PostLoadDelegateInst = null;
        }
    }
    
    void OnPlatformLoadFailure( string failureReason )
    {
        Debug.LogWarning( "Platform Load Failure: " + failureReason );
        // A failed load still goes through the save system's load path, with null as the data, so
        // startup continues without saved data.
        PreviewLabs.SaveSystem.OnLoadSuccess( null );
        //Reset in case of reset on new profile
        if (PostLoadDelegateInst!=null)
        {
            PostLoadDelegateInst();
            PostLoadDelegateInst = null;
        }
    }
    
    IEnumerator PostLoad()
    {
        // The yield below gives the spawned objects one frame before settings are loaded.
        SpawnCoreObjects();
        
        yield return null;
        
        Stats.LoadSettings();
        
        achievementSystem = new AchievementSystem();
        
        // now that we are running the save system, we should attempt to merge old data, if it exists
        PreviewLabs.SaveSystem.MergeOldData();
        
        // this must be called only after all data available has been loaded so that we can set the players latestAchivementCount properly
        // sets the players achievements so that any completed will be reported in the backlog
        achievementSystem.InitializeProgress( false );
        
        Platform.DecorateAchievements( achievementSystem );
        
        // Volume loads a frame later through its own coroutine, so PostLoad returns without
        // waiting for it.
        StartCoroutine( WaitFrameToLoadVolume() );
    }
    
    void SpawnCoreObjects()
    {
        // Each info prefab is cloned and parented to this object, so the copies share its
        // persistence across scene loads.
        foreach( GameObject obj in infoObjects )
        {
            GameObject newObj = Instantiate( obj ) as GameObject;
            newObj.transform.parent = this.gameObject.transform;
        }
    }
    
    IEnumerator WaitFrameToLoadVolume()
    {
        yield return null;
        
        Stats.LoadVolume( false );
    }
    
    void Update()
    {
        // The checks run before the decrement, so when the counter is 0 they refresh before it
        // goes negative.
        IsVREnabled();
        IsVRConnected();
        
        UpdateVREnabledCache--;
    }

    private float previousTimeScale = 1.0f;
    public void OnSystemPaused()
    {
        if( PlayerInGame )
        {            
            Debug.Log("PAUSED");
            // The current scale is kept so that unpausing restores it; both pause and unpause act
            // only while PlayerInGame is true.
            previousTimeScale = Time.timeScale;
            Time.timeScale = 0;
        }
    }

    public void OnSystemUnpaused()
    {
        if( PlayerInGame )
        {
            Debug.Log("UNPAUSED");               
            Time.timeScale = previousTimeScale;
        }
    }

    void OnApplicationPause( bool paused )
    {
        if( paused ) OnPushedToBackground(); else OnResumeFromBackground();
    }

    public void OnPushedToBackground()
    {
        Debug.Log("PUSHED TO BACKGROUND");
        AudioListener.pause = true;        
    }

    public void OnResumeFromBackground()
    {
        Debug.Log("RESUME FROM BACKGROUND");
        //We always resume for mobile.
        AudioListener.pause = false;

        //Only allow pausing on certain conditions
        bool bLoadCredits= (Application.loadedLevelName == "Credits");
        // Audio always resumes. The game is paused and the resume panel shown only when cloud
        // saves are active, during gameplay outside the tutorial, with player one alive, and not
        // on the Credits level.
        if (Platform.HasCloudSaves() && !Stats.IgnoreCloudSave)
        {
            if( Instance.PlayerInGame && 
               !Stats.bTutorial &&
               Stats.PlayerOneAlive() && 
               !bLoadCredits )
            {
                Debug.Log("Testing cloud saves!");
                TryPause();
                GameManager.resumePanel.SetActive( true );
            }
            
            
        }
        
    }

    /// <summary>
    /// Either pause component may be present; each one found is asked to pause.
    /// </summary>
    public void TryPause()
    {
        if (Pause.Inst!=null)
        {
            Pause.Inst.TryPause();
        }
        if( PauseOnRoad.Inst != null )
        {
            PauseOnRoad.Inst.TryPause();
        }
    }

    // ################################
    // ACCESSORS
    // ################################
    public void IncrementAchievement( AchievementManager.EAchievementNames achievement )
    {
        // These achievement wrappers log any exception instead of passing it to the caller; the
        // getters fall back to a new OrganTrailAchievement or to 0.
        try {
            achievementSystem.UpdateProgress( achievement );
		}
		catch( Exception exception ) {
            Debug.LogError( "Threw an exception trying to increment achievement " + achievement + ":\n" + ( exception == null ? "Null exception!" : exception.ToString() ) );
		}
    }
    
    public void ResetAchievement( AchievementManager.EAchievementNames achievement, bool bForce = false )
    {
        try {
            achievementSystem.ResetProgress( achievement, bForce );
        } catch( Exception exception ) {
            Debug.LogError( "Threw an exception trying to reset achievement " + achievement + ":\n" + ( exception == null ? "Null exception!" : exception.ToString() ) );
        }
    }
    
    public OrganTrailAchievement GetAchievement( AchievementManager.EAchievementNames achievement )
    {
        try {
            return achievementSystem.GetAchievementData( achievement );
		}
		catch( Exception exception ) {
            Debug.LogError( "Threw an exception trying to get achievement " + achievement + ":\n" + ( exception == null ? "Null exception!" : exception.ToString() ) );
		}
		
        return new OrganTrailAchievement();
    }
    
    public int GetAchievementProgress( AchievementManager.EAchievementNames achievement )
    {
        try {
            return achievementSystem.GetProgress( achievement );
		}
		catch( Exception exception ) {
			Debug.LogError( "Threw an exception trying to get progress for achievement " + achievement + ":\n" + ( exception == null ? "Null exception!" : exception.ToString() ) );
		}
		
		return 0;
    }
    
    public void UpdateAchievementWithNetDataPercent( object PlatformDecoratedAchievementID, float PercentCompleted  )
    {
        try {
            achievementSystem.UpdateAchievementWithNetDataPercent( PlatformDecoratedAchievementID, PercentCompleted );
        } catch( Exception exception ) {
            Debug.LogError( "Threw an exception trying to sync achievement progress " + PlatformDecoratedAchievementID + ":\n" + ( exception == null ? "Null exception!" : exception.ToString() ) );
        }
    }

    private Coroutine testSlotCoroutine;
    public void TestSlotConflict( int slotIndex, Action<bool, Hashtable, Hashtable> OnComplete )
    {
        // if there's an ongoing cloud pull, interrupt it because we want to use it to check our slot immediately!
        Platform.ForceStopCloudPull();
        
        // An earlier slot test that is still running is stopped, so only the latest request
        // reaches its OnComplete.
        if( testSlotCoroutine != null )
            StopCoroutine( testSlotCoroutine );
        
        testSlotCoroutine = StartCoroutine( cloudSync.PullSaveDataOnFileSelect( slotIndex, OnComplete ) );
    }
    
    public void SaveGame( string localOutput, Action OnSuccess, Action< string > OnFailure, bool saveToCloud = false )
    {
        // always save locally
        StartCoroutine( Platform.Save( localOutput, Time.unscaledTime, OnSuccess, OnFailure ) );
        
        // attempt to perform our cloud push
        if( Platform.HasCloudSaves() && !Stats.IgnoreCloudSave && saveToCloud )
        {
            // Only the current save slot is pushed, and only when the caller asks for it and cloud
            // saving is available and not ignored.
            PushCloudSaveSlot( Stats.CurrentSaveSlot );
        }
    }
    
    public void PushCloudSaveSlot( int saveSlot )
    {
        Debug.Log("Push Cloud Save: " + saveSlot );
        
        // Builds the slot's table, serializes it and starts the push without waiting; success and
        // failure are only logged.
        Hashtable saveSlotTable = cloudSync.GenerateLocalSaveSlotData( saveSlot );
        string saveSlotString = PreviewLabs.SaveSystem.Serialize( saveSlotTable );
        
        StartCoroutine( Platform.PushCloudSave( saveSlotString, saveSlot, () => { Debug.Log("Cloud Save Success!"); }, ( string failureReason ) => { Debug.Log( failureReason ); } ) );
    }
}
