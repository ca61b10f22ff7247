using UnityEngine;

public class WeaponData
{
    public string Name;

    // The gun becomes the player's; nothing is charged.
    public void BuyApply(int value)
    {
        // A value of 1 marks the gun as owned, as the tests read it.
        PlayerPrefs.SetInt(Name + "_Bought", value);
    }
}
