using LitJson;
using UnityEngine;

public static class Config {
    /// <summary>
    /// "cn" for Chinese system languages, else "en".
    /// </summary>
    public static string LANGUAGE_PATH
    {
        get
        {
            return Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified ? "cn" : "en";
        }
    }
    /// <summary>
    /// Names and descriptions of the upgrades in the system language.
    /// </summary>
    public static JsonData weaponDoc
    {
        get { return JsonMapper.ToObject(Resources.Load<TextAsset>(LANGUAGE_PATH + "/weapon").text); }
    }
}
