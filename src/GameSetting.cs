/*
 * Holds the player's coins, which coinConsume lowers by the count, and two clips.
 */
using UnityEngine;

public class GameSetting : MonoBehaviour {
    public int myCoin;
    public AudioClip winAudio;
    public AudioClip countAudio;

    public void coinConsume(int count)
    {
        myCoin -= count;
    }
}
