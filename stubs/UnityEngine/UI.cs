// Stand-in for Unity's UI (not Unity): the widgets' state, and a press that the host makes for a player.
using System;

namespace UnityEngine.UI;

public class Image : Behaviour
{
    public Sprite sprite;
    public float fillAmount = 1f;
}

public class Text : Behaviour
{
    public string text = "";
}

public class Button : Behaviour
{
    public ClickEvent onClick = new ClickEvent();

    /// <summary>A player's press: heard only by an enabled button on an active object.</summary>
    public void Press()
    {
        if (enabled && gameObject.activeInHierarchy) onClick.Invoke();
    }

    public class ClickEvent
    {
        Action listeners;
        public void AddListener(Action call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }
}
