/*
 * Keeps the upgrades on offer and each type's level, which starts at 0.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// The upgrades on offer and the level reached in each.
/// </summary>
public class UpgradesSetting : MonoBehaviour {
    public static UpgradesSetting instance;
    public List<UpgradesData> _actionList;
    Dictionary<UpgradesType, int> _levels = new Dictionary<UpgradesType, int>();

    void Awake()
    {
        instance = this;
    }
    public int getSettingLevelByEnum(UpgradesType type)
    {
        int level;
        // A type never upgraded is absent from the dictionary, and TryGetValue leaves level at 0.
        _levels.TryGetValue(type, out level);
        return level;
    }
    public int upgrade(UpgradesData data)
    {
        // For example, a type at level 2 becomes 3, which is returned.
        _levels[data.type] = getSettingLevelByEnum(data.type) + 1;
        return _levels[data.type];
    }
}
