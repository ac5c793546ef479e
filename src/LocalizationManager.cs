using System.Collections.Generic;

/// <summary>
/// On-screen texts by key, in English.
/// </summary>
public class LocalizationManager
{
    static LocalizationManager instance;
    Dictionary<string, string> texts = new Dictionary<string, string> { { "Player", "Player" }, { "Reach", "Reach " }, { "Win", " Win" } };

    public static LocalizationManager GetInstance
    {
        get { return instance ?? (instance = new LocalizationManager()); }
    }

    public string GetValue(string key)
    {
        return texts[key];
    }
}
