/*
 * Drives the shop panel through its buttons and checks what each tap shows or changes. Saved data
 * is written to PlayerPrefs before OpenShop rebuilds the scene, so the shop reads it while
 * building. Tap presses a top's button by index under the shop's button parent, and Press presses
 * a named part of the message box. Advertisement.ready and Advertisement.result are stub switches
 * the tests set to choose the path taken when a top is tried with an ad.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class ShopTests : SceneTest
{
    static Transform ShopButton(int index) => Singleton<UIEvent>.Instance.btnParent.GetChild(index);
    static void Tap(int index) => ShopButton(index).GetComponent<Button>().Press();
    static void Press(string path) => DemoScene.Box(path).GetComponent<Button>().Press();
    static bool Shown(string path) => DemoScene.Box(path).gameObject.activeSelf;
    static bool BoxOpen => Singleton<PanelShop>.Instance.messageBox.activeSelf;
    static string Unlocked => Singleton<PanelShop>.Instance.unlockTxt.GetComponent<Text>().text;

    /// <summary>
    /// Rebuilds, steps once and then opens the shop, so calling it again after changing PlayerPrefs
    /// reloads everything.
    /// </summary>
    static void OpenShop()
    {
        DemoScene.Build();
        Run(0.05f);
        DemoScene.shopButton.Press();
    }

    [Fact]
    public void OpeningTheShopShowsEachTopFromProgressAndPurchases()
    {
        OpenShop();
        // Fresh data unlocks one top of nine.
        Assert.Equal("1/9", Unlocked);
        // Read against the expectations, flag "110" marks top 1 as bought, level 3 unlocks top 3
        // and one win unlocks top 6, which gives 4/9 with the default top.
        PlayerPrefs.SetString(Const.purchasing, "110");
        PlayerPrefs.SetInt(Const.PlayerPrefsLevel, 3);
        PlayerPrefs.SetInt(Const.PlayerPrefsWinCount, 1);
        OpenShop();
        for (int i = 0; i < 9; i++) Assert.Same(Players.spinnerFaces[i], ShopButton(i).Find("Image").GetComponent<Image>().sprite);
        Assert.False(ShopButton(1).Find("Mask").gameObject.activeSelf);
        Assert.False(ShopButton(1).Find("Price").gameObject.activeSelf);
        Assert.True(ShopButton(2).Find("Price").gameObject.activeSelf);
        Assert.True(ShopButton(3).GetComponent<SpinnerBtn>().isUnlock);
        // Mask fill is the share still to go: level 3 of 4 leaves 0.25, and one win of 3 leaves
        // 2/3.
        Assert.Equal(0.25f, ShopButton(4).Find("Mask").GetComponent<Image>().fillAmount, 4);
        Assert.True(ShopButton(6).GetComponent<SpinnerBtn>().isUnlock);
        Assert.Equal(2f / 3, ShopButton(7).Find("Mask").GetComponent<Image>().fillAmount, 4);
        Assert.Equal("4/9", Unlocked);
    }

    [Fact]
    public void LockedTopsOpenTheMessageBoxOfTheirKind()
    {
        // Nine coins is one below top 1's price of 10, so Buy shows but is disabled.
        PlayerPrefs.SetInt(Const.PlayerPrefsCoin, 9);
        OpenShop();
        Tap(1);
        Assert.Same(Players.spinnerFaces[1], DemoScene.Box("MsgImg/Image").GetComponent<Image>().sprite);
        Assert.True(Shown("Btn_Buy") && !Shown("BuyAndTry") && !Shown("Btn_Try"));
        Assert.Equal("10", Text(DemoScene.Box("Btn_Buy/Text")));
        Assert.False(DemoScene.Box("Btn_Buy").GetComponent<Button>().enabled);
        Data.ChangeCoin(1);
        // The button's enabled state is set when the box opens, so it takes a fresh tap after the
        // coin change.
        Tap(1);
        Assert.True(DemoScene.Box("Btn_Buy").GetComponent<Button>().enabled);

        // Tops 4 and 7 have level and win goals instead of a price, so no Buy shows; Try shows
        // only once an ad is ready.
        Tap(4);
        Assert.Equal(("Reach 4", "1/4"), (Text(DemoScene.Box("TxtCplt")), Text(DemoScene.Box("TxtCrtAndCplt"))));
        Assert.False(Shown("Btn_Try") || Shown("Btn_Buy"));

        Advertisement.ready = true;
        Tap(7);
        Assert.Equal(("3 Win", "0/3"), (Text(DemoScene.Box("TxtCplt")), Text(DemoScene.Box("TxtCrtAndCplt"))));
        Assert.True(Shown("Btn_Try"));
        // With an ad ready, a priced top shows BuyAndTry in place of Btn_Buy.
        Tap(1);
        Assert.True(Shown("BuyAndTry") && !Shown("Btn_Buy"));
    }

    [Fact]
    public void BuyingTakesThePriceOnlyWhenCoinsReachIt()
    {
        PlayerPrefs.SetInt(Const.PlayerPrefsCoin, 9);
        OpenShop();
        Tap(1);
        // Called directly with 9 coins, BuySpinner changes nothing: no coins are taken, the box
        // stays open and no purchase is saved.
        Singleton<PanelShop>.Instance.BuySpinner();
        Assert.Equal(9, Data.coin);
        Assert.True(BoxOpen);
        Assert.False(PlayerPrefs.HasKey(Const.purchasing));

        Data.ChangeCoin(3);
        Tap(1);
        // 12 coins minus the price of 10 leaves 2; the bought top is worn and saved as the chosen
        // index.
        Press("Btn_Buy");
        Assert.Equal(2, Data.coin);
        Assert.False(BoxOpen);
        Assert.Same(Players.spinnerFaces[1], Face(Human));
        Assert.Equal(1, PlayerPrefs.GetInt(Const.PlayerPrefsSpinnerIndex));
        Assert.False(ShopButton(1).Find("Mask").gameObject.activeSelf);
        Assert.Equal("2/9", Unlocked);
        // Reopening rebuilds from saved data, so the purchase and the chosen top persist.
        OpenShop();
        Assert.Equal("2/9", Unlocked);
        Assert.Same(Players.spinnerFaces[1], Face(Human));
    }

    [Fact]
    public void TryingATopNeedsAnAdWatchedToTheEnd()
    {
        OpenShop();
        Advertisement.ready = true;
        // A skipped ad leaves the default top on and the box open; only Finished puts on top 4.
        Advertisement.result = ShowResult.Skipped;
        Tap(4);
        Press("Btn_Try");
        Assert.Same(Players.spinnerFaces[0], Face(Human));
        Assert.True(BoxOpen);
        Advertisement.result = ShowResult.Finished;
        Press("Btn_Try");
        Assert.Same(Players.spinnerFaces[4], Face(Human));
        Assert.False(BoxOpen);
        // A tried top is worn but not saved as the chosen index.
        Assert.False(PlayerPrefs.HasKey(Const.PlayerPrefsSpinnerIndex));
    }

    [Fact]
    public void TappingAnUnlockedTopMakesItTheSavedTop()
    {
        // Level 2 unlocks top 3, so tapping it picks and saves it without opening the message box.
        PlayerPrefs.SetInt(Const.PlayerPrefsLevel, 2);
        OpenShop();
        Tap(3);
        Assert.Same(Players.spinnerFaces[3], Face(Human));
        Assert.Equal(3, PlayerPrefs.GetInt(Const.PlayerPrefsSpinnerIndex));
        Assert.False(BoxOpen);
    }

    [Fact]
    public void CloseHidesTheMessageBox()
    {
        OpenShop();
        // Top 4 is locked, so the tap opens the box that Close then hides.
        Tap(4);
        Press("Btn_Close");
        Assert.False(BoxOpen);
    }
}
