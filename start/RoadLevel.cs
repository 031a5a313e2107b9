/*
 * Registers the Road and Fording levels and builds their scenes, along with the popups and info
 * objects that CoreLevel turns into prefabs. BuildRoad hangs the road scene off a GPS:
 * backgrounds, scrolling sprites with a road zombie, the road and menu panel managers, and the
 * travel choice panel. The travel panel's map icons must exist before the landmarks are built.
 * Each of the 22 names becomes one Landmark, whose links, distances, flags, weather side and
 * background are all derived from its id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The road and fording levels, and the road's data: events, car upgrades, techniques, modifiers.
/// </summary>
public static class RoadLevel
{
    // The map: from the start (id 0) one route to Safe Haven (id 20); Rust Creek also leads by
    // way of Old Quarry (id 21), a stop that only the map choice takes.
    static readonly string[] Names = { "Washington DC", "Rust Creek", "Raider Pass", "Miller's Ford", "Glow Fields", "Ashburg", "Dead Oak", "Cinder Flats", "Port Hollow", "Bone Ridge", "Gray Lake", "Ironton", "Broken Bridge", "Dust Bowl", "Red Rock", "Vulture Gap", "Crater Basin", "Last Stand", "Salt Plains", "Windy Pass", "Safe Haven", "Old Quarry" };
    /// <summary>
    /// A landmark's city, fording, chase and radiation flags come from whether its id is in these
    /// four lists. No id is in two lists, and Old Quarry (21) is in none.
    /// </summary>
    static readonly int[] Cities = { 0, 1, 5, 8, 11, 14, 17, 20 };
    static readonly int[] Fordings = { 3, 12 };
    static readonly int[] Chases = { 2, 15 };
    static readonly int[] Radiated = { 4, 16 };

    public static void Register()
    {
        Engine.RegisterLevel("Road", BuildRoad);
        Engine.RegisterLevel("Fording", BuildFording);
    }

    static void BuildRoad()
    {
        Transform root = Scene.Object("RoadRoot").transform;
        GPS gps = Scene.Add<GPS>(root);
        // The list has a Count of 8, but every slot is null until clips are set.
        gps.roadTracks = new List<AudioClip>(new AudioClip[8]);
        gps.popUpPrefab = Engine.Prefab(MenuMessagePopup());
        gps.popUpPromptPrefab = Engine.Prefab(PopupPrompt());
        gps.cityPanel = Scene.Add<CityPanel>(root);
        Scene.Add<PauseOnRoad>(root);

        // These same two backgrounds, the backdrop with bRoad false and the road with bRoad true,
        // are later handed to the travel panel.
        gps.backdrop = Background(root, false);
        gps.road = Background(root, true);
        WeatherBackground weather = Scene.Add<WeatherBackground>(root);
        // The two weather sprites sit 1024 units apart along x.
        weather.spritePrefabs = new[] { Sprite("Weather1", weather.transform, 0), Sprite("Weather2", weather.transform, 1024) };
        ScrollingBackground scrolling = Scene.Add<ScrollingBackground>(root);
        RoadZombie zombie = Scene.Add<RoadZombie>(scrolling.transform);
        zombie.gameObject.AddComponent<PackedSprite>();
        // The zombie starts 600 units along x inside the scrolling background, with a 32 by 64
        // collider. It is listed as one of the scrolling sprite prefabs beside the road sprite,
        // while the run-over collider below is 96 by 48.
        zombie.gameObject.AddComponent<Collider>().size = new Vector3(32, 64, 1);
        zombie.transform.localPosition = new Vector3(600, 0, 0);
        scrolling.spritePrefabs = new[] { Sprite("RoadSprite", scrolling.transform, 0), zombie.gameObject };
        Scene.Add<RunOverCollider>(root).gameObject.AddComponent<Collider>().size = new Vector3(96, 48, 1);

        gps.RoadPanelManager = Scene.Add<BetterPanelManager>("RoadPanelManager", root);
        gps.roadPanel = Scene.Add<RoadPanel>(gps.RoadPanelManager.transform);
        gps.roadPanel.partyText = Scene.Text("PartyText", gps.roadPanel.transform);
        gps.roadPanel.suppliesText = Scene.Text("SuppliesText", gps.roadPanel.transform);
        // Button handlers are named by strings such as "AskToStop" and "CloseMenu", so the
        // compiler does not check that those methods exist on their targets.
        Scene.Button("Stop", gps.roadPanel.transform, gps, "AskToStop", "Stop");
        // The menu panel manager starts hidden under the road panel manager. Inside it, the party
        // panel is shown first and the map panel is hidden.
        gps.MenuPanelManager = Scene.Add<BetterPanelManager>("MenuPanelManager", gps.RoadPanelManager.transform, false);
        gps.menuPanel = gps.MenuPanelManager.gameObject;
        GameObject party = Scene.Object("PartyPanel", gps.menuPanel.transform);
        Scene.Button("Continue", party.transform, gps.roadPanel, "CloseMenu", "Continue");
        GameObject map = Scene.Object("MapPanel", gps.menuPanel.transform, false);

        TravelChoicePanel travel = TravelPanel(gps, party, map);
        gps.travelPanel = travel.gameObject;
        // TravelPanel must run first, because Landmark looks up the Icons child of
        // travel.mapSprite. Enumerable.Range yields ids 0 to 21 in order, so each landmark's index
        // in the list equals its landmarkID.
        gps.Landmarks = Enumerable.Range(0, Names.Length).Select(id => Landmark(id, travel)).ToList();
    }

    static ApocoBackground Background(Transform root, bool bRoad)
    {
        ApocoBackground background = Scene.Add<ApocoBackground>(root);
        background.gameObject.AddComponent<PackedSprite>();
        background.bRoad = bRoad;
        return background;
    }

    static GameObject Sprite(string name, Transform parent, float x)
    {
        PackedSprite sprite = Scene.Add<PackedSprite>(name, parent);
        sprite.transform.localPosition = new Vector3(x, 0, 0);
        return sprite.gameObject;
    }

    static TravelChoicePanel TravelPanel(GPS gps, GameObject party, GameObject map)
    {
        // The travel panel is created hidden under the menu panel. It shares the road panel, both
        // panel managers and both backgrounds built in BuildRoad.
        TravelChoicePanel travel = Scene.Add<TravelChoicePanel>(gps.menuPanel.transform, false);
        travel._mainPanelManager = gps.RoadPanelManager;
        travel._roadPanel = gps.roadPanel.gameObject;
        travel._menuPanelManager = gps.MenuPanelManager;
        travel._partyPanel = party;
        travel._mapPanel = map;
        travel.backdrop = gps.backdrop;
        travel.road = gps.road;
        travel.PixelLinePrefab = Engine.Prefab(Scene.Add<PixelLine>().gameObject);
        // A scene's list field is loaded empty, never null.
        travel.lines = new List<PixelLine>();

        // Campaign holds the map with its Icons child, the name and info texts, and the Embark and
        // ViewMap buttons. Endless holds two route choices, each with a name, an info text and a
        // Go button, plus the Tweet button.
        travel.Campaign = Scene.Object("Campaign", travel.transform);
        travel.mapSprite = Scene.Object("MapSprite", travel.Campaign.transform);
        Scene.Object("Icons", travel.mapSprite.transform);
        travel.nameTxt = Scene.Text("NameText", travel.Campaign.transform);
        travel.infoTxt = Scene.Text("InfoText", travel.Campaign.transform);
        Scene.Button("Embark", travel.Campaign.transform, travel, "Embark", "Embark");
        Scene.Button("ViewMap", travel.Campaign.transform, travel, "ViewMap", "View map");

        travel.Endless = Scene.Object("Endless", travel.transform);
        travel.endlessNameTxt1 = Scene.Text("EndlessName1", travel.Endless.transform);
        travel.endlessInfoTxt1 = Scene.Text("EndlessInfo1", travel.Endless.transform);
        Scene.Button("EndlessRoute1", travel.Endless.transform, travel, "EndlessRoute1", "Go");
        travel.endlessNameTxt2 = Scene.Text("EndlessName2", travel.Endless.transform);
        travel.endlessInfoTxt2 = Scene.Text("EndlessInfo2", travel.Endless.transform);
        Scene.Button("EndlessRoute2", travel.Endless.transform, travel, "EndlessRoute2", "Go");
        travel.twitterButton = Scene.Button("Tweet", travel.Endless.transform, travel, "Tweet", "Tweet").gameObject;
        return travel;
    }

    /// <summary>
    /// Each stop leads to the next (Rust Creek also to Old Quarry, which leads to Miller's Ford):
    /// 40 miles to the first, 200 to the second, 360 to the last, 320 by way of the quarry, 300
    /// otherwise.
    /// </summary>
    static Landmark Landmark(int id, TravelChoicePanel travel)
    {
        // Safe Haven (20) gets an empty array, so it is the only landmark with no destinations.
        // For example, Rust Creek to Miller's Ford is 200 + 300 = 500 by Raider Pass but 320 + 300
        // = 620 by Old Quarry. The whole main route from 0 to 20 is 40 + 200 + 17 × 300 + 360 =
        // 5700.
        int[] next = id == 1 ? new[] { 2, 21 } : id == 21 ? new[] { 3 } : id < 20 ? new[] { id + 1 } : new int[0];
        UIButton icon = Scene.Button("Location" + id, travel.mapSprite.transform.FindChild("Icons"), travel, "Location" + id, Names[id]);
        // Icons step 40 along x and cycle through y values of 0, 20 and 40 by id % 3; for example,
        // id 5 sits at (200, 40). Old Quarry is placed by hand at (60, -40), near Rust Creek at
        // (40, 20), instead of the formula's (840, 0).
        icon.transform.localPosition = id == 21 ? new Vector3(60, -40, 0) : new Vector3(id * 40, id % 3 * 20, 0);
        // weatherSide is id % 21 / 7 using integer division: ids 0–6 give 0, 7–13 give 1, 14–20
        // give 2, and 21 wraps to 0. background is id % 10, so ids 3 and 13 share a value, 20 gets
        // 0 and 21 gets 1.
        return new Landmark
        {
            Name = Names[id],
            landmarkID = (eLandmark)id,
            destinations = next.Select(n => new LandmarkDestination { landmarkID = (eLandmark)n, distance = id == 0 ? 40 : id == 19 ? 360 : id == 1 ? (n == 21 ? 320 : 200) : 300 }).ToArray(),
            bCity = Cities.Contains(id),
            bFording = Fordings.Contains(id),
            bChased = Chases.Contains(id),
            bRadiated = Radiated.Contains(id),
            weatherSide = (eWeatherSide)(id % 21 / 7),
            bigMapIcon = icon.gameObject,
            background = (eBackgroundType)(id % 10),
        };
    }

    static void BuildFording()
    {
        // The merc panel sits under the fording panel manager with the shared FordingState and a
        // hidden driving panel. Its Agree button calls Agree on the merc panel.
        FordingState state = Scene.Add<FordingState>();
        BetterPanelManager manager = Scene.Add<BetterPanelManager>("FordingPanelManager");
        MercPanel merc = Scene.Add<MercPanel>(manager.transform);
        merc.agreeButton = Scene.Button("Agree", merc.transform, merc, "Agree", "Agree");
        merc.fordingState = state;
        merc.fordingPanelManager = manager;
        merc.drivingPanel = Scene.Object("DrivingPanel", manager.transform, false);
    }

    /// <summary>
    /// The road's message popup, also GPS's: the message is the text of the button that closes it.
    /// </summary>
    public static GameObject MenuMessagePopup()
    {
        // Each call builds a new object, so GameManager and GPS each get their own prefab of this
        // popup.
        RoadPopup popup = Scene.Add<RoadPopup>();
        // The BTButton gets no label. Its spriteText becomes the popup's messageText, so clicking
        // the shown message is what calls Close.
        popup.messageText = Scene.Button<BTButton>("Spr_Message", popup.transform, popup, "Close").spriteText;
        return popup.gameObject;
    }

    static GameObject PopupPrompt()
    {
        // The prompt text is a separate text object, and Yes and No call the prompt's methods of
        // those names.
        RoadPopupPrompt prompt = Scene.Add<RoadPopupPrompt>();
        prompt.message = Scene.Text("PromptText", prompt.transform);
        Scene.Button("Yes", prompt.transform, prompt, "Yes", "Yes");
        Scene.Button("No", prompt.transform, prompt, "No", "No");
        return prompt.gameObject;
    }

    public static GameObject TimePopup()
    {
        TimePopup popup = Scene.Add<TimePopup>();
        // TimePopup.Start writes "N hours pass." into this text from its hours field. OK calls
        // Close, which advances time one hour at a time and then saves.
        popup.messageText = Scene.Text("TimeText", popup.transform);
        Scene.Button("TimeOk", popup.transform, popup, "Close", "OK");
        return popup.gameObject;
    }

    public static List<GameObject> InfoPrefabs()
    {
        List<GameObject> prefabs = new List<GameObject>();
        // Four info objects are built in a fixed order: combat training with three techniques, car
        // upgrades, endless modifiers and map events. CoreLevel appends them to CoreStuff's
        // infoObjects.
        CombatTraining training = Scene.Add<CombatTraining>();
        training.List = new[] { new CombatTech { name = "Headshots" }, new CombatTech { name = "Quick Reload" }, new CombatTech { name = "Steady Aim" } };
        prefabs.Add(training.gameObject);
        CarUpgrades upgrades = Scene.Add<CarUpgrades>();
        // Seven upgrades over four slots: two Front, three Bottom, one Top and one Misc.
        upgrades.Upgrades = new[]
        {
            new CarUp { name = "Fog Lights", slot = eCarSlot.Front },
            new CarUp { name = "V6 Engine", slot = eCarSlot.Front },
            new CarUp { name = "Snow Tires", slot = eCarSlot.Bottom },
            new CarUp { name = "Rain Tires", slot = eCarSlot.Bottom },
            new CarUp { name = "Offroad Tires", slot = eCarSlot.Bottom },
            new CarUp { name = "Solar Panel", slot = eCarSlot.Top },
            new CarUp { name = "Air Freshener", slot = eCarSlot.Misc },
        };
        prefabs.Add(upgrades.gameObject);
        EndlessModifiers modifiers = Scene.Add<EndlessModifiers>();
        modifiers.Modifiers = new[] { new EndlessModifier { name = "Closer Landmarks" }, new EndlessModifier { name = "No Fording" } };
        prefabs.Add(modifiers.gameObject);
        MapEvents events = Scene.Add<MapEvents>();
        // Only the two Generic events carry an Amount (-10 and 5) and a {0} slot in their text.
        // The Weather event carries Blizzard and the Combat event the name "BanditBus", while the
        // Sickness text is a bare word, not a sentence.
        events.Events = new[]
        {
            new MapEvent { Text = "{0} twisted an ankle.", EventKind = eEvent.Generic, Amount = -10 },
            new MapEvent { Text = "{0} got some sleep in the back seat.", EventKind = eEvent.Generic, Amount = 5 },
            new MapEvent { Text = "dysentery", EventKind = eEvent.Sickness },
            new MapEvent { Text = "A blizzard rolls in.", EventKind = eEvent.Weather, Weather = eWeather.Blizzard },
            new MapEvent { Text = "Bandits block the road!", EventKind = eEvent.Combat, Combat = "BanditBus" },
            new MapEvent { Text = "You spot an abandoned gas station. Scavenge it?", EventKind = eEvent.POI },
        };
        prefabs.Add(events.gameObject);
        return prefabs;
    }
}
