using System;
using UnityEngine;

public enum UpgradesType { Attack, Speed, Life, Coin }

[Serializable]
public class UpgradesData {
    public UpgradesType type;
    public Sprite icon;
    // Keys of Config.weaponDoc.
    public string upgradeName;
    public string description;
    public string unit;
    // Per level: x the value at that level, y the price of the next.
    public Vector2[] ValAndPrice;
}
