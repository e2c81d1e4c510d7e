using System;
using UnityEngine;

/// <summary>
/// The upgrades of the game; each entry keeps its flags in PlayerPrefs under its name.
/// </summary>
public class UpgradeSimple : MonoBehaviour
{
    public Upgrade[] upgrades;

    [Serializable]
    public class Upgrade
    {
        public string name;
        public bool isActive;
        public bool isBought;

        public void Save()
        {
            PlayerPrefs.SetInt(name + " Active", isActive ? 1 : 0);
            PlayerPrefs.SetInt(name + " Bought", isBought ? 1 : 0);
        }
    }
}
