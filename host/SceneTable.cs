// The scenes of the build, as the missing scene files would have held them: the boot scene with
// GameMgr and ExternalConnectionScripts and the children they look up, Loading, Login, Hall, and
// each battle scene with its Battle_XMgr (and GuildMgr where the game shows the guide). Build
// indices keep the code's rule: boot, Loading, Login and Hall are 0-3, every battle is above 3.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class SceneTable
{
    public const string Boot = "Start";
    public const string RootName = "GameMgr";

    // Scene name, its Mgr class (by name), and whether the guide's GuildMgr is there too.
    static readonly (string scene, string mgr, bool guide)[] battles =
    {
        ("Battle_PF", "Battle_PFMgr", false),
        ("Battle_FS", "Battle_FSMgr", false),
        ("BATTLE_OB", "Battle_OBMgr", false),
        ("Battle_PlayBottle", "Battle_PlayBottleMgr", false),
        ("Battle_ShootBalloon", "Battle_ShootBalloonMgr", false),
        ("Battle_Basketball", "Battle_BasketballMgr", false),
        ("Battle_MoleAttack", "Battle_MoleAttackMgr", false),
        ("Battle_TurnBlock", "Battle_TurnBlockMgr", true),
        ("Battle_FruitShoot", "Battle_FruitShootMgr", false),
        ("Battle_ShootPractice", "Battle_ShootPracticeMgr", true),
        ("Battle_ShootMushroom", "Battle_ShootMushroomMgr", false),
        ("Battle_CatchZoon", "Battle_CatchZoonMgr", true),
        ("Battle_SpaceShooter", "Battle_SpaceShooterMgr", false),
        ("Battle_StickPin", "Battle_StickPinMgr", true),
        ("Battle_RingToss", "Battle_RingTossMgr", true),
        ("Battle_DoubleGold", "Battle_DoubleGoldMgr", false),
        ("Battle_GolfPlay", "Battle_GolfPlayMgr", true),
        ("Battle_CastleBattle", "Battle_CastleBattleMgr", false),
        ("Battle_SkiingAdventure", "Battle_SkiingAdventureMgr", false),
        ("Battle_PlayDart", "Battle_PlayDartMgr", true),
        ("Battle_MemoryRoom", "Battle_MemoryRoomMgr", false),
        ("Battle_JumpBird", "Battle_JumpBirdMgr", true),
        ("Battle_OutOfMaze", "Battle_OutOfMazeMgr", true),
        ("Battle_AgentTask", "Battle_AgentTaskMgr", false),
        ("Battle_PolarVehicle", "Battle_PolarVehicleMgr", true),
        ("Battle_DangerousAmbush", "Battle_DangerousAmbushMgr", true),
        ("Battle_ZombieEncircling", "Battle_ZombieEncirclingMgr", true),
        ("Battle_HuntingTitan", "Battle_HuntingTitanMgr", true),
        ("Battle_CityHunter", "Battle_CityHunterMgr", false),
        ("Battle_IslandHunting", "Battle_IslandHuntingMgr", true),
        ("BATTLE_GUNBATTLE", "Battle_GunBattleMgr", true),
        ("Battle_ColosseumKing", "Battle_ColosseumKingMgr", false),
        ("Battle_KillOrcs", "Battle_KillOrcsMgr", false),
        ("Battle_PrisonBreak", "Battle_PrisonBreakMgr", false),
        ("Battle_AerialVehicle", "Battle_AerialVehicleMgr", false),
        ("Battle_ColorMatching", "Battle_ColorMatchingMgr", false),
        ("Battle_BearRun", "Battle_BearRunMgr", false),
        ("Battle_DoArithmetic", "Battle_DoArithmeticMgr", true),
        ("Battle_ColorMaster", "Battle_ColorMasterMgr", false),
        ("Battle_RememberWord", "Battle_RememberWordMgr", true),
        ("Battle_IdiomEliminate", "Battle_IdiomEliminateMgr", true),
        ("Battle_ChristmasGift", "Battle_ChristmasGiftMgr", false),
        ("Battle_TankBattle", "Battle_TankBattleMgr", true),
        ("Battle_OceanFishing", "Battle_OceanFishingMgr", false),
        ("Battle_GuessRiddle", "Battle_GuessRiddleMgr", true),
        ("Battle_InfernalAffairs", "Battle_InfernalAffairsMgr", false),
    };

    public static IEnumerable<string> BattleScenes { get { foreach (var b in battles) yield return b.scene; } }

    // Extra objects a battle scene held beside and under its Mgr's object, filled in per game.
    public static readonly Dictionary<string, Action> SceneObjects = new Dictionary<string, Action>();

    public static void Register()
    {
        SceneManager.RegisterScene(Boot, 0, BuildBoot);
        SceneManager.RegisterScene("Loading", 1, () => Holder("LoadingMgr"));
        SceneManager.RegisterScene("Login", 2, () => Holder("LoginMgr"));
        SceneManager.RegisterScene("Hall", 3, () => Holder("HallMgr"));
        int index = 4;
        foreach (var b in battles)
        {
            var entry = b;
            SceneManager.RegisterScene(entry.scene, index++, () =>
            {
                // The Mgr comes first: it wakes first and is destroyed first, the scene's contents
                // may sit under its object, and its fields take the roots built for them.
                Component mgr = EngineRuntime.NewPlaceholder(entry.mgr).AddComponent(GameType(entry.mgr));
                if (SceneObjects.TryGetValue(entry.scene, out Action extra)) extra();
                if (entry.guide) Holder("GuildMgr");
                FillSceneFields(mgr);
            });
        }
        Prefabs.Register();
        LanScenes.Register();
        ColorMasterScene.Register();
        ShootingScenes.Register();
        SportsScenes.Register();
        PuzzleScenes.Register();
        AdventureScenes.Register();
        HuntingScenes.Register();
        VehicleScenes.Register();
        GiftScenes.Register();
    }

    // A scene root holding one of the game's MonoBehaviours, found by its class name.
    public static GameObject Holder(string className)
    {
        Type t = GameType(className);
        GameObject go = EngineRuntime.NewPlaceholder(className);
        FillSceneFields(go.AddComponent(t));
        return go;
    }

    // The objects a scene file would have set in a script's public or serialized fields: each
    // one left empty gets the scene's root object named after the field, or else a placeholder.
    public static void FillSceneFields(Component script)
    {
        for (Type t = script.GetType(); t != null && t.Assembly == script.GetType().Assembly; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                if (f.GetValue(script) is UnityEngine.Object o && o) continue;
                if (f.FieldType == typeof(GameObject)) f.SetValue(script, SceneObject(f.Name));
                else if (f.FieldType == typeof(Transform)) f.SetValue(script, SceneObject(f.Name).transform);
            }
    }

    // A root object the scene's builder already made under this name, or else a placeholder.
    static GameObject SceneObject(string name)
    {
        return Array.Find(SceneManager.GetActiveScene().GetRootGameObjects(), g => g.name == name) ?? EngineRuntime.NewPlaceholder(name);
    }

    public static Type GameType(string className)
    {
        Type t = Type.GetType(className + ", Game");
        if (t == null) throw new ArgumentException("no class " + className + " in the game");
        return t;
    }

    // The boot scene: one root with GameMgr and ExternalConnectionScripts, and under it the
    // roots, cameras and channels they look up by name. Other children are made on
    // demand, as the scene file would have held them.
    static void BuildBoot()
    {
        GameObject root = EngineRuntime.NewPlaceholder(RootName);
        Child(root, "2DRoot/OverlayUI/UIRoot");
        Child(root, "2DRoot/OverlayUI/FlyMsg/MsgContent");
        Child(root, "2DRoot/OverlayUI/DialogRoot/Mask");
        Child(root, "2DRoot/OverlayUI/VirtualButton/TriggerBg/Trigger");
        Child(root, "2DRoot/OverlayUI/VirtualButton/ChangeWeponBg/ChangeWepon");
        Child(root, "2DRoot/ARCameraUI/UIRoot");
        Child(root, "2DRoot/UICameraUI/UIRoot");
        Child(root, "3DRoot/CameraUI/UIRoot");
        Child(root, "PoolRoot");
        Child(root, "SyncResRoot");
        GameObject ar = Child(root, "ARCamera");
        ar.tag = "MainCamera";
        ar.AddComponent<Camera>();
        ar.AddComponent(GameType("ARCameraController"));
        // The point ahead the views read as the AR camera's FireTarget, and ARCameraUI drawn by that camera.
        Child(ar, "FirePoint").transform.localPosition = new Vector3(0f, 0f, 20f);
        var arUi = Child(root, "2DRoot/ARCameraUI").AddComponent<Canvas>();
        arUi.renderMode = RenderMode.ScreenSpaceCamera;
        arUi.worldCamera = ar.GetComponent<Camera>();
        arUi.planeDistance = 1f;
        foreach (string cam in new[] { "PlayerCamera", "UICamera", "MiniMapCamera" })
            Child(root, cam).AddComponent<Camera>();
        GameObject audio = Child(root, "FxAudioSystem");
        audio.AddComponent<AudioSource>();
        for (int i = 0; i < 4; i++) Child(audio, "Effect" + i).AddComponent<AudioSource>();
        root.AddComponent(GameType("ExternalConnectionScripts"));
        root.AddComponent(GameType("GameMgr"));
    }

    static GameObject Child(GameObject parent, string path) { return Prefabs.Child(parent, path); }
}
