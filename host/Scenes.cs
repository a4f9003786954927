// The game's three scenes, built in code as the engine would load them: only the objects that the
// scripts look up or are given, with their inspector values. No art; sounds are named blank clips.
using System.Linq;
using SWS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Scenes
{
    /// <summary>
    /// Clearing first keeps a second call from adding the scenes again. The order of these adds
    /// sets the build indices: Splash is 0, the index Program.Start loads, then MainMenu is 1 and
    /// Level1 is 2. LoadScene(string) looks up only these names; a name not in the list gives index
    /// -1, which Engine.Frame treats as no load at all.
    /// </summary>
    internal static void Register()
    {
        SceneManager.scenes.Clear();
        SceneManager.scenes.Add(("Splash", Splash));
        SceneManager.scenes.Add(("MainMenu", MainMenu));
        SceneManager.scenes.Add(("Level1", Level));
    }

    /// <summary>
    /// The GameObject constructor already puts the new object in Engine.roots; setting a parent
    /// moves it from the roots into that parent's children. SetActive runs even for true because it
    /// calls Engine.Activate, which does nothing while a scene is loading. SceneManager.Load wakes
    /// everything once the build is done.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Returns the added component rather than the object, so callers can set its inspector fields
    /// in the same expression.
    /// </summary>
    static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
        => Make(name, parent, active).AddComponent<T>();

    /// <summary>
    /// The trigger Collider sits on the same object as the script. The host's enter and exit
    /// commands look up a Collider on the named object, and Engine.Tell passes the message only to
    /// scripts on that collider's own object.
    /// </summary>
    static T Trigger<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        var trigger = Make<T>(name, parent, active);
        trigger.gameObject.AddComponent<Collider>().isTrigger = true;
        return trigger;
    }

    static void Splash() => Make<SplashVideo>("Splash").vitalSplash = true;

    static void MainMenu()
    {
        var menu = Make<Menus_Script_Handler>("MenuHandler");
        // Only the main menu screen and its buttons start live. Every dialog and screen made with
        // active false stays asleep, and its scripts get no Awake until it is switched on.
        var main = menu.main_menu_screen = Make("MainMenuScreen");
        menu.PlayButton = Make("PlayButton", main);
        menu.RemoveAdsButton = Make("RemoveAdsButton", main);
        menu.restore = Make("RestoreButton", main);
        menu.aboutUsButton = Make("AboutUsButton", main);
        menu.noAbout_US_MoreApps = Make("MoreAppsButton", main);
        menu.inAppSheet = Make("InAppSheet", main);
        menu.usingAboutUs_Dialoug = true;
        menu.aboutUs_Dialoug = Make("AboutUsDialog", null, false);
        menu.aboutUs_Text_UI = Make<Text>("AboutUsText", menu.aboutUs_Dialoug);
        menu.aboutUs_text = "Pick up cars, tree logs and cargo with your truck and deliver them.";
        menu.fb_Link = "https://www.facebook.com/";
        menu.youTube_Link = "https://www.youtube.com/";
        menu.twitterLink = "https://twitter.com/";
        menu.gPlus_Link = "https://plus.google.com/";
        menu.privacyLink = "https://example.com/privacy";

        var settings = menu.settings_Dialoug = Make("SettingsDialog", null, false);
        menu.lowCheck = Make("LowCheck", settings, false);
        menu.mediumCheck = Make("MediumCheck", settings, false);
        menu.highCheck = Make("HighCheck", settings);
        menu.volumeSilder_ref = Make<Slider>("VolumeSlider", settings);
        menu.musicSilder_ref = Make<Slider>("MusicSlider", settings);
        // The listeners read SoundManager_Script._instance when they are called, not when the
        // scene is built. Slider.value calls them only when the new value differs, so setting the
        // same value twice runs them once.
        menu.volumeSilder_ref.onValueChanged += value => SoundManager_Script._instance.changeVolume();
        menu.musicSilder_ref.onValueChanged += value => SoundManager_Script._instance.changeMusic_Vol();

        var levels = menu.level_selection = Make("LevelSelection", null, false);
        // The buttons are named 1 to 10 but stored at indices 0 to 9: level[0] is LevelButton1
        // with Lock1 under it. Each starts not interactable.
        menu.level = Enumerable.Range(1, 10).Select(n =>
        {
            var button = Make<Button>("LevelButton" + n, levels);
            button.interactable = false;
            Make("Lock" + n, button.gameObject);
            return button.gameObject;
        }).ToArray();
        menu.unlockAllButton = Make("UnlockAllButton", levels);
        menu.rewardedVideoBtn = Make("RewardedVideoButton", levels);

        var carScreen = menu.carSelectionScreen = Make("CarSelectionScreen", null, false);
        menu.nextCarBtn = Make("NextCarButton", carScreen);
        menu.previousCarBtn = Make("PreviousCarButton", carScreen);
        menu.lockedIcon = Make("LockedIcon", carScreen, false);
        Make("LockImage", menu.lockedIcon);
        Make<Text>("PriceText", menu.lockedIcon);
        menu.carSelectionObj = Make("CarSelectionObj", null, false);
        // Vehicle0 to Vehicle3, all inactive under an inactive parent. Index 0 is the truck that
        // GameConstants.unlockedCars always counts as unlocked.
        menu.cars = Enumerable.Range(0, 4).Select(n => Make("Vehicle" + n, menu.carSelectionObj, false)).ToArray();
        menu.Coins = Make<Text>("CoinsText");

        menu.loadingScreenObject = Make("LoadingScreen", null, false);
        menu.enableHints_loadingScreen = true;
        // The Text and Hint_Populate_Data share one object under the inactive loading screen, so
        // the hint script gets no Awake until that screen is switched on.
        var hint = Make<Text>("HintText", menu.loadingScreenObject).gameObject.AddComponent<Hint_Populate_Data>();
        hint.hint_data = new[] { "Park inside the marked zone and hold still to load.", "Drive slowly with a load.", "Stop for traffic at crossings.", "Spend coins on new trucks." };

        // Each AudioSource sits on its own child rather than on the SoundManager object. Their
        // child indices follow this order, from 0 Music to 3 Result.
        var sound = Make<SoundManager_Script>("SoundManager");
        foreach (var source in new[] { "Music", "Ambience", "Effects", "Result" }) Make<AudioSource>(source, sound.gameObject);
        sound.mmSound = new AudioClip("MenuMusic");
        sound.gpSound = new AudioClip("GameplayMusic");
        sound.ssSound = new AudioClip("SelectionMusic");
        sound.buttonClick = new AudioClip("ButtonClick");
        sound.CoinsAdded = new AudioClip("CoinsAdded");
        sound.levelFail = new AudioClip("LevelFail");
        sound.levelComplete = new AudioClip("LevelComplete");

        // This object is live when the scene wakes, so its Awake sets the static
        // GSSInAppPurchases.instance before any frame runs.
        menu.gssInApp = Make<GSSInAppPurchases>("InAppPurchases");
        menu.gssInApp.SKUS = new[] { "remove_ads", "unlock_all_levels", "unlock_all_vehicles" }.Select(id => new GSSInAppPurchases.Product { ID = id }).ToArray();
    }

    static void Level()
    {
        // When the scene wakes, the live scripts are this handler, the traffic car and the garage
        // and warehouse triggers. Every dialog, HUD group and level object starts inactive.
        var game = Make<Gameplay_Script_Handler>("GameplayHandler");
        game.loadingScreenObject = Make("LoadingScreen", null, false);
        game.objective_dailoug = Make("ObjectiveDialog", null, false);
        var objective = Make("ObjectivePanel", game.objective_dailoug);
        Make("ObjectiveTitle", objective);
        Make<Text>("ObjectiveText", objective);
        game.gp_1 = Make("PauseButton", null, false);
        game.gp_2 = Make("SteeringButtons", null, false);
        game.gp_3 = Make("PedalButtons", null, false);
        game.fade = Make("Fade", null, false);
        game.pause_dailoug = Make("PauseDialog", null, false);
        game.level_fail = Make("LevelFailDialog", null, false);
        game.rate_us_dialoug = Make("RateUsDialog", null, false);
        game.level_complete = Make("LevelCompleteDialog", null, false);
        var complete = Make("CompletePanel", game.level_complete);
        Make("CompleteTitle", complete);
        var coins = Make<Text>("CoinsAddedText", complete);
        // MyText is the Text on the same object, so both come alive together when the level
        // complete dialog is switched on.
        coins.gameObject.AddComponent<LetterTyping>().MyText = coins;
        game.parkingImage = Make<Image>("ParkingBar", null, false);

        // Both prefabs are built once and shared by every level's Car array, so in all ten levels
        // index 0 is the truck and index 1 the car carrier.
        var trucks = new[] { Truck(), CarCarrier() };
        // One load per level; level n reads loads[n - 1], so Level1 carries cars and Level10
        // carries cargo.
        var loads = new[] { "cars", "tree logs", "cargo", "cars", "tree logs", "cars", "cargo", "tree logs", "cars", "cargo" };
        var levels = Make("Levels");
        // One slot longer than the level count, so that level n sits at index n. With ten loads
        // this gives 11 slots, and slot 0 stays null.
        game.totalLevels = new GameObject[loads.Length + 1];
        for (int n = 1; n <= loads.Length; n++)
        {
            // All three flags compare the same string, so exactly one of them is true for each
            // level.
            var level = Make<LevelHandler>("Level" + n, levels, false);
            level.isCarsTransportLevel = loads[n - 1] == "cars";
            level.isTreeLogsLevel = loads[n - 1] == "tree logs";
            level.isCargoLevel = loads[n - 1] == "cargo";
            level.Car = trucks;
            level.PlayerPos = Make("PlayerPos" + n, level.gameObject).transform;
            // The pick-up trigger is live with its level and points at the drop trigger, which
            // starts inactive. For level 1 the instruction reads "Deliver the cars to the drop
            // point."
            var pickUp = Trigger<PickDropTrigger>("PickUp" + n, level.gameObject);
            var drop = Trigger<PickDropTrigger>("Drop" + n, level.gameObject, false);
            pickUp.type = PickDropTrigger.Type.PickUp;
            drop.type = PickDropTrigger.Type.Drop;
            pickUp.DropTarget = drop.gameObject;
            pickUp.NextInstruction = "Deliver the " + loads[n - 1] + " to the drop point.";
            game.totalLevels[n] = level.gameObject;
        }

        // The car and its child each carry their own trigger Collider. The host's enter command
        // therefore names TrafficCar to reach TrafficAI and TrafficTrigger to reach TrafficAI1.
        var traffic = Trigger<TrafficAI>("TrafficCar");
        traffic.gameObject.tag = "Traffic";
        traffic.gameObject.AddComponent<splineMove>();
        Trigger<TrafficAI1>("TrafficTrigger", traffic.gameObject);
        var wheels = Make("TrafficWheels", traffic.gameObject);
        traffic.wheels = Enumerable.Range(1, 4).Select(n => Make("TrafficWheel" + n, wheels)).ToArray();

        // The door Animation is a sibling of GarageTriggers rather than of the trigger itself;
        // both hang from the Garage root. The warehouse below has the same layout.
        var garage = Make("Garage");
        Make<Animation>("GarageDoor", garage);
        Trigger<GarageDoorOpen>("GarageDoorTrigger", Make("GarageTriggers", garage));
        var warehouse = Make("Warehouse");
        Make<Animation>("WHDoorLeft", warehouse);
        Make<Animation>("WHDoorRight", warehouse);
        var doorTriggers = Make("WHTriggers", warehouse);
        Trigger<WHDoor1>("WHDoor1Trigger", doorTriggers);
        Trigger<WHDoor2>("WHDoor2Trigger", doorTriggers);
    }

    /// <summary>The truck prefab for tree logs and cargo: load holder at child 4, logs at 1, cargo at 2.</summary>
    static GameObject Truck()
    {
        // GetChild indices depend on the order of these adds: TruckBody 0, TruckWheels 1,
        // TruckCabin 2, TruckLights 3, LoadHolder 4. Inserting or reordering a child shifts the
        // holder, logs or cargo away from the indices in the summary.
        var truck = Prefab("Truck");
        PlayerCollider(Make("TruckBody", truck));
        Make("TruckWheels", truck);
        Make("TruckCabin", truck);
        Make("TruckLights", truck);
        var holder = Make("LoadHolder", truck);
        Make("Straps", holder);
        Make("TreeLogs", holder, false);
        Make("Cargo", holder, false);
        return truck;
    }

    /// <summary>The car carrier prefab: its cars at child 1, child 0, child 0.</summary>
    static GameObject CarCarrier()
    {
        var carrier = Prefab("CarCarrier");
        PlayerCollider(Make("CarrierBody", carrier));
        // Trailer is child 1 only because CarrierBody was added first. Deck and Cars are each the
        // only child of their parent, which gives the path 1, 0, 0.
        Make("Cars", Make("Deck", Make("Trailer", carrier)), false);
        return carrier;
    }

    /// <summary>A prefab is an asset: it is not in the scene, only its clones are.</summary>
    static GameObject Prefab(string name)
    {
        // Outside Engine.roots the prefab escapes scene unloads and the host's find. Its asset
        // flag makes activeInHierarchy false, so its scripts never wake. Clone does not copy
        // asset, so clones made by Instantiate are live roots.
        var prefab = Make(name);
        prefab.asset = true;
        Engine.roots.Remove(prefab);
        prefab.AddComponent<Rigidbody>();
        return prefab;
    }

    /// <summary>The Player-tagged collider, two levels below the truck's Rigidbody.</summary>
    static void PlayerCollider(GameObject body)
    {
        // Not a trigger: it is the other collider that the host's enter and exit commands pass to
        // a level's triggers. Since the prefab is outside Engine.roots, a find by name reaches
        // only a clone's PlayerCollider.
        var collider = Make<Collider>("PlayerCollider", body);
        collider.gameObject.tag = "Player";
    }
}
