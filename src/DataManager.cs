using LitJson;
using UnityEngine;
/// <summary>
/// Holds the UI texts of the system language.
/// </summary>
public class DataManager : MonoBehaviour {
    public static DataManager instance;
    public JsonData doc;

    void Awake()
    {
        instance = this;
        doc = JsonMapper.ToObject(Resources.Load<TextAsset>(Config.LANGUAGE_PATH + "/text").text);
    }
}
