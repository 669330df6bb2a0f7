/*
 * Keeps mission scene names in play order plus the current level and index, both 0 until
 * setCurLevel is called.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// The mission scenes in order and the level being played.
/// </summary>
public class SceneSetting : MonoBehaviour {
    public static SceneSetting instance;
    public List<string> missionScenes;
    int _curLevel;
    int _curLevelIdx;

    void Awake()
    {
        instance = this;
    }
    public int getMissionNumberByName(string sceneName)
    {
        // Missions number from 1, so "Level2" gives 2 and an unlisted name gives 0.
        return missionScenes.IndexOf(sceneName) + 1;
    }
    public void setCurLevel(int level, int idx)
    {
        _curLevel = level;
        _curLevelIdx = idx;
    }
    public int getCurLevel()
    {
        return _curLevel;
    }
    public int getCurLevelIdx()
    {
        return _curLevelIdx;
    }
}
