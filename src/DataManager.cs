using UnityEngine;

/// <summary>
/// The player's saved progress. targetData holds one number per shop button: the coin price, the
/// level to reach or the wins to reach.
/// </summary>
public class DataManager : Singleton<DataManager>
{
    public int coin;
    public int level;
    public int winCount;
    public int[] targetData;

    protected override void Awake()
    {
        base.Awake();
        coin = PlayerPrefs.GetInt(Const.PlayerPrefsCoin);
        level = PlayerPrefs.GetInt(Const.PlayerPrefsLevel, 1);
        winCount = PlayerPrefs.GetInt(Const.PlayerPrefsWinCount);
    }

    public void ChangeCoin(int add)
    {
        coin += add;
        PlayerPrefs.SetInt(Const.PlayerPrefsCoin, coin);
    }

    /// <summary>
    /// Purchases are saved as one '1' or '0' per coin button. Nothing saved means only the first
    /// top, the one a new player starts with, is owned.
    /// </summary>
    public void GetBuyInfo()
    {
        string saved = PlayerPrefs.GetString(Const.purchasing, "1");
        UIEvent ui = Singleton<UIEvent>.Instance;
        for (int i = 0; i < ui.coinSpinners.Count; i++)
        {
            ui.coinSpinners[i].GetComponent<SpinnerBtn>().isUnlock = i < saved.Length && saved[i] == '1';
        }
    }

    public void SaveBuyInfo()
    {
        string saved = "";
        foreach (var item in Singleton<UIEvent>.Instance.coinSpinners)
        {
            saved += item.GetComponent<SpinnerBtn>().isUnlock ? "1" : "0";
        }
        PlayerPrefs.SetString(Const.purchasing, saved);
    }
}
