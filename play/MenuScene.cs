// Scene 0, the menu, built in code as the scene file would hold it: the camera with MenuUI, the
// coins, the settings buttons, the get-coins button and the car shop with its three pages.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class MenuScene
{
    /// <summary>The shop's cars as ShopManager dispatches them, in CarsInShop order.</summary>
    public static readonly string[] Cars = { "RedCar", "GrayCar", "BlueCar", "PinkCar", "PurpleCar", "BlackCar", "YellowCar", "WhiteCar", "RedCar2", "GrayCar2", "RedCar3", "OrangeCar" };
    static readonly int[] Prices = { 0, 50, 50, 50, 150, 150, 150, 150, 250, 250, 250, 250 };

    /// <summary>
    /// Registered by Host as scene 0 and loaded first.
    /// </summary>
    public static void Build()
    {
        var camera = Obj("Main Camera", null, 0, 0, "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.With<Camera>();
        camera.With<AudioSource>().clip = new AudioClip("click");
        var menuUI = camera.With<MenuUI>();
        menuUI.AdsManagerPrefab = Engine.Prefab(Obj("AdsManager"));
        menuUI.AdsManagerPrefab.With<AdsManager>();

        // The canvas: its pixels are the screen's, so a tap's position is the object's position.
        var canvas = Obj("Canvas", null, Screen.width / 2f, Screen.height / 2f);
        var coins = Obj("coinsText", canvas, 300, 850);
        coins.With<moneyManager>().coinsText = coins.With<Text>();
        Obj("playButton", canvas, 0, -300);
        Obj("shopButton", canvas, 0, -500);

        var settings = Obj("settings", canvas).With<SettingsSound>();
        // Index 0 of setButtons is the sound button and 1 the vibrate button; in each sprite pair,
        // index 0 is the off sprite and 1 the on sprite.
        settings.setButtons = new[] { Obj("soundButton", canvas, -400, 850).With<Image>(), Obj("vibrateButton", canvas, -250, 850).With<Image>() };
        settings.soundSprite = new[] { new Sprite("soundOff"), new Sprite("soundOn") };
        settings.vibrateSprite = new[] { new Sprite("vibrateOff"), new Sprite("vibrateOn") };

        var getCoins = Obj("getCoinsButton", canvas, 0, -700);
        menuUI.getCoinsImg = getCoins.With<Image>();
        getCoins.With<AdButtonAnim>();
        getCoins.Clips("butPulsAnim");

        var shopPanel = Obj("shopPanel", canvas);
        menuUI.shopPanel = shopPanel;
        Obj("closeShopButton", shopPanel, 400, 850);
        Obj("unlockRandomButton", shopPanel, 0, -600);
        var scrollRect = Obj("scrollView", shopPanel).With<ScrollRect>();
        // Content is made with a RectTransform because Host's drag command moves it through its
        // anchoredPosition; SetParent with false keeps its local position rather than its world
        // position.
        var content = new GameObject("Content", typeof(RectTransform));
        content.transform.SetParent(scrollRect.transform, false);
        var snap = content.With<snapScrolling>();
        snap.pansCount = 3;
        snap.panOffset = 1000;
        snap.snapSpeed = 10;
        snap.scrollRect = scrollRect;
        // Pages sit one screen width apart: Panel at x 0, Panel2 at Screen.width, Panel3 at twice
        // that, matching pansCount of 3.
        snap.Panels = new[] { "Panel", "Panel2", "Panel3" }.Select((name, i) => Obj(name, content, i * Screen.width)).ToArray();
        // Page dots at x -60, 0 and 60, y -450.
        snap.circles = Enumerable.Range(1, 3).Select(i => Obj("circle" + i, shopPanel, (i - 2) * 60, -450).With<Image>()).ToArray();
        snap.circleColor = new[] { new Sprite("circleOff"), new Sprite("circleOn") };

        var shop = canvas.With<ShopManager>();
        shop.snapScrolling = snap;
        shop.carImgs = Sprites("car", Cars.Length);
        shop.CarsInShop = new List<GameObject>();
        for (int i = 0; i < Cars.Length; i++)
        {
            // Four cars a page in two columns and two rows: i / 4 picks the page, even i goes left
            // at -250, and i % 4 of 0 or 1 gives the top row at 300. Example: i = 6, YellowCar,
            // lands on Panel2 at (-250, -300).
            var car = Obj(Cars[i], snap.Panels[i / 4], i % 2 == 0 ? -250 : 250, i % 4 < 2 ? 300 : -300);
            car.Clips("carPulse");
            Obj("image", car).With<Image>().sprite = shop.carImgs[i];
            // Every car but the first shows its price; the first, priced 0, shows EQUIP instead.
            Label("price", car, Prices[i].ToString()).gameObject.SetActive(i != 0);
            Label("equip", car, "EQUIP").gameObject.SetActive(i == 0);
            shop.CarsInShop.Add(car);
        }
        var moreCoins = Engine.Prefab(Obj("moreCoinsText", null, 0, -2));
        shop.moreCoinsText = moreCoins.With<TextMesh>();
        shop.moreCoinsText.text = "MORE COINS NEEDED";
        moreCoins.With<MeshRenderer>();
        moreCoins.With<winTextMove>();
        shop.firework = Particles("firework");
        // Hidden last, after its contents are built; Engine.Load wakes only active objects, so the
        // scripts under the panel get Awake once it is shown.
        shopPanel.Inactive();
    }
}
