/*
 * Runs the main menu scene: ad and banner calls, the level and car selection screens, coin
 * purchases of cars, in-app purchases, quality settings and the about and settings dialogs. Awake
 * and Start set up the screen, the sound manager's sliders and a two-second loading overlay. Play
 * switches to level selection, which reads the unlocked-level count from PlayerPrefs; car
 * selection then walks the cars array through carNumber, which PlayLevel and GameStart pass on
 * before loading "Level1". Purchase and rewarded-video results come back through
 * PurchaseSuccessful, PurchaseFailed and RewardedVideoShown, which write PlayerPrefs and refresh
 * the matching UI.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class Menus_Script_Handler : MonoBehaviour, IGSSInAppPurchases
{

    public GameObject PlayButton;

    public GameObject inAppSheet;

    public GameObject RemoveAdsButton;

    public GameObject rewardedVideoBtn;

    public GameObject loadingScreenObject;

    public GameObject main_menu_screen;

    public GameObject level_selection;

    public GameObject unlockAllButton;

    public GameObject restore;

    public GameObject noAbout_US_MoreApps;

    public GameObject aboutUs_Dialoug;

    public GameObject aboutUsButton;

    public string aboutUs_text;
    public Text aboutUs_Text_UI;


    public GameObject settings_Dialoug;

    public GameObject lowCheck;

    public GameObject mediumCheck;

    public GameObject highCheck;

    public string fb_Link;

    public string youTube_Link;

    public string gPlus_Link;

    public string twitterLink;

    public GameObject[] level;

    /// <summary>
    /// Highest unlocked level count, cached by levelCheck from PlayerPrefs with a default of 1.
    /// </summary>
    public int playerPrefUnlockValue;
    private static int adCount = 0;
    private Color aplhaValue;
    private Image img;

    public GameObject carSelectionScreen, carSelectionObj, nextCarBtn, previousCarBtn, lockedIcon;
    public GameObject[] cars;
    public Text Coins;
    /// <summary>
    /// Together with inLevelSelection, decides what Escape does in Update and which reward
    /// RewardedVideoShown grants.
    /// </summary>
    public bool inCarSelection = false;
    /// <summary>
    /// Index into cars of the car now shown; reset to 0 on entering car selection and handed to
    /// GameConstants.carNumber when a scene loads.
    /// </summary>
    int carNumber;
    /// <summary>
    /// Last price set by DecidePrice; buyingCar checks the player's coins against this stored
    /// value.
    /// </summary>
    int carPrice;

    public bool inLevelSelection = false;

    public bool enableHints_loadingScreen = false;

    public bool usingAboutUs_Dialoug = false;

    public bool clearData = false;

    public GSSInAppPurchases gssInApp;

    public Slider volumeSilder_ref;
    public Slider musicSilder_ref;


    public string privacyLink;
    void Awake()
    {
        ConsoliGSSUtills.showBanner();
        // Resets the time scale in case the previous scene left the game paused or slowed, so menu
        // timers and tweens run.
        Time.timeScale = 1;
        if (enableHints_loadingScreen)
            Hint_Populate_Data.enableHints = true;
        else
            Hint_Populate_Data.enableHints = false;

        // Picks either the about-us button with its text filled in, or the more-apps object, so
        // only one of the two is visible.
        if (usingAboutUs_Dialoug)
        {
            aboutUs_Text_UI.text = aboutUs_text;
            aboutUsButton.SetActive(true);
            noAbout_US_MoreApps.SetActive(false);
        }
        else
        {
            noAbout_US_MoreApps.SetActive(true);
            aboutUsButton.SetActive(false);
        }

        Coins.text = GameConstants.getCoins().ToString();
    }

    void Start()
    {
        SoundManager_Script._instance.playMusic_Sound(SoundManager_Script._instance.mmSound);
        // Hands this scene's sliders to the sound manager singleton so its volume and music
        // controls drive them.
        SoundManager_Script._instance.volumeSilder = volumeSilder_ref;
        SoundManager_Script._instance.musicSilder = musicSilder_ref;
        StartCoroutine(loadScreenDisplay());
      
        if (PlayerPrefs.GetInt("RemoveAds") == 1)
        {
            RemoveAdsButton.SetActive(false);
        }
        else { RemoveAdsButton.SetActive(true); }

        showMainMenuAds();
        ConsoliGSSUtills.showBanner();
        {
            // One-shot flag: when set to "Yes" the menu skips straight to level selection, then
            // deletes the key and sets ChartBoastPart so the next showMainMenuAds call takes
            // effect.
            if (PlayerPrefs.GetString("Coming_From_GP").Equals("Yes"))
            {
                playButton();
                PlayerPrefs.DeleteKey("Coming_From_GP");
                PlayerPrefs.SetInt("ChartBoastPart", 1);
            }
        }
    }
    public void privacyPolicy()
    {
        SoundManager_Script._instance.buttonClickSound();
        Application.OpenURL(privacyLink);
    }
    void showMainMenuAds()
    {
        // Acts only once per ChartBoastPart flag: it flips MM_Ad_Call between 0 and 1 and then
        // clears ChartBoastPart, so later calls do nothing until the flag is set again.
        if (PlayerPrefs.GetInt("ChartBoastPart") == 1)
        {
            if (PlayerPrefs.GetInt("MM_Ad_Call") == 0)
            {
                Debug.Log("Calling 1st ConsoliGSSUtills.showAd = 1");
                PlayerPrefs.SetInt("MM_Ad_Call", 1);
            }
            else
            {
                Debug.Log("Calling 2nd ConsoliGSSUtills.showAd = 1");
                PlayerPrefs.SetInt("MM_Ad_Call", 0);
            }

            PlayerPrefs.SetInt("ChartBoastPart", 0);
        }
    }



    IEnumerator loadScreenDisplay()
    {
        Debug.Log("Banner Call Sent Now Show Ad = Banner");
        ConsoliGSSUtills.showBanner();
        loadingScreenObject.SetActive(true);
        // WaitForSeconds uses scaled time, so the overlay depends on Awake having set
        // Time.timeScale to 1.
        yield return new WaitForSeconds(2f);
        loadingScreenObject.SetActive(false);

    }

    void Update()
    {
        // On the main menu Escape triggers the exit ad; in level selection it goes back to the
        // main menu. In car selection inLevelSelection is false and inCarSelection true, so Escape
        // does nothing there.
        if (!inLevelSelection && !inCarSelection)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Debug.Log("Interstitial Call Sent Now Show Ad = AppExit Interstitial");
                ConsoliGSSUtills.showExitAd();
            }
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && inLevelSelection)
        {
            backButton();
        }
    }

    public void aboutUsDialoug(bool show)
    {
        SoundManager_Script._instance.buttonClickSound();
        if (show == true)
        {
            aboutUs_Dialoug.SetActive(true);
        }
        else if (show == false)
        {
            aboutUs_Dialoug.SetActive(false);
        }
    
    }

    public void settingsDialoug(bool show)
    {
        SoundManager_Script._instance.buttonClickSound();
        if (show == true)
        {
            settings_Dialoug.SetActive(true);
        }
        else if (show == false)
        {
            settings_Dialoug.SetActive(false);
        }

    }
    /// <summary>
    /// Entering car selection hides level selection and leaves inLevelSelection false, so Escape
    /// and RewardedVideoShown treat this as car selection. Leaving it restores level selection and
    /// hides every car. Entering always starts from car 0 with the previous button hidden and the
    /// next button shown.
    /// </summary>
    public void carSelection(bool show)
    {
        SoundManager_Script._instance.buttonClickSound();
        carSelectionScreen.SetActive(show);
        carSelectionObj.SetActive(show);
        inCarSelection = show; inLevelSelection = !show;
        level_selection.SetActive(!show);
        if (show)
        {
            cars[0].SetActive(true);
            carNumber = 0;
            previousCarBtn.SetActive(false);
            nextCarBtn.SetActive(true);
        }
        else
        {
            lockedIcon.SetActive(false);
            for (int i = 0; i < cars.Length; i++)
                cars[i].SetActive(false);
        }
    }
    public void nextCar()
    {
        SoundManager_Script._instance.buttonClickSound();
        cars[carNumber].SetActive(false);
        // With four cars, moving from index 2 to 3 makes carNumber equal cars.Length - 1, which
        // hides the next button.
        cars[carNumber + 1].SetActive(true);
        carNumber++;
        previousCarBtn.SetActive(true);
        if (carNumber == cars.Length - 1)
        {
            nextCarBtn.SetActive(false);
        }
        // A locked car shows the lock icon with its price; calling DecidePrice here also stores
        // that price in carPrice for buyingCar.
        if (GameConstants.unlockedCars(carNumber) == 0)
        {
            lockedIcon.SetActive(true);
            lockedIcon.transform.GetChild(1).GetComponent<Text>().text = DecidePrice(carNumber) + " coins";
        }
        else
            lockedIcon.SetActive(false);
    }
    /// <summary>
    /// Maps car indices 1, 2 and 3 to 1000, 1500 and 2000 coins; any other index leaves carPrice at
    /// its previous value and returns that.
    /// </summary>
    public int DecidePrice(int index)
    {
        switch (index)
        {
            case 1:
                carPrice = 1000;
                break;
            case 2:
                carPrice = 1500;
                break;
            case 3:
                carPrice = 2000;
                break;
        }
        return carPrice;
    }
    public void buyingCar()
    {
        SoundManager_Script._instance.buttonClickSound();
        // Example: with car 2 shown, carPrice is 1500; 2000 coins drop to 500 and the car's unlock
        // pref is set to 1, so GameStart will accept it.
        if (carPrice <= GameConstants.getCoins())
        {
            GameConstants.setCoins(GameConstants.getCoins() - DecidePrice(carNumber));
            PlayerPrefs.SetInt(GameConstants.unlockCarPref + carNumber, 1);
            Coins.text = GameConstants.getCoins() + "";
            lockedIcon.SetActive(false);
        }
    }
    public void previousCar()
    {
        SoundManager_Script._instance.buttonClickSound();
        cars[carNumber].SetActive(false);
        cars[carNumber - 1].SetActive(true);
        carNumber--;
        nextCarBtn.SetActive(true);
        if (carNumber == 0)
        {
            previousCarBtn.SetActive(false);
        }

        // Same lock check as nextCar, so the icon and carPrice always match the car just shown.
        if (GameConstants.unlockedCars(carNumber) == 0)
        {
            lockedIcon.SetActive(true);
            lockedIcon.transform.GetChild(1).GetComponent<Text>().text = DecidePrice(carNumber) + " coins";
        }
        else
            lockedIcon.SetActive(false);
    }
    
    
    public void rateUSButton()
    {
        SoundManager_Script._instance.buttonClickSound();
        CustomAnalytics.logDesignEvent("User Rated from Main Menu Button");
        Application.OpenURL(ConsoliAds.Instance.RateUsURL());
    }

    public void moreAppsButton()
    {
        SoundManager_Script._instance.buttonClickSound();
        CustomAnalytics.logDesignEvent("User Rated from Main Menu Button");
        Application.OpenURL(ConsoliAds.Instance.MoreFunURL());
    }

    public void visitFacebook()
    {
        SoundManager_Script._instance.buttonClickSound();
        Application.OpenURL(fb_Link);
    }

    public void visitYoutube()
    {
        SoundManager_Script._instance.buttonClickSound();
        Application.OpenURL(youTube_Link);
    }

    public void visitTwitter()
    {
        SoundManager_Script._instance.buttonClickSound();
        Application.OpenURL(twitterLink);
    }

    public void visitGooglePlus()
    {
        SoundManager_Script._instance.buttonClickSound();
        Application.OpenURL(gPlus_Link);
    }


    public void PurchaseSuccessful(string Id)
    {

        // The three SKU checks are independent; index 0 removes ads, 1 unlocks all levels, 2
        // unlocks all cars.
        if (Id.Equals(GSSInAppPurchases.instance.SKUS[0].ID))
        {
            CustomAnalytics.logDesignEvent("Remove Ads In Apps Purchased Successfully");
            ConsoliGSSUtills.removeAds();
            RemoveAdsButton.SetActive(false);
        }


        if (Id.Equals(GSSInAppPurchases.instance.SKUS[1].ID))
        {
            CustomAnalytics.logDesignEvent("Unlock All(Levels) In Apps Purchased Successfully");
            // Setting the count to level.Length makes levelCheck enable every level button.
            PlayerPrefs.SetInt(GameConstants.unlockedPref, level.Length);
            levelCheck();

        }


        if (Id.Equals(GSSInAppPurchases.instance.SKUS[2].ID))
        {
            CustomAnalytics.logDesignEvent("Unlock All(vehicles) In Apps Purchased Successfully");
            for(int i = 0; i < cars.Length; i++)
            {
                PlayerPrefs.SetInt(GameConstants.unlockCarPref + i, 1);
            }
            // The car now shown is unlocked along with the rest, so its lock icon is hidden at
            // once.
            lockedIcon.SetActive(false);

        }
    }

    public void RemoveAdsButtonPressed()
    {
        SoundManager_Script._instance.buttonClickSound();
        handlerIAPItem(GSSInAppPurchases.instance.SKUS[0].ID);
    }

    /// <summary>
    /// Passes this component, which implements IGSSInAppPurchases, to the purchase call as the
    /// receiver of the outcome.
    /// </summary>
    public void handlerIAPItem(string id)
    {
        GSSInAppPurchases.PurchaseItem(id, this);
    }

    public void playButton()
    {
        SoundManager_Script._instance.buttonClickSound();
        SoundManager_Script._instance.playMusic_Sound(SoundManager_Script._instance.ssSound);
        main_menu_screen.SetActive(false);
        level_selection.SetActive(true);
        // Marks level selection active so Escape returns to the main menu and a rewarded video
        // unlocks a level.
        inLevelSelection = true;
        level_selection_initaliztion();
    }


    public void changeQuality_Settings(int choice)
    {
        SoundManager_Script._instance.buttonClickSound();
        // Choices 1, 2 and 3 map to quality levels 1, 3 and 5; only the high setting turns on 2x
        // antialiasing, and any other value changes nothing. The false argument skips expensive
        // changes such as switching antialiasing.
        switch (choice)
        {
            case 1:
                QualitySettings.SetQualityLevel(1, false);
                QualitySettings.vSyncCount = 0;
                QualitySettings.antiAliasing = 0;
                lowCheck.SetActive(true);
                mediumCheck.SetActive(false);
                highCheck.SetActive(false);
                break;
            case 2:
                QualitySettings.SetQualityLevel(3, false);
                QualitySettings.vSyncCount = 0;
                QualitySettings.antiAliasing = 0;
                lowCheck.SetActive(false);
                mediumCheck.SetActive(true);
                highCheck.SetActive(false);
                break;
            case 3:
                QualitySettings.SetQualityLevel(5, false);
                QualitySettings.vSyncCount = 0;
                QualitySettings.antiAliasing = 2;
                lowCheck.SetActive(false);
                mediumCheck.SetActive(false);
                highCheck.SetActive(true);
                break;

        }
    }

    public void RestoreButtonClick()
    {
        SoundManager_Script._instance.buttonClickSound();
        GSSInAppPurchases.restorePurchases(this);
    }

    public void level_selection_initaliztion()
    {
        Time.timeScale = 1;
        // Once every level is unlocked, the unlock-all and rewarded-video buttons are hidden
        // because neither has anything left to unlock.
        if (PlayerPrefs.GetInt(GameConstants.unlockedPref) >= level.Length)
        {
            unlockAllButton.SetActive(false);
            rewardedVideoBtn.SetActive(false);
        }

        CustomAnalytics.logDesignEvent("Showing : " + Application.loadedLevelName);


        levelCheck();
    }

    public void levelCheck()
    {
        playerPrefUnlockValue = PlayerPrefs.GetInt(GameConstants.unlockedPref, 1);

        // Enables the first min(unlocked, level.Length) buttons and hides each one's first child;
        // for example a stored value of 3 with 10 levels enables levels 0 to 2.
        for (int i = 0; i < playerPrefUnlockValue && i < level.Length; i++)
        {
            level[i].transform.GetChild(0).gameObject.SetActive(false);
            level[i].GetComponent<Button>().interactable = true;
        }
    }

    public void showRewardedVideo()
    {
        SoundManager_Script._instance.buttonClickSound();
        ConsoliGSSUtills.showRewardedVideo();
    }

    public void RewardedVideoShown()
    {
        if (inLevelSelection == true)
        {
            // Each rewarded video in level selection raises the unlocked count by one, starting
            // from the default of 1.
            PlayerPrefs.SetInt(GameConstants.unlockedPref, PlayerPrefs.GetInt(GameConstants.unlockedPref, 1) + 1);
            levelCheck();
        }
        else if (inCarSelection == true)
        {
            // In car selection the reward adds 250 to the "XPCoins" pref, then refreshes the label
            // from GameConstants.getCoins().
            PlayerPrefs.SetInt("XPCoins", PlayerPrefs.GetInt("XPCoins", 0) + 250);
            Coins.text = GameConstants.getCoins() + "";
        }
    }

    public void PlayLevel(int levelNumber)
    {
        // Loads the level whatever the lock state of the chosen car, storing both the level number
        // and carNumber first.
        ConsoliGSSUtills.showAd(5);
        SoundManager_Script._instance.buttonClickSound();
        PlayerPrefs.SetInt(GameConstants.selectedPref, levelNumber);
        loadingScreenObject.SetActive(true);
        GameConstants.carNumber = carNumber;
        SceneManager.LoadScene("Level1");
    }
    public void GameStart()
    {
        // Loads only when the car shown is unlocked; unlike PlayLevel it does not set the selected
        // level pref.
        if (GameConstants.unlockedCars(carNumber) == 1)
        {
            SoundManager_Script._instance.buttonClickSound();
            loadingScreenObject.SetActive(true);
            GameConstants.carNumber = carNumber;
            SceneManager.LoadScene("Level1");
        }
    }


    public void backButton()
    {
        SoundManager_Script._instance.buttonClickSound();
        SoundManager_Script._instance.playMusic_Sound(SoundManager_Script._instance.mmSound);
        main_menu_screen.SetActive(true);
        level_selection.SetActive(false);

        // Only the level flag is cleared; inCarSelection is left as it was.
        inLevelSelection = false;

        showMainMenuAds();
    }

    public void unlockAllButtonPressed()
    {
        SoundManager_Script._instance.buttonClickSound();
        handlerIAPItem(GSSInAppPurchases.instance.SKUS[1].ID);
    }
    
    public void unlockAllVehiclesPressed()
    {
        SoundManager_Script._instance.buttonClickSound();
        handlerIAPItem(GSSInAppPurchases.instance.SKUS[2].ID);
    }


    public void PurchaseFailed(string Id)
    {
        if (GSSInAppPurchases.instance.SKUS[0].ID.Equals(Id))
        {
            Debug.Log("######################## Remove Ads InApp Canceled ###########################");
        }



        if (GSSInAppPurchases.instance.SKUS[1].ID.Equals(Id))
        {
            Debug.Log("######################## Unlock All(Levels) InApp Canceled ###########################");
        }
        if (GSSInAppPurchases.instance.SKUS[2].ID.Equals(Id))
        {
            Debug.Log("######################## Unlock All(Vehicles) InApp Canceled ###########################");
        }

        // The purchase sheet is hidden on every failure, whichever SKU matched.
        inAppSheet.SetActive(false);
    }
}
