using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD and the shop's button ranges: coin tops from coinStartIndex, level tops from
/// levelStartIndex, win tops from winStartIndex to the last button under btnParent.
/// </summary>
public class UIEvent : Singleton<UIEvent>
{
    public Transform btnParent;
    public int coinStartIndex;
    public int levelStartIndex;
    public int winStartIndex;
    [HideInInspector]
    public List<GameObject> coinSpinners;
    [HideInInspector]
    public List<GameObject> levelSpinners;
    [HideInInspector]
    public List<GameObject> winSpinners;
    public Text killNumTxt;
    public Text addScoreTxt;

    protected override void Awake()
    {
        base.Awake();
        coinSpinners = Buttons(coinStartIndex, levelStartIndex);
        levelSpinners = Buttons(levelStartIndex, winStartIndex);
        winSpinners = Buttons(winStartIndex, btnParent.childCount);
    }

    List<GameObject> Buttons(int from, int to)
    {
        List<GameObject> list = new List<GameObject>();
        for (int i = from; i < to; i++)
        {
            list.Add(btnParent.GetChild(i).gameObject);
        }
        return list;
    }

    /// <summary>
    /// Shows how many tops are out: every robot at the start, less those still in.
    /// </summary>
    public void UpdateKillNum()
    {
        PlayerManager manager = Singleton<PlayerManager>.Instance;
        killNumTxt.text = (manager.robots.Length + 1 - manager.playerList.Count).ToString();
    }

    public void ShowAddScore(int score)
    {
        addScoreTxt.text = "+" + score;
        addScoreTxt.gameObject.SetActive(true);
        CancelInvoke("HideAddScore");
        Invoke("HideAddScore", 1f);
    }

    void HideAddScore()
    {
        addScoreTxt.gameObject.SetActive(false);
    }
}
