/*
 * Runs the spinner shop panel over the buttons under UIEvent's btnParent. On each enable it gives
 * every button its face sprite and lock state, then counts the unlocked buttons. Button index
 * ranges decide the unlock rule: coin purchase, reaching a player level, or reaching a win count.
 * ShowMessageBox fills a detail box for one button and stores its index in openIndex. BuySpinner
 * and TrySpinner act on that stored index, so the box must be shown first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class PanelShop : Singleton<PanelShop>
{
    public GameObject messageBox;
    public GameObject unlockTxt;
    /// <summary>
    /// Index of the button whose message box was last opened. It doubles as the spinner index and
    /// the targetData index for buying or trying.
    /// </summary>
    public int openIndex;
    Transform btnParent;

    /// <summary>
    /// Rebuilt from zero on every UpdateUnlockTxt call, so it never carries over between counts.
    /// </summary>
    int unlockCount = 0;
    /// <summary>
    /// btnParent is fetched again on each enable. ButtonInfoInit must run before UpdateUnlockTxt
    /// because it recomputes isUnlock for the level and win buttons that the count reads.
    /// </summary>
    void OnEnable() {
        btnParent = Singleton<UIEvent>.Instance.btnParent;
       
        ButtonInfoInit();
      
        UpdateUnlockTxt();
    }

    /// <summary>
    /// The button must have a "Mask" child; Find would return null and the call would throw without
    /// it. "Price" is optional. A bought spinner hides both.
    /// </summary>
    public void UpdateBuySpinnerUI(Transform spinner,bool hasBuy) {

        spinner.Find("Mask").gameObject.SetActive(!hasBuy);
        if (spinner.Find("Price") != null) { 
            spinner.Find("Price").gameObject.SetActive(!hasBuy);
        }
    }

    /// <summary>
    /// Child i uses spinnerFaces[i] and targetData[i], so both lists need at least childCount
    /// entries. Ranges are [coinStartIndex, levelStartIndex) for coin buttons, [levelStartIndex,
    /// winStartIndex) for level buttons and winStartIndex upward for win buttons. Children below
    /// coinStartIndex only get their sprite.
    /// </summary>
    public void ButtonInfoInit()
    {
        int childCount = btnParent.childCount;
        for (int i =0; i < childCount; i++)
        {
            btnParent.GetChild(i).Find("Image").GetComponent<Image>().sprite = Singleton<PlayerManager>.Instance.spinnerFaces[i];
            if (i >= Singleton<UIEvent>.Instance.coinStartIndex && i < Singleton<UIEvent>.Instance.levelStartIndex)
            {
                Singleton<DataManager>.Instance.GetBuyInfo();
                if ( btnParent.GetChild(i).GetComponent<SpinnerBtn>().isUnlock)
                {
                    UpdateBuySpinnerUI(btnParent.GetChild(i), true);
                }

                else
                {
                    UpdateBuySpinnerUI(btnParent.GetChild(i), false);
                }
            }

            if (i >= Singleton<UIEvent>.Instance.levelStartIndex && i < Singleton<UIEvent>.Instance.winStartIndex)
            {

                // Mask fill is (target − level) / target. For example, level 3 against target 10
                // gives 0.7 of the mask still covering. Image.fillAmount clamps to 0–1, so passing
                // the target leaves no mask.
                UpdatePercent(btnParent.GetChild(i).Find("Mask").GetComponent<Image>(), Singleton<DataManager>.Instance.level, Singleton<DataManager>.Instance.targetData[i]);

                // The lock state is derived from saved progress on every enable rather than
                // stored. Because the test is >=, reaching exactly the target unlocks the button.
                btnParent.GetChild(i).GetComponent<SpinnerBtn>().isUnlock = Singleton<DataManager>.Instance.level >= Singleton<DataManager>.Instance.targetData[i];
            }
            if (i >= Singleton<UIEvent>.Instance.winStartIndex)
            {

                // Same rule as the level range, measured against the win count, e.g. 2 wins of 5
                // leaves the mask 0.6 full.
                UpdatePercent(btnParent.GetChild(i).Find("Mask").GetComponent<Image>(), Singleton<DataManager>.Instance.winCount, Singleton<DataManager>.Instance.targetData[i]);
                btnParent.GetChild(i).GetComponent<SpinnerBtn>().isUnlock = Singleton<DataManager>.Instance.winCount >= Singleton<DataManager>.Instance.targetData[i];
            }

         
        }
    }
    public void UpdateUnlockTxt() {
        int childCount = btnParent.childCount;
        unlockCount = 0;
        for(int i = 0; i < childCount; i++) {

            if (btnParent.GetChild(i).GetComponent<SpinnerBtn>().isUnlock) {
                unlockCount++;
            }

          
        }

        // Shown as "unlocked/total", e.g. 5 of 12 buttons gives "5/12".
        unlockTxt.GetComponent<Text>().text = unlockCount + "/" + childCount;
    }

    /// <summary>
    /// current is the progress value supplied by the caller (coins, level or wins), compared
    /// against targetData[index]. All the child paths below must exist under messageBox, or Find
    /// returns null and the SetActive calls throw.
    /// </summary>
    public void ShowMessageBox(Sprite sprite,int current,int index,ButtonType buttonType)
    {
        int targetCount = Singleton<DataManager>.Instance.targetData[index];
        openIndex = index;
        messageBox.SetActive(true);
        messageBox.transform.Find("Message/MsgImg/Image").GetComponent<Image>().sprite = sprite;
        Transform unlockConditionTxt = messageBox.transform.Find("Message/TxtCplt");
        Transform crtAndCplt = messageBox.transform.Find("Message/TxtCrtAndCplt");
        Transform buyAndTry = messageBox.transform.Find("Message/BuyAndTry");
        Transform btnBuy = messageBox.transform.Find("Message/BuyAndTry/Btn_Buy");
        Transform btnBuyCoin = messageBox.transform.Find("Message/Btn_Buy");
        Transform btnTry = messageBox.transform.Find("Message/Btn_Try");
        
        switch (buttonType)
        {

            case ButtonType.BuyButton:
                unlockConditionTxt.gameObject.SetActive(false);
                crtAndCplt.gameObject.SetActive(false);

                // When a rewarded video is ready, the buy-and-try group with its own buy button is
                // shown; otherwise only the standalone coin button is shown. In both cases the
                // price is the target, and disabling the Button component stops it responding
                // while current is short, e.g. 80 coins against a 100 price.
                if (Advertisement.IsReady("rewardedVideo"))
                {

                    buyAndTry.gameObject.SetActive(true);
                    btnBuyCoin.gameObject.SetActive(false);
                    btnBuy.Find("Text").GetComponent<Text>().text = targetCount.ToString();
                    btnBuy.GetComponent<Button>().enabled = current >= targetCount;
                }
                else {
                    buyAndTry.gameObject.SetActive(false);
                    btnBuyCoin.gameObject.SetActive(true);
                    btnBuyCoin.Find("Text").GetComponent<Text>().text = targetCount.ToString() ;
                    btnBuyCoin.GetComponent<Button>().enabled = current >= targetCount;
                }
                btnTry.gameObject.SetActive(false);
                break;

            // Level-locked spinners cannot be bought. The box shows the localized "Reach" text
            // followed by the target, plus progress such as "3/10". The try button appears only
            // when a rewarded video is ready.
            case ButtonType.levelButton:
                unlockConditionTxt.gameObject.SetActive(true);
                crtAndCplt.gameObject.SetActive(true);
                buyAndTry.gameObject.SetActive(false);
                btnBuyCoin.gameObject.SetActive(false);
                if (Advertisement.IsReady("rewardedVideo"))
                {
                    btnTry.gameObject.SetActive(true);
                }
                else {
                    btnTry.gameObject.SetActive(false);
                }
                unlockConditionTxt.GetComponent<Text>().text = LocalizationManager.GetInstance.GetValue("Reach") + targetCount.ToString();
                crtAndCplt.GetComponent<Text>().text = current.ToString() + "/" + targetCount.ToString();
                break;

            case ButtonType.winCountButton:
                unlockConditionTxt.gameObject.SetActive(true);
                crtAndCplt.gameObject.SetActive(true);
                buyAndTry.gameObject.SetActive(false);
                btnBuyCoin.gameObject.SetActive(false);
                if (Advertisement.IsReady("rewardedVideo"))
                {
                    btnTry.gameObject.SetActive(true);
                }
                else
                {
                    btnTry.gameObject.SetActive(false);
                }
                // Here the target comes before the localized "Win" text, while the progress line
                // uses the same "current/target" form.
                unlockConditionTxt.GetComponent<Text>().text = targetCount.ToString() + LocalizationManager.GetInstance.GetValue("Win");
                crtAndCplt.GetComponent<Text>().text = current.ToString() + "/" + targetCount.ToString();
                break;

        }

    }

    /// <summary>
    /// Rechecks the coin balance against the price at openIndex and does nothing when it is short.
    /// On success it unlocks, deducts, saves, stores the index as the chosen spinner in
    /// PlayerPrefs, rebuilds the human's spinner model, and then refreshes the box, the button and
    /// the counter.
    /// </summary>
    public  void BuySpinner() {
        print(transform.GetSiblingIndex());
        if (Singleton<DataManager>.Instance.coin >=Singleton<DataManager>.Instance.targetData[openIndex])
        {
            btnParent.GetChild(openIndex).GetComponent<SpinnerBtn>().isUnlock = true;
            // The price is passed negated, so ChangeCoin subtracts it.
            Singleton<DataManager>.Instance.ChangeCoin(-Singleton<DataManager>.Instance.targetData[openIndex]);
            Singleton<DataManager>.Instance.SaveBuyInfo();
            PlayerPrefs.SetInt(Const.PlayerPrefsSpinnerIndex, openIndex);
            Singleton<PlayerManager>.Instance.SetSpinner(Singleton<PlayerManager>.Instance.human.transform, openIndex);
            HideMessageBox();
            UpdateBuySpinnerUI(btnParent.GetChild(openIndex), true);
            UpdateUnlockTxt();
        }

    }


    /// <summary>
    /// Passes the stored openIndex on; ShowMessageBox must have set it first.
    /// </summary>
    public void  TrySpinner() {
        Singleton<GameManager>.Instance.OnTryBtnClick(openIndex);
    }

    /// <summary>
    /// Sets the covered fraction to the progress still missing, as a share of all.
    /// </summary>
    public void UpdatePercent(Image image,float current,float all) {
        image.fillAmount = (all - current) / all;
    }

    public void HideMessageBox()
    {
        messageBox.SetActive(false);
    }

}
