/*
 * Registers every named level and builds the first, "GameInitializer", whose core object carries
 * GameManager, AudioManager and CoreStuff. BuildCore fills in GameManager's camera, popup and
 * transition prefabs and its debug and persistent panels, and gives the AudioManager three sources
 * and the options panel. It then collects the info objects into CoreStuff and adds GameInitializer
 * last.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The levels the game names, and the first one: the persistent core (GameManager with its camera,
/// panels and prefabs, CoreStuff with the prefabs of the game's singletons, the AudioManager).
/// </summary>
public static class Levels
{
    public static void Register()
    {
        Engine.RegisterLevel("GameInitializer", BuildCore);
        TitleLevel.Register();
        RoadLevel.Register();
        CombatLevels.Register();
        // Seven levels are registered with an empty builder, so loading one of them builds nothing
        // here.
        foreach (string empty in new[] { "Inventory", "Tombstone", "Credits", "GameOver", "Restart", "CarPartSelect", "CloudConflict" })
        {
            Engine.RegisterLevel(empty, () => { });
        }
    }

    static void BuildCore()
    {
        Transform core = Scene.Object("Core").transform;
        GameManager gm = Scene.Add<GameManager>(core);
        gm._mainCamera = Scene.Add<Camera>("MainCamera", gm.transform);
        gm.bleedPrefab = Scene.Object("Bleed", gm.transform);
        gm.transitionPrefab = Engine.Prefab(Scene.Add<Transition>().gameObject);
        gm.timePopupPrefab = Engine.Prefab(RoadLevel.TimePopup());
        gm.menuMessagePopupPrefab = Engine.Prefab(RoadLevel.MenuMessagePopup());
        gm.debugDisplay = CombatLevels.DebugDisplay(gm);
        TitleLevel.PersistentPanels(gm);

        AudioManager audio = Scene.Add<AudioManager>(core);
        audio.music = Scene.Add<AudioSource>("Music", audio.transform);
        audio.sfx = Scene.Add<AudioSource>("Sfx", audio.transform);
        audio.click = Scene.Add<AudioSource>("Click", audio.transform);
        // gm._options is read only after TitleLevel.PersistentPanels(gm) has run; its Options
        // component is given this AudioManager.
        gm._options.GetComponent<Options>().am = audio;

        CoreStuff coreStuff = Scene.Add<CoreStuff>(core);
        List<GameObject> info = new List<GameObject>();
        SkullInfo skulls = Scene.Add<SkullInfo>();
        // Six skulls, one for each type, with goals from 3 for Start up to 10000 for Travel.
        skulls.ActiveSkulls = new[]
        {
            new Skull { type = eSkull.Start, goal = 3 },
            new Skull { type = eSkull.Travel, goal = 10000 },
            new Skull { type = eSkull.Travel_Fast, goal = 2000 },
            new Skull { type = eSkull.Travel_Max_Rations, goal = 2000 },
            new Skull { type = eSkull.Travel_No_Stop, goal = 1000 },
            new Skull { type = eSkull.Heal_Incapped, goal = 5 },
        };
        info.Add(skulls.gameObject);
        info.Add(Scene.Add<GlobalGamepadHandler>().gameObject);
        info.Add(Scene.Add<ControllerProfiles>().gameObject);
        info.Add(CombatLevels.EpitaphsPrefab());
        // The road's four info objects follow the skulls, gamepad handler, controller profiles and
        // epitaphs, so infoObjects ends up with eight entries in that order.
        info.AddRange(RoadLevel.InfoPrefabs());
        info.ForEach(go => Engine.Prefab(go));
        coreStuff.infoObjects = info.ToArray();
        Scene.Add<GameInitializer>();
    }
}
