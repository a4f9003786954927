/*
 * Runs one gameplay scene from start to finish. On wake it reads the chosen and unlocked level
 * from PlayerPrefs, switches on that level's object and shows a two-second loading screen before
 * the objective dialog. Pause, fail and complete all hide the three control objects and set time
 * to a near-zero scale. Fail and complete share one flag, so only the first outcome in a scene
 * takes effect. Restart, home and next each reset time or prefs before loading a scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Gameplay_Script_Handler : MonoBehaviour
{
    /// <summary>
    /// gp_1 to gp_3 are always shown or hidden together by the two button helpers.
    /// </summary>
    public GameObject objective_dailoug, gp_1, gp_2, gp_3, loadingScreenObject, fade, pause_dailoug, level_fail, level_complete;
    /// <summary>
    /// Indexed directly by level number, so level 1 uses element 1 and element 0 is never loaded by
    /// this class.
    /// </summary>
    public GameObject[] totalLevels;
    public Image parkingImage;

    /// <summary>
    /// The two test flags work as manual triggers: Update clears each one and then raises the
    /// matching dialog once.
    /// </summary>
    public bool level_complete_or_fail_event, displayAdsOnce, level_complete_test, level_fail_test;
    public GameObject rate_us_dialoug;
    public int selectedLevel_Prefs, unlockedLevel_Prefs;
    public static Gameplay_Script_Handler _instance;
    /// <summary>
    /// Unity's == reports a destroyed object as null, so a handler from a reloaded scene replaces
    /// the stale static reference.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        ConsoliGSSUtills.showBanner();
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.playMusic_Sound(SoundManager_Script._instance.gpSound);
        }
        // Both prefs default to 1, so a fresh install starts at level 1 with only level 1
        // unlocked.
        selectedLevel_Prefs = PlayerPrefs.GetInt(GameConstants.selectedPref, 1);
        unlockedLevel_Prefs = PlayerPrefs.GetInt(GameConstants.unlockedPref, 1);
        // Time scale is global and outlives scene loads, so it is reset here in case the last
        // scene ended paused.
        Time.timeScale = 1;
        PlayerPrefs.SetInt("ChartBoastPart",1);
        Debug.Log("Hide Banner and Log Screen Event Call Sent");
        CustomAnalytics.logLevelStarted("Level", selectedLevel_Prefs.ToString());
        Debug.Log("Selected" + selectedLevel_Prefs);


        // A level equal to or above the array length activates no level object, but the loading
        // screen and objective still run.
        if (selectedLevel_Prefs < totalLevels.Length)
        {
            loadLevel(selectedLevel_Prefs);
        }
        
        StartCoroutine(loadScreenDisplay());
    }
    /// <summary>
    /// The two-second wait uses scaled time, which Awake has just set to 1.
    /// </summary>
    IEnumerator loadScreenDisplay()
    {
        loadingScreenObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        loadingScreenObject.SetActive(false);

        display_objective_dailoug();

    }
    /// <summary>
    /// The fill is the caller's progress value, and Image clamps it to the 0 to 1 range. Leaving
    /// the zone hides the bar and resets it to 0, so re-entering starts empty.
    /// </summary>
    public void UpdateParking(bool inCollider, float amount)
    {
        if (inCollider)
        {
            if (!parkingImage.gameObject.activeSelf)
            {
                parkingImage.gameObject.SetActive(true);
            }
            parkingImage.fillAmount = amount;
        }
        else
        {
            if (parkingImage.gameObject.activeSelf)
            {
                parkingImage.gameObject.SetActive(false);
            }
            parkingImage.fillAmount = 0;
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Escape, which is also the Android back key, opens the pause menu through the same path
        // as the pause button.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            pause_game_play();
        }
        if (level_complete_test)
        {
            level_complete_test = false;
            level_complete_dailoug();
        }
        if (level_fail_test)
        {
            level_fail_test = false;
            level_fail_dailoug();
        }
    }
    public void rateUSButton()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        CustomAnalytics.logDesignEvent("User Rated from Gameplay");
        Application.OpenURL(ConsoliAds.Instance.RateUsURL());
        // Rating goes on, as Not now does, to the complete dialog held back for the rate prompt.
        not_now_rate();
    }
    public void hide_all_game_play_buttons()
    {
        gp_1.SetActive(false);
        gp_2.SetActive(false);
        gp_3.SetActive(false);
    }
    public void show_all_game_play_buttons()
    {
        gp_1.SetActive(true);
        gp_2.SetActive(true);
        gp_3.SetActive(true);
    }
    void display_objective_dailoug()
    {
        objective_dailoug.SetActive(true);
        objective_text();

    }
    /// <summary>
    /// The message goes to the Text on child 1 of child 0. Levels outside 1 to 10 keep whatever
    /// text that object already held.
    /// </summary>
    void objective_text()
    {
        if (selectedLevel_Prefs == 1)
        {
            objective_dailoug.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "Follow the Map and Collect Cars from given point.";
        }else if (selectedLevel_Prefs == 2)
        {
            objective_dailoug.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "Follow the Map and Collect Tree Logs from given point.";
        }
        else if (selectedLevel_Prefs == 3)
        {
            objective_dailoug.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "Follow the Map and Collect Cargo from given point.";
        }
        else if (selectedLevel_Prefs == 4)
        {
            objective_dailoug.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "Follow the Map and Collect Cars from given point.";
        }
        else if (selectedLevel_Prefs == 5)
        {
            objective_dailoug.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "Follow the Map and Collect Tree Logs from given point.";
        }
        else if (selectedLevel_Prefs == 6)
        {
            objective_dailoug.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "Follow the Map and Collect Cars from given point.";
        }
        else if (selectedLevel_Prefs == 7)
        {
            objective_dailoug.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "Follow the Map and Collect Cargo from given point.";
        }
        if (selectedLevel_Prefs == 8)
        {
            objective_dailoug.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "Follow the Map and Collect Tree Logs from given point.";
        }
        else if (selectedLevel_Prefs == 9)
        {
            objective_dailoug.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "Follow the Map and Collect Cars from given point.";
        }
        else if (selectedLevel_Prefs == 10)
        {
            objective_dailoug.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "Follow the Map and Collect Cargo from given point.";
        }

    }
    /// <summary>
    /// Reuses the objective dialog's Text. Closing it goes through Ok_dailoug_pressed, which brings
    /// the controls back two seconds later.
    /// </summary>
    public void showSecondaryObjective(string txt)
    {
        objective_dailoug.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = txt;
        objective_dailoug.SetActive(true);
    }
    public void Ok_dailoug_pressed()
    {

        objective_dailoug.SetActive(false);

        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        StartCoroutine(show_game_play_buttons_after(2f));

    }
    /// <summary>
    /// WaitForSeconds uses scaled time, so if the game is paused during the delay, the buttons stay
    /// hidden until time resumes.
    /// </summary>
    IEnumerator show_game_play_buttons_after(float delay)
    {
        yield return new WaitForSeconds(delay);

        show_all_game_play_buttons();
    }
    public void pause_game_play()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
            SoundManager_Script._instance.gp_Sound_Stop();
        }
        Debug.Log("Interstitial Call Sent Now Show Ad = Pause Interstitial");
        ConsoliGSSUtills.showAd(3);

        hide_all_game_play_buttons();
        // A near-zero scale effectively freezes physics and scaled waits. Resume restores it to 1.
        Time.timeScale = 0.0000001f;
        pause_dailoug.SetActive(true);
    }
    public void resume_game_play()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
            SoundManager_Script._instance.gp_Sound_Resume();
        }
        show_all_game_play_buttons();
        Time.timeScale = 1;
        pause_dailoug.SetActive(false);
    }
    public void restart_game_play()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        Time.timeScale = 1;
        // Reloads the same scene, which creates a fresh handler and clears the outcome and ad
        // flags.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void home()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        Time.timeScale = 1;
        SceneManager.LoadScene(1);
    }





    public void not_now_rate()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        rate_us_dialoug.SetActive(false);
        level_complete.SetActive(true);
        // Starts the count-up on child 1 of child 0, ending at 500. LetterTyping sets the
        // near-zero time scale itself when the count finishes.
        level_complete.transform.GetChild(0).GetChild(1).gameObject.GetComponent<LetterTyping>().startPrinting(500);

    }
    public void level_fail_dailoug()
    {
        // Fail and complete share this flag, so, for example, a fail right after a complete is
        // ignored until the scene reloads.
        if (!level_complete_or_fail_event)
        {
            CustomAnalytics.logLevelFailed("Level", selectedLevel_Prefs.ToString());
            level_complete_or_fail_event = true;
            if (SoundManager_Script._instance != null)
            {
                SoundManager_Script._instance.gp_Sound_Stop();
                SoundManager_Script._instance.levelFail_Or_CompleteSound(SoundManager_Script._instance.levelFail);
            }
            hide_all_game_play_buttons();
            Handheld.Vibrate();
            Time.timeScale = 0.0000001f;
            level_fail.SetActive(true);
            showAds();
        }
    }
    public void level_complete_dailoug()
    {
        if (!level_complete_or_fail_event)
        {
            level_complete_or_fail_event = true;
            CustomAnalytics.logLevelCompleted("Level", selectedLevel_Prefs.ToString());
            GameConstants.addCoins();
            // Only a win on the highest unlocked level unlocks another. For example, selected 3
            // and unlocked 3 becomes unlocked 4, while replaying level 2 with 4 unlocked changes
            // nothing.
            if (PlayerPrefs.GetInt(GameConstants.selectedPref, 1) == PlayerPrefs.GetInt(GameConstants.unlockedPref, 1))
            {
                PlayerPrefs.SetInt(GameConstants.unlockedPref, (PlayerPrefs.GetInt(GameConstants.unlockedPref, 1)) + 1);
                unlockedLevel_Prefs = (PlayerPrefs.GetInt(GameConstants.unlockedPref, 1));
            }
            Handheld.Vibrate();
            if (SoundManager_Script._instance != null)
            {
                SoundManager_Script._instance.gp_Sound_Stop();
                SoundManager_Script._instance.levelFail_Or_CompleteSound(SoundManager_Script._instance.levelComplete);
            }
            hide_all_game_play_buttons();
            // The first win on level 3 shows the rate prompt in place of the complete dialog and
            // stores a marker so that it appears only once. The complete dialog then opens from
            // the prompt's buttons.
            if (PlayerPrefs.GetInt(GameConstants.selectedPref, 1) == 3 && PlayerPrefs.GetInt("rateDialoug_show") != 1)
            {
                PlayerPrefs.SetInt("rateDialoug_show", 1);
                rate_us_dialoug.SetActive(true);
            }
            else
            {
                rate_us_dialoug.SetActive(false);
                level_complete.SetActive(true);
                level_complete.transform.GetChild(0).GetChild(1).gameObject.GetComponent<LetterTyping>().startPrinting(500);
            }
            showAds();
        }
    }

    public void next_button_pressed()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        // Stores a marker and clears ChartBoastPart before going to the scene at build index 1.
        PlayerPrefs.SetString("Coming_From_GP", "Yes");
        PlayerPrefs.SetInt("ChartBoastPart", 0);
        SoundManager_Script._instance.levelFail_Or_CompleteSoundOff();
        SceneManager.LoadScene(1);
    }
    void loadLevel(int levelNumber)
    {
        totalLevels[levelNumber].SetActive(true);
    }

    /// <summary>
    /// displayAdsOnce limits this to one interstitial per scene, even though both fail and complete
    /// call it.
    /// </summary>
    void showAds()
    {
        if (!displayAdsOnce)
        {
            displayAdsOnce = true;
            PlayerPrefs.SetInt("ChartBoastPart",1);
            Debug.Log("Interstitial Call Sent Now Show Ad = Gameplay(Fail/Complete) Interstitial");
            ConsoliGSSUtills.showAd(2);
        }
    }
}
