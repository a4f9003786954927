using UnityEngine;

/// <summary>
/// PlayerPrefs key names and the coin and truck unlock rules shared by the menu and gameplay.
/// </summary>
public static class GameConstants
{
    public const string selectedPref = "SelectedLevel";
    public const string unlockedPref = "UnlockedLevels";
    public const string unlockCarPref = "UnlockedCar";
    public const string fxVolume = "FxVolume";
    public const string musicVolume = "MusicVolume";

    /// <summary>The truck picked in truck selection, handed from the menu to the gameplay scene.</summary>
    public static int carNumber;

    public static int getCoins()
    {
        return PlayerPrefs.GetInt("XPCoins");
    }

    public static void setCoins(int coins)
    {
        PlayerPrefs.SetInt("XPCoins", coins);
    }

    /// <summary>The 500 coins that the level complete dialog counts up to.</summary>
    public static void addCoins()
    {
        setCoins(getCoins() + 500);
    }

    /// <summary>1 when the truck is bought or unlocked, else 0; truck 0 is the free starting truck.</summary>
    public static int unlockedCars(int index)
    {
        return index == 0 || PlayerPrefs.GetInt(unlockCarPref + index) == 1 ? 1 : 0;
    }
}
