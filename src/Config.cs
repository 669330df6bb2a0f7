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
    static string _weaponPath;
    static JsonData _weaponDoc;
    /// <summary>
    /// Names and descriptions of the upgrades in the system language, read once per language.
    /// </summary>
    public static JsonData weaponDoc
    {
        get
        {
            if (_weaponPath != LANGUAGE_PATH)
            {
                _weaponPath = LANGUAGE_PATH;
                _weaponDoc = JsonMapper.ToObject(Resources.Load<TextAsset>(_weaponPath + "/weapon").text);
            }
            return _weaponDoc;
        }
    }
}
