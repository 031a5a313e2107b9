/// <summary>
/// The road's enums. A landmark's id is its number on the map; Default stands for no landmark.
/// </summary>
public enum eLandmark
{
    Default = -1,
    /// <summary>
    /// WashingtonDC is 0 and each Landmark member counts up by one, so Landmark41 is 41.
    /// </summary>
    WashingtonDC = 0,
    Landmark1, Landmark2, Landmark3, Landmark4, Landmark5, Landmark6, Landmark7, Landmark8, Landmark9, Landmark10,
    Landmark11, Landmark12, Landmark13, Landmark14, Landmark15, Landmark16, Landmark17, Landmark18, Landmark19, Landmark20,
    Landmark21, Landmark22, Landmark23, Landmark24, Landmark25, Landmark26, Landmark27, Landmark28, Landmark29, Landmark30,
    Landmark31, Landmark32, Landmark33, Landmark34, Landmark35, Landmark36, Landmark37, Landmark38, Landmark39, Landmark40,
    Landmark41
}

public enum eMoveState { Calculate, Delay, EarlyMessage, Moving, Message }

/// <summary>
/// CityPanel.Visit moves Arrived on to ArrivedAndAfterMessages and saves before it shows the
/// arrival message.
/// </summary>
public enum eLocationState { NotAtCity, Arrived, ArrivedAndAfterMessages, Leaving, Left }

public enum eWeather { Normal, Rain, Blizzard, Sand, Heat, Fog }

public enum eWeatherSide { East, Central, West }

/// <summary>
/// ApocoBackground casts a stored int to this and plays the animation of the member's name, so
/// renaming a member changes the animation asked for.
/// </summary>
public enum eBackgroundType { Plains, Forest, Desert, Snow, City, Ruins, Swamp, Mountains, Coast, Wasteland }

public enum ePace { Slow, Normal, Fast }

public enum eRation { Small, Normal, Large }

public enum eTimeChange { Normal, City }

public enum eCondition { Healthy, Sick, PassedOut, Dead }

/// <summary>
/// ApplyPendingEvent acts on Generic, Sickness and Weather; any other kind just returns the pending
/// message.
/// </summary>
public enum eEvent { Generic, Sickness, Weather, Combat, POI, Tombstone }

public enum eResource { Money, Tire, Battery, Muffler }

public enum eGunType { Pistol, Shotgun, Rifle }
