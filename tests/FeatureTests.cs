/*
 * Plays each game feature from a fresh boot through the handlers that the buttons and keys call.
 * It then checks the result in three places: which named objects are live, what PlayerPrefs and
 * GameConstants hold, and how many console output lines contain a given text. Time moves only
 * through Frames, Wait and Key, so each check pins what is true after a known delay. Paired waits
 * such as 1.9 and 2.1 seconds bracket the moment a timed step happens.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

/// <summary>One test a feature of the game, played from the splash as the host plays it.</summary>
public class FeatureTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so Boot runs before each one and no coins,
    /// unlocks, output or objects carry over; the assembly-wide setting in Play stops tests from
    /// running at once over the shared static engine.
    /// </summary>
    public FeatureTests() => Boot();

    [Fact]
    public void Splash_plays_its_movie_and_opens_the_main_menu()
    {
        // Count matches any output line that contains the text, so exactly one such line shows the
        // movie played once before the menu scene took over.
        Assert.Equal(1, Count("Play movie Vital.mp4"));
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(Live("MainMenuScreen"));
    }

    [Fact]
    public void Main_menu_opens_with_loading_hints_music_coins_and_its_buttons()
    {
        Assert.True(Live("LoadingScreen"));
        Assert.StartsWith("Hint: ", Text("HintText"));
        Assert.Contains("Ad: banner", Output.ToString());
        Assert.Equal("AudioSource MenuMusic volume 1 playing", Find("Music").GetComponent<AudioSource>().ToString());
        Assert.Equal("0", Text("CoinsText"));
        Assert.True(Live("AboutUsButton") && !Live("MoreAppsButton") && Live("RemoveAdsButton"));
        // The loading screen is live at boot and gone two seconds later.
        Wait(2);
        Assert.False(Live("LoadingScreen"));

        // Re-running Start with a single hint and the loading screen live again makes the chosen
        // hint known in advance: whichever entry is picked, the text 2.1 s later is that entry
        // with the "Hint: " prefix.
        var hint = Find("HintText").GetComponent<Hint_Populate_Data>();
        hint.hint_data = new[] { "Park below speed 10." };
        Find("LoadingScreen").SetActive(true);
        hint.Send("Start");
        Wait(2.1f);
        Assert.Equal("Hint: Park below speed 10.", Text("HintText"));

        // The pref is set before build index 1 reloads, so the menu sees it on load; two frames
        // let the load finish before the button is checked.
        PlayerPrefs.SetInt("RemoveAds", 1);
        SceneManager.LoadScene(1);
        Frames(2);
        Assert.False(Live("RemoveAdsButton"));
    }

    [Fact]
    public void Play_opens_level_selection_and_back_or_escape_returns()
    {
        Menu.playButton();
        Assert.True(Live("LevelSelection") && !Live("MainMenuScreen"));
        // On empty prefs only the first level is open and unlocked, and the second button stays
        // disabled.
        Assert.True(Find("LevelButton1").GetComponent<UnityEngine.UI.Button>().interactable && !Live("Lock1"));
        Assert.False(Find("LevelButton2").GetComponent<UnityEngine.UI.Button>().interactable);
        Key(KeyCode.Escape);
        Assert.True(Live("MainMenuScreen") && !Live("LevelSelection"));
        // The first Escape only leaves level selection and shows no ad; a second Escape on the
        // main menu shows the exit interstitial once.
        Assert.Equal(0, Count("Ad: exit interstitial"));
        Key(KeyCode.Escape);
        Assert.Equal(1, Count("Ad: exit interstitial"));
    }

    [Fact]
    public void Play_level_loads_its_objects_objective_and_buttons()
    {
        Level(5);
        // Choosing level 5 stores 5 as the selected level and activates only that level's objects,
        // plus a spawned Truck clone.
        Assert.Equal(5, PlayerPrefs.GetInt(GameConstants.selectedPref));
        Assert.True(Live("Level5") && !Live("Level1") && Live("Truck(Clone)"));
        Assert.Equal("Follow the Map and Collect Tree Logs from given point.", Text("ObjectiveText"));
        Game.Ok_dailoug_pressed();
        // After OK the pause, steering and pedal controls are still hidden at 1.9 s and live by
        // 2.1 s, so the HUD appears inside that window.
        Wait(1.9f);
        Assert.False(Live("ObjectiveDialog") || Live("PauseButton"));
        Wait(0.2f);
        Assert.True(Live("PauseButton") && Live("SteeringButtons") && Live("PedalButtons"));
    }

    [Fact]
    public void Parking_in_pickup_then_drop_zone_loads_and_completes_the_level()
    {
        Level(3);
        Enter("PickUp3");
        Wait(2);
        // The third argument is decimal places, so the bar must read 0.4 to two places after two
        // seconds in the pickup zone.
        Assert.Equal(0.4f, Game.parkingImage.fillAmount, 2);
        // 2 + 3.1 = 5.1 s after entering, the cargo is gone; 2.3 s later it is back, together with
        // the drop zone and the delivery objective.
        Wait(3.1f);
        Assert.False(Live("Cargo"));
        Wait(2.3f);
        Assert.True(Live("Cargo") && Live("Drop3"));
        Assert.Equal("Deliver the cargo to the drop point.", Text("ObjectiveText"));
        Enter("Drop3");
        // 7.2 s after reaching the drop zone, level 3 completes, and for this level that opens the
        // rating dialog.
        Wait(7.2f);
        Assert.True(Live("RateUsDialog"));
    }

    [Fact]
    public void Level_complete_adds_coins_unlocks_the_next_level_and_shows_one_ad()
    {
        Level(1);
        // Starting from 0 coins and one open level, one completion gives 500 coins, an unlock
        // count of 2, one vibration and one placement-2 interstitial; the coins text is read after
        // 1.2 s.
        Game.level_complete_dailoug();
        Wait(1.2f);
        Assert.Equal(500, GameConstants.getCoins());
        Assert.Equal("+500 Coins added", Text("CoinsAddedText"));
        Assert.Equal(2, PlayerPrefs.GetInt(GameConstants.unlockedPref));
        Assert.True(Live("LevelCompleteDialog") && !Live("RateUsDialog"));
        Assert.Equal(1, Count("Vibrate"));
        Assert.Equal(1, Count("Ad: interstitial at placement 2"));
        Assert.Equal("AudioSource LevelComplete volume 1 playing", Find("Result").GetComponent<AudioSource>().ToString());
    }

    [Fact]
    public void Level_three_asks_for_a_rating_once_then_completes()
    {
        PlayerPrefs.SetInt(GameConstants.unlockedPref, 3);
        Level(3);
        Game.level_complete_dailoug();
        Assert.True(Live("RateUsDialog") && !Live("LevelCompleteDialog"));
        Game.not_now_rate();
        Assert.True(Live("LevelCompleteDialog") && !Live("RateUsDialog"));

        // After a restart, which needs a frame to load, completion skips the rating; deleting
        // rateDialoug_show below brings the rating back, so declining stored that key.
        Game.restart_game_play();
        Frames(1);
        Game.level_complete_dailoug();
        Assert.True(Live("LevelCompleteDialog") && !Live("RateUsDialog"));

        PlayerPrefs.DeleteKey("rateDialoug_show");
        Game.restart_game_play();
        Frames(1);
        Game.level_complete_dailoug();
        // Rating opens the store page once and goes on to the completion dialog with the usual
        // 500-coin text.
        Game.rateUSButton();
        Assert.Equal(1, Count("Open URL market://details"));
        Assert.True(Live("LevelCompleteDialog") && !Live("RateUsDialog"));
        Wait(1.2f);
        Assert.Equal("+500 Coins added", Text("CoinsAddedText"));
    }

    [Fact]
    public void Level_fail_freezes_play_and_blocks_completion()
    {
        Level(1);
        Game.level_fail_dailoug();
        Assert.True(Live("LevelFailDialog"));
        Assert.True(Time.timeScale < 0.001f);
        Assert.Equal(1, Count("Vibrate"));
        Assert.Equal(1, Count("Ad: interstitial at placement 2"));
        Assert.Equal("LevelFail", Find("Result").GetComponent<AudioSource>().clip.name);
        // Once the level has failed, a completion call shows no completion dialog, and a second
        // fail call does not vibrate again.
        Game.level_complete_dailoug();
        Game.level_fail_dailoug();
        Assert.False(Live("LevelCompleteDialog"));
        Assert.Equal(1, Count("Vibrate"));
    }

    [Fact]
    public void Pause_resume_restart_and_home()
    {
        Level(2);
        // Escape during a level pauses, freezes time and shows a placement-3 interstitial.
        Key(KeyCode.Escape);
        Assert.True(Live("PauseDialog") && Time.timeScale < 0.001f);
        Assert.Equal(1, Count("Ad: interstitial at placement 3"));
        Game.resume_game_play();
        Assert.True(!Live("PauseDialog") && Time.timeScale == 1);
        // Restart reloads the level, so after one frame the static instance is a different object,
        // still on Level2.
        var before = Game;
        Game.restart_game_play();
        Frames(1);
        Assert.NotSame(before, Game);
        Assert.True(Live("Level2"));
        Game.home();
        Frames(2);
        Assert.True(Live("MainMenuScreen"));
    }

    [Fact]
    public void Next_returns_to_level_selection_with_the_new_level_open()
    {
        Level(1);
        Game.level_complete_dailoug();
        // Next goes to level selection rather than the main menu, with level 2 now open; home from
        // a level returns to the main menu instead.
        Game.next_button_pressed();
        Frames(2);
        Assert.True(Live("LevelSelection") && !Live("MainMenuScreen"));
        Assert.True(Find("LevelButton2").GetComponent<UnityEngine.UI.Button>().interactable);
        Menu.PlayLevel(2);
        Frames(1);
        Game.home();
        Frames(2);
        Assert.True(Live("MainMenuScreen") && !Live("LevelSelection"));
    }

    [Fact]
    public void Truck_selection_shows_prices_buys_and_starts_only_unlocked_trucks()
    {
        GameConstants.setCoins(1200);
        Menu.playButton();
        Menu.carSelection(true);
        // Truck 1 is locked at 1000 coins, and truck 0 is not.
        Menu.nextCar();
        Assert.True(Live("LockedIcon"));
        Assert.Equal("1000 coins", Text("PriceText"));
        Menu.previousCar();
        Assert.False(Live("LockedIcon"));
        Menu.nextCar();
        Menu.nextCar();
        // Buying truck 2 with 1200 coins does not go through: coins stay at 1200 and its unlock
        // flag stays 0.
        Menu.buyingCar();
        Assert.Equal(1200, GameConstants.getCoins());
        Assert.Equal(0, GameConstants.unlockedCars(2));
        Key(KeyCode.Escape);
        Assert.True(Live("CarSelectionScreen"));
        Menu.nextCar();
        // Closing and reopening truck selection shows truck 0 again.
        Menu.carSelection(false);
        Menu.carSelection(true);
        Assert.True(Live("NextCarButton") && Live("Vehicle0"));
        Menu.nextCar();
        Menu.nextCar();
        // Starting with locked truck 2 leaves the active scene at build index 1, while a real
        // start below loads Level1.
        Menu.GameStart();
        Frames(1);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

        Menu.previousCar();
        // Truck 1 costs 1000, so 1200 - 1000 = 200 coins remain and its lock clears; starting then
        // loads Level1 with car number 1.
        Menu.buyingCar();
        Assert.Equal(200, GameConstants.getCoins());
        Assert.False(Live("LockedIcon"));
        Menu.GameStart();
        Frames(1);
        Assert.Equal(1, GameConstants.carNumber);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Rewarded_video_unlocks_a_level_or_adds_coins_but_nothing_on_the_main_menu()
    {
        // The reward depends on the open screen: nothing on the main menu, one more open level on
        // level selection, and 250 coins on truck selection, shown at once in the coins text.
        Menu.showRewardedVideo();
        Assert.Equal(0, PlayerPrefs.GetInt(GameConstants.unlockedPref));
        Assert.Equal(0, GameConstants.getCoins());
        Menu.playButton();
        Menu.showRewardedVideo();
        Assert.True(Find("LevelButton2").GetComponent<UnityEngine.UI.Button>().interactable);
        Menu.carSelection(true);
        Menu.showRewardedVideo();
        Assert.Equal(250, GameConstants.getCoins());
        Assert.Equal("250", Text("CoinsText"));
    }

    [Fact]
    public void Unpaid_purchases_close_the_sheet_and_restore_finds_nothing()
    {
        // With purchases answered as unpaid, each of the three buy handlers still closes the
        // sheet; restore grants nothing, and three canceled lines are logged in all.
        foreach (var buy in new System.Action[] { Menu.RemoveAdsButtonPressed, Menu.unlockAllButtonPressed, Menu.unlockAllVehiclesPressed })
        {
            Find("InAppSheet").SetActive(true);
            buy();
            Assert.False(Live("InAppSheet"));
        }
        Menu.RestoreButtonClick();
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
        Assert.Equal(0, GameConstants.unlockedCars(3));
        Assert.Equal(3, Count("InApp Canceled"));
    }

    [Fact]
    public void Settings_set_quality_and_save_both_volumes()
    {
        Menu.settingsDialoug(true);
        // Index 2 marks only the medium check and logs "Quality level 3".
        Menu.changeQuality_Settings(2);
        Assert.True(Live("MediumCheck") && !Live("LowCheck") && !Live("HighCheck"));
        Assert.Equal(1, Count("Quality level 3"));
        // Moving a slider saves its value to PlayerPrefs and applies it to the matching source at
        // once: effects to Result and music to Music.
        Find("VolumeSlider").GetComponent<UnityEngine.UI.Slider>().value = 0.3f;
        Find("MusicSlider").GetComponent<UnityEngine.UI.Slider>().value = 0.6f;
        Assert.Equal(0.3f, PlayerPrefs.GetFloat(GameConstants.fxVolume));
        Assert.Equal(0.6f, PlayerPrefs.GetFloat(GameConstants.musicVolume));
        Assert.Equal(0.3f, Find("Result").GetComponent<AudioSource>().volume);
        Assert.Equal(0.6f, Find("Music").GetComponent<AudioSource>().volume);
        SoundManager_Script._instance.set_AudioListinerVolume(0.8f);
        Assert.Equal(0.8f, Find("Effects").GetComponent<AudioSource>().volume);
        Menu.settingsDialoug(false);
        Assert.False(Live("SettingsDialog"));
    }

    [Fact]
    public void About_us_opens_and_closes_and_links_open_their_addresses()
    {
        Menu.aboutUsDialoug(true);
        Assert.True(Live("AboutUsDialog"));
        Assert.Equal(Menu.aboutUs_text, Text("AboutUsText"));
        Menu.aboutUsDialoug(false);
        Assert.False(Live("AboutUsDialog"));
        Menu.rateUSButton();
        Menu.moreAppsButton();
        Menu.visitFacebook();
        Menu.visitYoutube();
        Menu.visitTwitter();
        Menu.visitGooglePlus();
        Menu.privacyPolicy();
        // Each link handler opens its own URL exactly once; the rate and more-apps URLs come from
        // the ads instance.
        var urls = new[] { ConsoliAds.Instance.RateUsURL(), ConsoliAds.Instance.MoreFunURL(), Menu.fb_Link, Menu.youTube_Link, Menu.twitterLink, Menu.gPlus_Link, Menu.privacyLink };
        Assert.All(urls, url => Assert.Equal(1, Count("Open URL " + url)));
    }

    [Fact]
    public void Traffic_stops_while_the_player_is_in_its_trigger_and_drives_on_after()
    {
        Level(1);
        var car = Find("TrafficCar").GetComponent<SWS.splineMove>();
        // While the player is in the trigger the traffic car stays stopped; after the player
        // leaves, it is still stopped at 0.4 s and moving again by 0.6 s.
        Enter("TrafficTrigger");
        Wait(1);
        Assert.False(car.moving);
        Exit("TrafficTrigger");
        Wait(0.4f);
        Assert.False(car.moving);
        Wait(0.2f);
        Assert.True(car.moving);

        // While the car is stopped, its wheel's rotation stays the same for a second; one frame
        // after both contacts end, the rotation has changed.
        var wheel = Find("TrafficWheel1").transform;
        Enter("TrafficTrigger");
        Enter("TrafficCar");
        var stopped = wheel.rotation.x;
        Wait(1);
        Assert.Equal(stopped, wheel.rotation.x);
        Exit("TrafficTrigger");
        Exit("TrafficCar");
        Frames(1);
        Assert.NotEqual(stopped, wheel.rotation.x);
    }

    [Fact]
    public void Doors_open_when_the_player_enters_and_close_when_it_leaves()
    {
        Level(1);
        // Each trigger makes its door play the open clip on entry and the close clip on exit;
        // playing holds the name of the current clip.
        foreach (var (trigger, door, open, close) in new[] {
            ("GarageDoorTrigger", "GarageDoor", "GarageDoorOpen", "GarageDoorClose"),
            ("WHDoor1Trigger", "WHDoorLeft", "WHDoor1Open", "WHDoor1Close"),
            ("WHDoor2Trigger", "WHDoorRight", "WHDoor2Open", "WHDoor2Close") })
        {
            Enter(trigger);
            Assert.Equal(open, Find(door).GetComponent<Animation>().playing);
            Exit(trigger);
            Assert.Equal(close, Find(door).GetComponent<Animation>().playing);
        }
    }
}
