using UnityEngine;

/// <summary>
/// A shop button; its index under the button parent is the top's face index.
/// </summary>
public class SpinnerBtn : MonoBehaviour
{
    public bool isUnlock;

    /// <summary>
    /// Bound to the button's click. An unlocked top becomes the human's saved top; a locked one
    /// opens the message box for its range.
    /// </summary>
    public void OnClick()
    {
        int index = transform.GetSiblingIndex();
        PlayerManager manager = Singleton<PlayerManager>.Instance;
        if (isUnlock)
        {
            PlayerPrefs.SetInt(Const.PlayerPrefsSpinnerIndex, index);
            manager.SetSpinner(manager.human.transform, index);
            return;
        }
        DataManager data = Singleton<DataManager>.Instance;
        UIEvent ui = Singleton<UIEvent>.Instance;
        ButtonType type = index < ui.levelStartIndex ? ButtonType.BuyButton : index < ui.winStartIndex ? ButtonType.levelButton : ButtonType.winCountButton;
        int current = type == ButtonType.BuyButton ? data.coin : type == ButtonType.levelButton ? data.level : data.winCount;
        Singleton<PanelShop>.Instance.ShowMessageBox(manager.spinnerFaces[index], current, index, type);
    }
}
