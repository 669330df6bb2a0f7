/*
 * Gives other scripts the audio controller, settings and pool through instance, which Awake sets.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
    public static GameManager instance;
    public AudioController audioController;
    public GameSetting setting;
    public GamePool gamePool;

    void Awake()
    {
        instance = this;
    }
}
