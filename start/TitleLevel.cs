/*
 * Builds the title level's objects in code and registers that build under the name "Title". It
 * also builds GameManager's persistent panels when given a GameManager. Panels start hidden, and
 * the title level's panels share one BetterPanelManager. Moving between panels goes through
 * PanelButton components, each set up here with a next panel, a dismiss flag and objects to
 * enable. The other buttons call a method on their script by name, and one string serves as that
 * button's object name, label and method. Build runs inside Engine.LoadLevel, which wakes the new
 * objects only after Build returns, so no Awake or OnEnable sees a half-set field.
 */
using UnityEngine;

/// <summary>
/// The title level (its panel manager with the title, difficulty, skin, car pick and extras panels,
/// and the high score screen) and GameManager's persistent panels.
/// </summary>
public static class TitleLevel
{
    /// <summary>
    /// Registering again under the same name replaces the earlier builder, and
    /// Engine.LoadLevel("Title") only finds it once this has run.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterLevel("Title", Build);
    }

    static void Build()
    {
        // A root object with no parent; every title panel is parented to it, and the scripts that
        // switch panels are handed it further down.
        BetterPanelManager manager = Scene.Add<BetterPanelManager>("TitlePanelManager");
        Transform m = manager.transform;
        // Shown by PanelStartFromBegining when the level starts.
        UIPanel title = Panel("3_TitlePanel", m);
        // Panel<T> names each object after its script type, so these objects are
        // "DifficultyPanel", "CoopExplain", "CarPickPanel" and "Extras", each also given a
        // UIPanel.
        DifficultyPanel difficulty = Panel<DifficultyPanel>(m);
        CoopExplain coop = Panel<CoopExplain>(m);
        UIPanel skin = Panel("SkinPanel", m);
        CarPickPanel carPick = Panel<CarPickPanel>(m);
        UIPanel carHelp = Panel("CarHelpPanel", m);
        Extras extras = Panel<Extras>(m);

        // Default dismiss is true, so pressing Campaign dismisses the title and brings in the
        // difficulty panel.
        PanelButton(title.transform, "Campaign", difficulty.GetComponent<UIPanel>());
        PanelButton(title.transform, "Coop", coop.GetComponent<UIPanel>());
        PanelButton(title.transform, "Extras", extras.GetComponent<UIPanel>());
        // With no next panel and dismiss false, the title stays up and the GameManager object
        // passed in is simply enabled over it.
        PanelButton(title.transform, "Options", null, false, GameManager.options);
        PanelButton(title.transform, "Help", null, false, GameManager.helpMenu);
        // Each sprite object gets its PackedSprite before the script is added to the same object.
        Scene.Add<PackedSprite>("Halloween", title.transform).gameObject.AddComponent<Halloween>();
        Scene.Add<PackedSprite>("GrowShrinkSprite", title.transform).gameObject.AddComponent<GrowShrinkSprite>();
        // A null target and null method leave the button with an empty method name, so it calls
        // nothing itself; DisableButtonDEBUG is added beside it.
        Scene.Button("DisableButtonDEBUG", title.transform, null, null, "Debug").gameObject.AddComponent<DisableButtonDEBUG>();
        UIPanelManager start = Scene.Add<UIPanelManager>("PanelStartFromBegining");
        start.initialPanel = title;
        start.gameObject.AddComponent<PanelStartFromBegining>();

        // One chained assignment gives all four scripts the same BetterPanelManager built above.
        difficulty.PanelManager = coop.PanelManager = carPick.PanelManager = extras.panelManager = manager;
        // Difficulty and coop point at the same skin panel object.
        difficulty.skinPanel = coop.skinPanel = skin.gameObject;
        // Each button is named after, and calls, the same-named method on DifficultyPanel, e.g.
        // the "Easy" button calls DifficultyPanel.Easy.
        Buttons(difficulty.transform, difficulty, "Easy", "Normal", "Difficult", "Suicide");
        PanelButton(difficulty.transform, "Back", title);
        Buttons(coop.transform, coop, "LoadNext");
        // From the skin panel, OK moves on to car pick, and Back always returns to the difficulty
        // panel, including when the skin panel was reached from coop.
        PanelButton(skin.transform, "OK", carPick.GetComponent<UIPanel>());
        PanelButton(skin.transform, "Back", difficulty.GetComponent<UIPanel>());

        Transform c = carPick.transform;
        carPick.carHelpPanel = carHelp.gameObject;
        carPick.titleText = Scene.Text("CarName", c);
        carPick.carSprite = Scene.Add<PackedSprite>("CarSprite", c);
        // Buttons returns the buttons in the order of the names, so index 2 is the LoadNext button
        // and index 3 the Help button.
        UIButton[] carButtons = Buttons(c, carPick, "PrevCar", "NextCar", "LoadNext", "Help");
        carPick.okayButton = carButtons[2].gameObject;
        carPick.helpButton = carButtons[3].gameObject;
        // Stats and Locked are plain parent objects with no script; the bonus text, the three bars
        // and the locked text are built under them.
        carPick.statsObj = Scene.Object("Stats", c);
        carPick.bonusText = Scene.Text("Bonus", carPick.statsObj.transform);
        carPick.speedBar = Scene.Add<UIProgressBar>("Speed", carPick.statsObj.transform);
        carPick.durabilityBar = Scene.Add<UIProgressBar>("Durability", carPick.statsObj.transform);
        carPick.reliabilityBar = Scene.Add<UIProgressBar>("Reliability", carPick.statsObj.transform);
        carPick.lockedObj = Scene.Object("Locked", c);
        carPick.lockedText = Scene.Text("LockedText", carPick.lockedObj.transform);
        // Back from car pick returns to the skin panel, not to the difficulty panel.
        PanelButton(c, "Back", skin);
        PanelButton(carHelp.transform, "Back", carPick.GetComponent<UIPanel>());

        Transform e = extras.transform;
        // The skull panel comes from GameManager, not from this level.
        extras.skullPanel = GameManager.skullPanel;
        extras.titlePanel = title.gameObject;
        // Indices follow the name order: 1 ClementsQuest, 2 Skull, 3 Achievements, 6 Restore;
        // Credits, Tombstones and Leaderboards only call their methods and are not stored.
        UIButton[] extraButtons = Buttons(e, extras, "Credits", "ClementsQuest", "Skull", "Achievements", "Tombstones", "Leaderboards", "Restore");
        extras.ClementsQuestButton = extraButtons[1];
        extras.skullsButton = extraButtons[2];
        extras.achievementButton = extraButtons[3].gameObject;
        extras.restoreButton = extraButtons[6];
        // This button is built on its own because its label differs from its method name; its
        // SpriteText is then kept as the toggle's text.
        extras.HalloweenToggleButton = Scene.Button("HalloweenToggle", e, extras, "ToggleHalloween", "Halloween");
        extras.HalloweenToggleText = extras.HalloweenToggleButton.spriteText;
        extras.HalloweenToggleStatusText = Scene.Text("HalloweenStatus", e);
        extras.HalloweenUnlockText = Scene.Text("HalloweenUnlock", e, "Make progress on the Marathon achievement to unlock").gameObject;
        // The popup is built inactive and named "ItemPopup" after its type, with its title and
        // description preset; it is not woken until something activates it.
        ItemPopup popup = Scene.Add<ItemPopup>(e, false);
        popup.title = Scene.Text("PopupTitle", popup.transform, "Store");
        popup.desc = Scene.Text("PopupDesc", popup.transform, "Restoring purchases...");
        Buttons(popup.transform, popup, "Close");
        extras.storePopup = popup.gameObject;
        PanelButton(e, "Back", title);

        // Built active: its Awake hides it until GameManager.OpenHighScores shows it.
        HighScore scores = Scene.Add<HighScore>();
        Transform h = scores.transform;
        scores.title = Scene.Text("ScoreTitle", h);
        scores.names = Scene.Text("Names", h);
        scores.scores = Scene.Text("Scores", h);
        scores.message = Scene.Text("Message", h);
        // This calls GetOnlineScores and is built with an empty label.
        scores.onlineButton = Scene.Button("OnlineButton", h, scores, "GetOnlineScores");
        Buttons(h, scores, "ModeToggle", "Back");
        // The mode, online and navigation groups are built inactive, so the buttons under them get
        // no Awake until their group is activated.
        scores.modeSelect = Scene.Object("ModeSelect", h, false);
        // Index 4 of the six mode buttons is the Endless button.
        scores.endlessButton = Buttons(scores.modeSelect.transform, scores, "Easy", "Medium", "Hard", "Suicide", "Endless", "CloseMode")[4];
        scores.onlineSelect = Scene.Object("OnlineSelect", h, false);
        Buttons(scores.onlineSelect.transform, scores, "Local", "Online", "Friends", "CloseOnline");
        scores.onlineNav = Scene.Object("OnlineNav", h, false);
        // The array order matches the five fields assigned below it.
        UIButton[] nav = Buttons(scores.onlineNav.transform, scores, "BackHundred", "BackTen", "MyBest", "ForwardTen", "ForwardHundred");
        scores.backHundred = nav[0];
        scores.backTen = nav[1];
        scores.myBest = nav[2];
        scores.forwardTen = nav[3];
        scores.forwardHundred = nav[4];
    }

    /// <summary>
    /// Builds GameManager's persistent panels under it, each hidden until opened.
    /// </summary>
    public static void PersistentPanels(GameManager gm)
    {
        Transform g = gm.transform;

        // Options is inactive, so its children are built active but not woken until Options itself
        // is shown.
        Options options = Scene.Add<Options>(g, false);
        Transform o = options.transform;
        options.mainScreen = Scene.Object("Main", o);
        options.VolumeControl = Scene.Object("VolumeControl", options.mainScreen.transform);
        options.musicSlider = Scene.Add<UISlider>("Music", options.VolumeControl.transform);
        options.sfxSlider = Scene.Add<UISlider>("Sfx", options.VolumeControl.transform);
        options.clickSlider = Scene.Add<UISlider>("Click", options.VolumeControl.transform);
        options.controllerObj = Scene.Object("Controller", options.mainScreen.transform);
        Buttons(options.controllerObj.transform, options, "Controls");
        options.twitterObj = Scene.Object("Twitter", options.mainScreen.transform);
        options.twitterBtn = Scene.Button("TwitterButton", options.twitterObj.transform, options, "ToggleTwitter");
        options.cloudObj = Scene.Object("Cloud", options.mainScreen.transform);
        options.cloudBtn = Scene.Button("CloudButton", options.cloudObj.transform, options, "ToggleCloudSaves");
        // Index 0 is the Visuals button; Done is built but not stored.
        options.visualsButton = Buttons(options.mainScreen.transform, options, "Visuals", "Done")[0].gameObject;
        options.visualsScreen = Scene.Object("VisualsScreen", o, false);
        Transform v = options.visualsScreen.transform;
        options.resText = Scene.Text("Resolution", v);
        Buttons(v, options, "SmallerRes", "LargerRes", "ApplyRes", "Back");
        options.fullscreenButton = Scene.Button("Fullscreen", v, options, "ToggleFullscreen");
        options.ThreeDeeButton = Buttons(v, options, "Toggle3D")[0].gameObject;
        options.keepPopup = Scene.Object("KeepPopup", v, false);
        options.keepText = Scene.Text("KeepText", options.keepPopup.transform);
        Buttons(options.keepPopup.transform, options, "KeepRes", "RevertRes");
        // ThreeDeeWorld and Quad sit directly under GameManager, not under Options, so hiding
        // Options does not hide them.
        options.ThreeDeeWorld = Scene.Object("ThreeDeeWorld", g, false);
        options.quad = Scene.Object("Quad", g, false);
        options.leftEyeCamera = Scene.Add<Camera>("LeftEyeCamera", options.ThreeDeeWorld.transform);
        options.filter1 = Scene.Add<OLDTVScreen>(options.ThreeDeeWorld.transform);
        options.filter2 = Scene.Add<OLDTVTube>(options.ThreeDeeWorld.transform);
        options.renderTexture = new RenderTexture();
        // Room is built as a root object and then marked as a prefab asset. As an asset it gets no
        // messages, is skipped by level loads, and is copied only through Instantiate.
        options.roomPrefab = Engine.Prefab(Scene.Object("Room"));
        // Set here because the pause menu's Options button below reads gm._options; the same holds
        // for _helpMenu and the pause Help button.
        gm._options = options.gameObject;

        ControlsScreen controls = Scene.Add<ControlsScreen>(g, false);
        controls.controllerObj = Scene.Object("Controller", controls.transform);
        Transform p = controls.controllerObj.transform;
        controls.controllerBtn = Scene.Button("Player1", p, controls, "ToggleController");
        controls.controllerBtn2 = Scene.Button("Player2", p, controls, "ToggleController2");
        // The shared-controller text is built and then hidden straight away.
        controls.sharedText = Scene.Text("SharedText", p, "P2 shares P1's controller.").gameObject;
        controls.sharedText.SetActive(false);
        controls.helpText = Scene.Text("HelpText", p);
        controls.keyboardObj = Scene.Object("Keyboard", controls.transform);
        controls.keyboardBtn = Scene.Button("KeyboardButton", controls.keyboardObj.transform, controls, "ToggleControls");
        Buttons(controls.transform, controls, "Done");
        gm._controls = controls.gameObject;

        HelpPanel help = Scene.Add<HelpPanel>(g, false);
        // Each Menu is a hidden screen whose buttons call the same-named HelpPanel methods. "Help"
        // in the sub-menus and "CloseHelp" are method calls, not PanelButtons.
        help.HelpMenu = Menu(help, "HelpMenu", "Health", "Resources", "Combat", "Scoring", "Saving", "Coop", "CloseHelp");
        help.HealthMenu = Menu(help, "HealthMenu", "Driver", "Healing", "Incapped", "Death", "Sickness", "Infection", "Radiation", "Help");
        help.ResourcesMenu = Menu(help, "ResourcesMenu", "Fuel", "Food", "Medkits", "Ammo", "Money", "CarParts", "Scrap", "Help");
        help.infoPanel = Menu(help, "InfoPanel", "ReturnInfo");
        help.infoText = Scene.Text("InfoText", help.infoPanel.transform);
        // FindChild works by button name, which Buttons sets to the topic string, so "Coop" and
        // "Radiation" find those buttons.
        help.coopButton = help.HelpMenu.transform.FindChild("Coop").gameObject;
        help.radiationButton = help.HealthMenu.transform.FindChild("Radiation").gameObject;
        help.coopButton.SetActive(false);
        // Only the top help menu starts active, so it is what shows when the help panel is
        // enabled; the sub-menus and info panel stay hidden.
        help.HelpMenu.SetActive(true);
        gm._helpMenu = help.gameObject;

        UIPanel pause = Panel("PauseMenu", g);
        // Dismisses the pause panel and enables the Options object. The explicit name replaces the
        // default "PanelButton_Options".
        PanelButton(pause.transform, "Options", null, true, gm._options, "PanelButton_PauseOptions");
        PanelButton(pause.transform, "Help", null, true, gm._helpMenu, "PanelButton_PauseHelp");
        gm._pauseMenu = pause.gameObject;
        // Each of these three panels is a hidden UIPanel whose only button is a Back button.
        gm._achievementPanel = Closable("AchievementPanel", g);
        gm._skullPanel = Closable("SkullPanel", g);
        gm._tombstonePanel = Closable("TombstonePanel", g);
        // A plain inactive object with no script.
        gm._resumePanel = Scene.Object("ResumePanel", g, false);
    }

    static UIPanel Panel(string name, Transform parent)
    {
        return Scene.Add<UIPanel>(name, parent, false);
    }

    static T Panel<T>(Transform parent) where T : Component
    {
        // The object is named after T, and a UIPanel is added beside the script.
        T script = Scene.Add<T>(parent, false);
        script.gameObject.AddComponent<UIPanel>();
        return script;
    }

    /// <summary>
    /// A hidden panel with a Back button that dismisses it.
    /// </summary>
    static GameObject Closable(string name, Transform parent)
    {
        UIPanel panel = Panel(name, parent);
        // With no next panel and nothing to enable, Back only dismisses this panel. It is named
        // after the panel, e.g. "PanelButton_SkullPanel".
        PanelButton(panel.transform, "Back", null, true, null, "PanelButton_" + name);
        return panel.gameObject;
    }

    /// <summary>
    /// A hidden screen of the help panel with a button a topic.
    /// </summary>
    static GameObject Menu(HelpPanel help, string name, params string[] topics)
    {
        GameObject menu = Scene.Object(name, help.transform, false);
        Buttons(menu.transform, help, topics);
        return menu;
    }

    /// <summary>
    /// Buttons named and labelled after the methods they call on the target.
    /// </summary>
    static UIButton[] Buttons(Transform parent, MonoBehaviour target, params string[] methods)
    {
        // No method names give an empty array.
        UIButton[] buttons = new UIButton[methods.Length];
        for (int i = 0; i < methods.Length; i++)
        {
            buttons[i] = Scene.Button(methods[i], parent, target, methods[i], methods[i]);
        }
        return buttons;
    }

    /// <summary>
    /// A button whose PanelButton dismisses its panel (if dismiss), brings in the next one and
    /// shows the object given.
    /// </summary>
    static PanelButton PanelButton(Transform panel, string label, UIPanel next, bool dismiss = true, GameObject enable = null, string name = null)
    {
        // Without a name the object is called "PanelButton_" plus the label. The underlying button
        // has no target and an empty method, so all behaviour comes from the PanelButton
        // component.
        PanelButton button = Scene.Button(name ?? "PanelButton_" + label, panel, null, null, label).gameObject.AddComponent<PanelButton>();
        button.nextPanel = next;
        button.dismissThis = dismiss;
        // Empty arrays are stored rather than null.
        button.OptionalDismissPanels = new UIPanel[0];
        // A null enable gives an empty array, so null is never stored as an element.
        button.OptionalEnableObjects = enable == null ? new GameObject[0] : new[] { enable };
        button.OptionalDisableObjects = new GameObject[0];
        return button;
    }
}
