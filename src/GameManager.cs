using UnityEngine;
using UnityEngine.Advertisements;

public class GameManager : Singleton<GameManager>
{
    public GameState gameState = GameState.Ready;
    public int coinMultiple = 1;

    /// <summary>
    /// Bound to the start button.
    /// </summary>
    public void StartGame()
    {
        gameState = GameState.Game;
        Singleton<PlayerManager>.Instance.InitPlayer();
    }

    /// <summary>
    /// Ends the round once: a win when the human is still in, a loss when it has fallen. Every
    /// finished round counts as a level.
    /// </summary>
    public void GameOver()
    {
        if (gameState != GameState.Game)
        {
            return;
        }
        gameState = GameState.Over;
        Singleton<PlayerManager>.Instance.GetCoinReward();
        DataManager data = Singleton<DataManager>.Instance;
        if (!Singleton<PlayerManager>.Instance.human.GetComponent<Player>().isDie)
        {
            PlayerController.Instance.ShowCrown();
            data.winCount++;
            PlayerPrefs.SetInt(Const.PlayerPrefsWinCount, data.winCount);
        }
        data.level++;
        PlayerPrefs.SetInt(Const.PlayerPrefsLevel, data.level);
    }

    /// <summary>
    /// A trial: only a rewarded ad watched to the end puts the top on the human, for this round
    /// only, and nothing is saved.
    /// </summary>
    public void OnTryBtnClick(int index)
    {
        Advertisement.Show("rewardedVideo", new ShowOptions
        {
            resultCallback = result =>
            {
                if (result == ShowResult.Finished)
                {
                    Singleton<PlayerManager>.Instance.SetSpinner(Singleton<PlayerManager>.Instance.human.transform, index);
                    Singleton<PanelShop>.Instance.HideMessageBox();
                }
            }
        });
    }
}
