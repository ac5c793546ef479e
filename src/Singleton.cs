using UnityEngine;

/// <summary>
/// One component of a kind per scene, reached through Instance once it has woken. Overrides of
/// Awake must call base.Awake.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    public static T Instance;

    protected virtual void Awake()
    {
        Instance = (T)this;
    }
}

public enum PlayerType { Human, Robot }

public enum ButtonType { BuyButton, levelButton, winCountButton }

/// <summary>Ready before the start button, Game during a round, Over once it has ended.</summary>
public enum GameState { Ready, Game, Over }
