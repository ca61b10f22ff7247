/*
 * Keeps one shared User and saves its currencies, the long one as a string.
 */
using UnityEngine;

public static class App
{
    public static User User = new User();

    public static void SaveGame()
    {
        PlayerPrefs.SetString("SoftCurrency", User.SoftCurrency.ToString());
        PlayerPrefs.SetInt("HardCurrency", User.HardCurrency);
    }
}
