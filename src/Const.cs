/// <summary>
/// Holds the shared string keys: PlayerPrefs keys for saved settings and progress, and the
/// GameObject tags that the collision handlers compare with tag.Equals. The fields are static but
/// not readonly, so any assignment at runtime changes the key for every script that reads it.
/// </summary>
public static class Const
{
    public static string PlayerPrefsName = "userName";
    public static string PlayerPrefIsShake = "IsShake";
    public static string PlayerPrefIsVoice = "IsVoice";
    public static string PlayerPrefsColorIndex = "colorIndex";
    public static string SceneIndex = "scenIndex";
    public static string LevelCount = "LevelCount";
    public static string purchasing = "purchasing";
    /// <summary>
    /// These tag values must match the tags set on the scene objects, because PlayerManager looks
    /// up robots and the human with FindGameObjectsWithTag and FindWithTag.
    /// </summary>
    public static string RobotTag = "Robot";
    public static string HumanTag = "Human";
    public static string GroundTag = "Ground";
    public static string RingTag = "Ring";
    public static string PlayerPrefsLevel = "Level";
    public static string PlayerPrefsExp = "Exp";
    public static string PlayerPrefsWinCount = "WinCount";
    public static string PlayerPrefsCoin = "Coin";
    public static string GunImfor = "GunImfor";
    public static string PlayerPrefsSpinnerIndex = "playerIndex";

}
