using UnityEngine;

/// <summary>
/// The player's choices, as the game's menus store them in PlayerPrefs.
/// </summary>
public static class PlayerPrefWrapper {

    public const string CHOOSEN_CAR_KEY = "ChoosenCar";
    public const string SPEED_TYPE_KEY = "SpeedType";
    // One key per car: "<car tag>.LevelUpgrate".
    public const string LEVEL_UPGRATE_KEY = ".LevelUpgrate";

    public static string getChoosenCar()
    {
        return PlayerPrefs.GetString(CHOOSEN_CAR_KEY);
    }
    public static string getSpeedType()
    {
        return PlayerPrefs.GetString(SPEED_TYPE_KEY);
    }
    public static int getLevelUpgrate(string carTag)
    {
        return PlayerPrefs.GetInt(carTag + LEVEL_UPGRATE_KEY);
    }
}
