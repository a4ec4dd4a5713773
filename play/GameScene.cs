// Scene 1, the game, built in code as the scene file would hold it: the camera with the level's
// scripts, the car, the touch area, the UI and the prefabs, with Traps[0] and Roads[0] placed.
// The car starts on the left lane; each trap has a cone at either edge 3 above it, which a car that
// does not drift away in time hits, and a score trigger across the road 1 below it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class GameScene
{
    /// <summary>
    /// Registered by Host as scene 1. Engine.Load runs this with its building flag set, so no
    /// script gets Awake until every object below exists and every field is assigned; only then are
    /// the active roots woken.
    /// </summary>
    public static void Build()
    {
        var camera = Obj("Main Camera", null, 0, 0, "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.With<Camera>();
        var levelSystem = camera.With<LevelSystem>();
        var traps = camera.With<spawnTraps>();
        camera.With<CameraMove>();
        camera.With<CameraSize>();
        var gameUI = camera.With<GameUI>();
        var roads = camera.With<roadSpawn>();

        // The car's x of -1.5 is one of the three lane positions, -1.5, 0 and 1.5, that the
        // finishes below park at.
        var car = Obj("car", null, -1.5f, -3, "Player");
        car.With<SpriteRenderer>();
        // Sprites car0 to car11, 0.5 by 1 each, with the same names as the twelve shop images
        // MenuScene makes.
        car.With<CarSpriteManager>().carSprites = Sprites("car", 12, 0.5f, 1);
        car.With<Rigidbody2D>();
        car.With<AudioSource>();
        car.With<CarAudioManager>().clips = new[] { new AudioClip("crash"), new AudioClip("parking") };
        var carMove = car.With<CarMove>();
        var contact = car.With<CarContact>();
        car.Clips("carParking", "carParking2", "carParking3");
        // Four wheels tagged wheel: i = 0 and 1 at y 0.35, i = 2 and 3 at y -0.35, with even i at
        // x -0.2 and odd i at x 0.2.
        for (int i = 0; i < 4; i++)
        {
            Obj("wheel", car, i % 2 == 0 ? -0.2f : 0.2f, i < 2 ? 0.35f : -0.35f, "wheel");
        }
        carMove.wheels = new Transform[4];
        // One trail per wheel; they are root objects, not children of the car, so they do not
        // follow it through the hierarchy.
        carMove.wheelTrails = Enumerable.Range(0, 4).Select(i => Obj("wheelTrail").With<ParticleSystem>().transform).ToArray();
        Obj("carDirection", null, -1.5f, -3);
        Obj("carTarget");
        Obj("smokeParticle").With<ParticleSystem>();
        // Host's hold and release commands find this CarCtrlMix as the first active one and call
        // its pointer handlers.
        var ctrl = Obj("touchArea").With<CarCtrlMix>();
        ctrl.speedMove = 200;
        carMove.ctrlMix = ctrl;
        contact.carMove = carMove;
        gameUI.carContact = contact;

        var canvas = Obj("Canvas");
        levelSystem.levelText = Label("levelText", canvas, "");
        levelSystem.nextLvlText = Label("nextLvlText", canvas, "");
        levelSystem.levelProgress = Obj("levelProgress", canvas).With<Image>();
        levelSystem.levelProgress.fillAmount = 0;
        var score = Label("scoreText", canvas, "");
        score.gameObject.With<Score>().scoreText = score;
        var coins = Label("coinsText", canvas, "");
        coins.gameObject.With<moneyManager>().coinsText = coins;
        // The hint's circle and hand are parented before the hint is made inactive, so they are
        // hidden with it and show only when it is shown.
        carMove.tapAndHold = Label("tapAndHold", canvas, "TAP AND HOLD!").gameObject;
        ctrl.tutorCircle = Obj("tutorCircle", carMove.tapAndHold).With<Image>();
        ctrl.tutorCircle.fillAmount = 0;
        Obj("hand", carMove.tapAndHold).With<Image>();
        carMove.tapAndHold.Inactive();

        contact.LosePanel = Obj("LosePanel", canvas);
        contact.coinsInOneGameTextLose = Label("loseCoinsText", contact.LosePanel, "");
        contact.scoreLose = Label("loseScoreText", contact.LosePanel, "");
        contact.continueBut = Obj("continueButton", contact.LosePanel);
        contact.collectX2Button = Obj("x2Button", contact.LosePanel).Inactive();
        Obj("restartButton", contact.LosePanel);
        contact.LosePanel.Inactive();
        contact.winPanel = Obj("winPanel", canvas);
        contact.coinsInOneGameTextWin = Label("winCoinsText", contact.winPanel, "");
        contact.scoreWin = Label("winScoreText", contact.winPanel, "");
        Obj("winX2Button", contact.winPanel);
        Obj("nextLevelButton", contact.winPanel);
        contact.winPanel.Inactive();
        gameUI.pausePanel = Obj("pausePanel", canvas);
        // Each clip name gives a child of the pause panel holding that one clip: gameOverAnim goes
        // on an object named gameOver, panCoinsAnim on panCoins and scorePanAnim on scorePan.
        gameUI.pauseAnims = new[] { "gameOverAnim", "panCoinsAnim", "scorePanAnim" }.Select(clip => Obj(clip.Replace("Anim", ""), gameUI.pausePanel).Clips(clip)).ToArray();
        Obj("resumeButton", gameUI.pausePanel);
        Obj("homeButton", gameUI.pausePanel);
        gameUI.pausePanel.Inactive();
        Obj("pauseButton", canvas);
        contact.slider = Obj("speedSlider", canvas).With<Slider>();
        contact.slider.minValue = 1;
        contact.slider.value = 5;
        contact.speedUpdText = Label("speedText", canvas, "");
        contact.emergLights = new[] { Obj("emergencyLight1", canvas).Inactive(), Obj("emergencyLight2", canvas).Inactive() };

        var police = Obj("Police");
        police.With<SpriteRenderer>();
        police.With<PoliceCtrl>();
        Obj("policeLight1", police);
        Obj("policeLight2", police).Inactive();
        // The police car is built like a scene object, then made a prefab, which takes it and both
        // lights out of the scene; the second light stays inactive in the prefab.
        contact.PolicePrefab = Engine.Prefab(police);
        contact.sparkParticle = Particles("sparks");
        carMove.fireworkPrefab = Particles("firework");
        // The praise text becomes a prefab first; the components added afterwards still belong to
        // the prefab.
        var praise = Engine.Prefab(Obj("winText"));
        contact.winText = praise.With<TextMesh>();
        praise.With<MeshRenderer>();
        praise.With<winTextMove>();

        traps.TrapParent = Obj("Traps");
        // Traps and roads each get one instance placed under their parent and listed, plus a
        // separate copy built with no parent that becomes the only prefab to spawn from.
        traps.Traps = new List<GameObject> { Trap(traps.TrapParent) };
        traps.trapPrefabs = new[] { Engine.Prefab(Trap(null)) };
        var coin = Obj("coin", null, 0, 0, "Coin");
        coin.With<SpriteRenderer>();
        Trigger(coin, 1, 1);
        Obj("shine", coin).With<SpriteRenderer>();
        traps.coinPrefab = Engine.Prefab(coin);
        var bush = Obj("bush");
        bush.With<SpriteRenderer>();
        Obj("shadow", bush).With<SpriteRenderer>();
        // The same coin prefab serves as traps.coinPrefab and as the second additional object.
        traps.additionalObjects = new[] { Engine.Prefab(bush), traps.coinPrefab };
        // The three finishes put their park target on the right lane, the left lane and the
        // middle.
        traps.finishPrefab = new[] { Finish("Finish", 1.5f), Finish("Finish2", -1.5f), Finish("Finish3", 0) };
        traps.finishChildSprite = Sprites("finishBg", 5);

        roads.RoadParent = Obj("Roads");
        roads.Roads = new List<GameObject> { Road(roads.RoadParent) };
        roads.roadPrefabs = new[] { Engine.Prefab(Road(null)) };
    }

    static Collider2D Trigger(GameObject go, float width, float height)
    {
        var box = go.With<Collider2D>();
        box.isTrigger = true;
        box.size = new Vector2(width, height);
        return box;
    }

    /// <summary>
    /// Cones sit at x -2.45 and 2.45, y 3.5, each 2 wide, so they cover x from 1.45 to 3.45 on
    /// either side; the score trigger at y -1 is 6 wide, spanning x -3 to 3.
    /// </summary>
    static GameObject Trap(GameObject parent)
    {
        var trap = Obj("trap", parent);
        trap.With<SpriteRenderer>();
        trap.With<setTrapSprite>().sprites = Sprites("trapBg", 5, 6, 0.2f);
        foreach (float side in new[] { -1f, 1f })
        {
            var cone = Obj("cone", trap, side * 2.45f, 3.5f, "Cone");
            cone.layer = LayerMask.NameToLayer("Cone");
            cone.With<Collider2D>().size = new Vector2(2, 0.5f);
        }
        Trigger(Obj("scoreTrigger", trap, 0, -1, "scoreTrigger"), 6, 0.5f);
        return trap;
    }

    static GameObject Finish(string name, float parkX)
    {
        var finish = Obj(name);
        var parked = finish.With<finishParkedCars>();
        parked.cars = Sprites("parkedCar", 4, 0.5f, 1);
        parked.childCars = new List<GameObject>();
        // Example: parkX 1.5 leaves spots -1.5 and 0; the parked cars go there and the target at
        // 1.5, which is listed between the two parked cars among the children.
        var spots = new[] { -1.5f, 0, 1.5f }.Where(x => x != parkX).ToArray();
        Obj("parkedCar", finish, spots[0], 0, "parkedCar").With<SpriteRenderer>();
        Obj("parkTarget", finish, parkX, 0);
        Obj("parkedCar", finish, spots[1], 0, "parkedCar").With<SpriteRenderer>();
        Obj("finishBg", finish).With<SpriteRenderer>();
        return Engine.Prefab(finish);
    }

    static GameObject Road(GameObject parent)
    {
        var road = Obj("road", parent);
        // The road sprite is 6 wide, the same width as a trap's score trigger.
        road.With<SpriteRenderer>().sprite = new Sprite("road", 6, 12.77f);
        road.With<setRoadBG>().sprites = Sprites("roadBg", 5);
        Obj("background", road).With<SpriteRenderer>();
        Obj("roadside", road).With<SpriteRenderer>();
        return road;
    }
}
