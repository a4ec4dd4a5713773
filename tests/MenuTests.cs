/*
 * Drives the menu scene through the typed commands and typed starting saves of PlayTest, then
 * checks PlayerPrefs, scene objects and UI sprites and texts. Each test begins with Start, which
 * wipes saved values and builds a new Host. Some tests build another Host without clearing saves,
 * so they can check what survives a restart. Prices follow from the coin counts: GrayCar costs 50,
 * PurpleCar 150, RedCar2 250, and a random unlock 25.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : PlayTest
{
    /// <summary>
    /// Reads the Text on a car button's third child, where the shop writes EQUIP or EQUIPED.
    /// </summary>
    static string Label(string car) => Find(car).transform.GetChild(2).GetComponent<Text>().text;

    [Fact]
    public void MenuStartKeepsOneAdsManagerShowsTheBannerAndResetsTimeAfterAGame()
    {
        Start();
        Run("wait 0.05");
        Assert.Contains("bottom banner shown", Output);
        Run("press MenuUI.StartGame 1", "wait 0.1");
        Assert.Equal(1, Engine.Scene);
        // Pausing sets a slowed time scale, so going back to scene 0 must reset it to 1, and the
        // menu must not create a second AdsManager clone.
        Run("press GameUI.PauseGame", "press GameUI.Restart 0", "wait 0.1");
        Assert.Equal(0, Engine.Scene);
        Assert.Equal(1, Time.timeScale);
        Assert.Single(Engine.ActiveObjects(), o => o.name == "AdsManager(Clone)");
    }

    [Fact]
    public void ShopPanelOpensAndCloses()
    {
        Start();
        Run("press MenuUI.ShopActive");
        Assert.NotNull(Find("shopPanel"));
        Run("press MenuUI.ShopActive");
        Assert.Null(Find("shopPanel"));
    }

    [Fact]
    public void BuyingACarChargesItsTierSavesAndEquipsItWithAFirework()
    {
        Start(("Coins", 500));
        Run("press MenuUI.ShopActive", "wait 0.1", "click GrayCar");
        // 500 minus GrayCar's price of 50 leaves 450, and the purchase both saves bought1 and
        // equips car 1.
        Assert.Equal(450, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("bought1"));
        Assert.Equal(1, PlayerPrefs.GetInt("CarNum"));
        Assert.Equal("EQUIPED", Label("GrayCar"));
        // The second child is hidden once the car is owned.
        Assert.False(Find("GrayCar").transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal("EQUIP", Label("RedCar"));
        Assert.Equal(Find("GrayCar").transform.position, Find("firework(Clone)").transform.position);

        // PurpleCar is on the second page: the pages scroll there and the firework follows 1 s later.
        Run("click PurpleCar", "wait 0.9");
        Assert.Equal(300, PlayerPrefs.GetInt("Coins"));
        Assert.Single(Engine.ActiveObjects(), o => o.name == "firework(Clone)");
        Run("wait 0.2");
        // The first firework is still alive after 1.1 s, so two exist once the delayed one for
        // PurpleCar appears.
        Assert.Equal(2, Engine.ActiveObjects().Count(o => o.name == "firework(Clone)"));
        Assert.Equal("circleOn", Find<Image>("circle2").sprite.name);
        // Dragging -1080 moves one page width to the third page. RedCar2 costs 250, so the coins
        // go from 300 to 50.
        Run("drag -1080", "wait 0.5", "click RedCar2");
        Assert.Equal(50, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("EQUIP", Label("PurpleCar"));
    }

    [Fact]
    public void TooFewCoinsShowsTheMoreCoinsTextRisingFromTheTapForOneSecond()
    {
        Start(("Coins", 40));
        Run("press MenuUI.ShopActive", "wait 0.1", "click GrayCar");
        var text = Find("moreCoinsText(Clone)").transform;
        // The car button's position is in screen space, so the text's x is that point converted to
        // world space.
        Assert.Equal(Cam.ScreenToWorldPoint(Find("GrayCar").transform.position).x, text.position.x);
        float y = text.position.y;
        Run("wait 0.5");
        Assert.True(text.position.y > y);
        Run("wait 0.55");
        Assert.Null(Find("moreCoinsText(Clone)"));
        // The failed tap neither spends coins nor saves a purchase.
        Assert.Equal(40, moneyManager.Coins);
        Assert.False(PlayerPrefs.HasKey("bought1"));
    }

    [Fact]
    public void TappingAnOwnedCarEquipsIt()
    {
        Start(("bought2", 1), ("CarNum", 2));
        Run("press MenuUI.ShopActive", "wait 0.1");
        Assert.Equal("EQUIPED", Label("BlueCar"));
        Run("click RedCar");
        // RedCar is car 0, so equipping it sets CarNum to 0 and takes EQUIPED away from BlueCar.
        Assert.Equal(0, PlayerPrefs.GetInt("CarNum"));
        Assert.Equal("EQUIPED", Label("RedCar"));
        Assert.Equal("EQUIP", Label("BlueCar"));
    }

    [Fact]
    public void UnlockRandomCharges25ForACarOrShowsTheTextAtItsOwnPlace()
    {
        Start(("Coins", 30));
        Run("press MenuUI.ShopActive", "wait 0.1", "press ShopManager.UnlockRandom");
        Assert.Equal(5, PlayerPrefs.GetInt("Coins"));
        // The random pick excludes car 0 and always lands on a car from 1 to 11.
        Assert.InRange(ShopManager.CarNum, 1, 11);
        Assert.Equal(1, PlayerPrefs.GetInt("bought" + ShopManager.CarNum));
        Run("press ShopManager.UnlockRandom");
        // With 5 coins, less than the 25 needed, the text appears at its fixed place rather than
        // at a tap.
        Assert.Equal(new Vector3(0, -2, 0), Find("moreCoinsText(Clone)").transform.position);
        Assert.Equal(5, moneyManager.Coins);
    }

    [Fact]
    public void UnlockRandomRollsAgainUntilItFindsTheCarNotOwned()
    {
        // Cars 1 to 10 are owned, so car 11 is the only possible result and 25 coins drop to
        // exactly 0.
        Start(Enumerable.Range(1, 10).Select(i => ("bought" + i, 1)).Append(("Coins", 25)).ToArray());
        Run("press ShopManager.UnlockRandom");
        Assert.Equal(11, ShopManager.CarNum);
        Assert.Equal(0, moneyManager.Coins);
    }

    [Fact]
    public void KeyEAddsAThousandCoinsOnceAndKeyRClearsWhatIsSavedInADevelopmentBuildOnly()
    {
        Start(("Coins", 5), ("bought3", 1));
        // With isDebugBuild false the E and R keys do nothing. It is set back to true before the
        // asserts so the next key presses take effect.
        Debug.isDebugBuild = false;
        Run("key E", "key R", "wait 0.1");
        Debug.isDebugBuild = true;
        Assert.Equal(5, moneyManager.Coins);
        Assert.True(PlayerPrefs.HasKey("bought3"));
        Run("key E", "wait 0.1");
        Assert.Equal(1005, moneyManager.Coins);
        Run("key R", "wait 0.1");
        Assert.False(PlayerPrefs.HasKey("bought3"));
    }

    [Fact]
    public void SwipedPagesSnapToTheNearestWithItsCircleLit()
    {
        Start();
        Run("press MenuUI.ShopActive", "wait 0.1", "drag -700", "wait 2");
        // A -700 drag is nearer -1080 than 0, so the content snaps to the second page.
        Assert.InRange(Find<RectTransform>("Content").anchoredPosition.x, -1081, -1079);
        Assert.Equal(new[] { "circleOff", "circleOn", "circleOff" }, new[] { "circle1", "circle2", "circle3" }.Select(c => Find<Image>(c).sprite.name));
        // From -1080, a drag of 400 reaches -680, which is still nearer -1080 (400 away) than 0
        // (680 away), so it snaps back.
        Run("drag 400", "wait 2");
        Assert.InRange(Find<RectTransform>("Content").anchoredPosition.x, -1081, -1079);
    }

    [Fact]
    public void SoundAndVibrationTogglesSwapSpritesAndStaySavedForTheMenuAndTheCar()
    {
        Start();
        Run("press SettingsSound.setVolume", "press SettingsSound.setVibrate", "wait 0.05");
        Assert.Equal("soundOff", Find<Image>("soundButton").sprite.name);
        Assert.Equal("vibrateOff", Find<Image>("vibrateButton").sprite.name);
        Assert.Equal(0, Cam.GetComponent<AudioSource>().volume);
        // A new Host without Start keeps the saved values, like relaunching the game.
        host = new Host();
        Assert.Equal("soundOff", Find<Image>("soundButton").sprite.name);
        Assert.Equal(0, SettingsSound.vibrate);
        Run("press MenuUI.StartGame 1", "wait 0.05");
        Assert.Equal(0, Car.GetComponent<AudioSource>().volume);
        // Pressing setVolume a second time turns sound back on, which sets the volume to 1.
        Run("press GameUI.Restart 0", "wait 0.05", "press SettingsSound.setVolume", "wait 0.05");
        Assert.Equal(1, Cam.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void GetCoinsByVideoAddsTenSavedCoinsAndTheButtonIsGreyWhileNoVideoIsLoaded()
    {
        Start(("Coins", 3));
        // Before any video loads, the button's green channel is 200/255, checked to 3 decimal
        // places. It becomes 1 once a video is ready.
        Assert.Equal(200 / 255f, Find<Image>("getCoinsButton").color.g, 3);
        Run("wait 0.05");
        Assert.Equal(1, Find<Image>("getCoinsButton").color.g);
        Run("press MenuUI.GetCoinsInShop", "wait 0.05");
        Assert.Equal(13, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("13", Find<Text>("coinsText").text);
    }

    [Fact]
    public void GetCoinsButtonPulsesAfterOneAndAQuarterSeconds()
    {
        Start();
        Run("wait 1.2");
        // No animation plays at 1.2 s, but one plays at 1.3 s.
        Assert.Null(Find<Animation>("getCoinsButton").playing);
        Run("wait 0.1");
        Assert.Equal("butPulsAnim", Find<Animation>("getCoinsButton").playing);
    }

    [Fact]
    public void CoinsPurchasesAndTheEquippedCarAreShownAsLeftAfterARestart()
    {
        Start(("Coins", 60));
        Run("press MenuUI.ShopActive", "wait 0.05", "click GrayCar");
        host = new Host();
        Run("press MenuUI.ShopActive", "wait 0.05");
        // 60 minus 50 for GrayCar shows 10 after the relaunch.
        Assert.Equal("10", Find<Text>("coinsText").text);
        Assert.Equal("EQUIPED", Label("GrayCar"));
        Assert.False(Find("GrayCar").transform.GetChild(1).gameObject.activeSelf);
    }
}
