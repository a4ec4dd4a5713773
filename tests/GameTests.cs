/*
 * Plays the game's levels through the test base's helpers and checks the scene, the saved ints and
 * the console output after scripted input. Each test starts a level with StartLevel, feeds it
 * waits, holds, releases, key and button presses through Run, DriftAt and WaitUntil, then inspects
 * objects looked up by name and static state such as Time.timeScale. Spawn, Contact and TrapY are
 * expression-bodied, so each use looks the camera's spawner and the car's contact script up again
 * instead of keeping an old reference.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : PlayTest
{
    static spawnTraps Spawn => Cam.GetComponent<spawnTraps>();
    static CarContact Contact => Car.GetComponent<CarContact>();
    static float TrapY(int trap) => Spawn.Traps[trap].transform.position.y;

    /// <summary>Drifts at the trap, then not at all, so the car hits a cone of the next.</summary>
    void Crash(int trap = 0)
    {
        // CarContact.lose is static, so this returns as soon as any crash has registered; the
        // continue test needs it cleared again before its second crash.
        DriftAt(trap);
        WaitUntil(() => CarContact.lose);
    }

    /// <summary>Whether the named object is on and off within half a second.</summary>
    bool Blinks(string name)
    {
        // Thirty samples 1/60 s apart span half a second; the result is true only if at least one
        // sample found the object and at least one did not.
        var seen = Enumerable.Range(0, 30).Select(_ => { host.Wait(1 / 60f); return Find(name) != null; }).ToList();
        return seen.Contains(true) && seen.Contains(false);
    }

    [Fact]
    public void LevelSetUpFollowsTheSavedLevelBackgroundAndCar()
    {
        StartLevel(7, ("bgNum", 2), ("CarNum", 4));
        Assert.Equal("7", Find<Text>("levelText").text);
        Assert.Equal("8", Find<Text>("nextLvlText").text);
        // Level 7 has ten traps five units apart, at y 0, 5, 10 and so on up to 45.
        Assert.Equal(Enumerable.Range(0, 10).Select(i => i * 5f), Spawn.Traps.Select(t => t.transform.position.y));
        Assert.Equal(16, Engine.ActiveObjects().Count(o => o.transform.parent == Spawn.TrapParent.transform && Mathf.Abs(o.transform.position.x) == 1.3f));
        var finish = Cam.GetComponent<CameraMove>().finishPos;
        // The finish sits ten units past the last trap at 45.
        Assert.Equal(55, finish.position.y);
        Assert.Equal(finish.GetChild(1), Move.parkTarget);
        // The bgNum of 2 passed to StartLevel shows as the 2 in the finish, road and trap
        // background names, and the CarNum of 4 gives car4.
        Assert.Equal("finishBg2", finish.GetChild(3).GetComponent<SpriteRenderer>().sprite.name);
        Assert.StartsWith("parkedCar", finish.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
        var roads = Cam.GetComponent<roadSpawn>().Roads;
        Assert.Equal(10, roads.Count);
        // The tenth road starts at 12.77 × 9 = 114.93, compared to three decimals.
        Assert.Equal(12.77f * 9, roads[9].transform.position.y, 3);
        Assert.Equal(new[] { false, true, false, true }, roads.Take(4).Select(r => r.GetComponent<SpriteRenderer>().flipY));
        Assert.Equal("roadBg2", roads[3].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("trapBg2", Spawn.Traps[4].GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("car4", Car.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(6.2f, Cam.orthographicSize, 2);
        // Level 7 runs at speed 5, against 4.2 at level 2 and 4 at level 1 in the tests below.
        Assert.Equal(5, Move.speed);
    }

    [Fact]
    public void CarSlowsToTheFirstTrapAndAsksToTapAndHold()
    {
        StartLevel(2);
        Assert.Equal(4.2f, Move.speed, 3);
        WaitUntil(() => Find("tapAndHold") != null);
        // When the prompt appears, the car is 0.9 to 1 unit short of the first trap and moveSpeed
        // has dropped to 2.
        Assert.InRange(TrapY(0) - Car.transform.position.y, 0.9f, 1);
        Assert.Equal(2, Move.moveSpeed, 1);
        Assert.Equal("TAP AND HOLD!", Find<Text>("tapAndHold").text);
        Assert.Null(Find("hand"));
        Run("wait 3");
        // With no input for three seconds, the car goes on through the trap and ends up the same
        // 0.9 to 1 unit past it.
        Assert.InRange(Car.transform.position.y, TrapY(0) + 0.9f, TrapY(0) + 1);
    }

    [Fact]
    public void HoldingDriftsTowardsTheFarSideAndReleasingSettlesAtThirtyDegrees()
    {
        StartLevel(2);
        WaitUntil(() => Find("tapAndHold") != null);
        Run("wait 1", "hold", "wait 0.6");
        Assert.All(Move.wheelTrails, t => Assert.True(t.GetComponent<ParticleSystem>().isPlaying));
        Assert.True(Find<ParticleSystem>("smokeParticle").isPlaying);
        // An euler z of 320 is 40 degrees clockwise (360 − 40) while the hold lasts; after the
        // release it eases to 330, that is 30 degrees, with the car on the positive x side.
        Assert.Equal(320, Move.carDirection.eulerAngles.z, 1);
        Run("release", "wait 1");
        Assert.False(Move.wheelTrails[0].GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(330, Move.carDirection.eulerAngles.z, 1);
        Assert.True(Car.transform.position.x > 0);
    }

    [Fact]
    public void Level1TutorialFreezesAtEachStepThenTheLevelIsWon()
    {
        StartLevel(1);
        Assert.Equal(4, Move.speed);
        WaitUntil(() => Find("tapAndHold") != null);
        Assert.NotNull(Find("hand"));
        // A 0.2 s hold is released too early, so the tutorial freezes time at KEEP HOLDING;
        // holding 0.7 s more fills tutorCircle and asks for the release.
        Run("wait 1", "hold", "wait 0.2", "release");
        Assert.Equal("KEEP HOLDING", Find<Text>("tapAndHold").text);
        Assert.Equal(0, Time.timeScale);
        Run("hold", "wait 0.7");
        Assert.Equal("RELEASE NOW!", Find<Text>("tapAndHold").text);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find<Image>("tutorCircle").fillAmount >= 1);
        Run("release");
        Assert.Equal(1, Time.timeScale);
        WaitUntil(() => Time.timeScale == 0);
        Assert.True(Car.transform.position.y >= TrapY(1));
        Assert.Equal("TAP AND HOLD!", Find<Text>("tapAndHold").text);
        Run("hold", "wait 1", "release");
        DriftAt(2, 0.5f);
        WaitUntil(() => Find("winPanel") != null);
        Assert.False(CarContact.lose);
    }

    [Fact]
    public void ACoinDrivenThroughIsGoneAndCountedAndSaved()
    {
        StartLevel(2, ("Coins", 4));
        var coin = Object.Instantiate(Spawn.coinPrefab, Car.transform.position + new Vector3(0, 1.5f, 0), Quaternion.identity);
        Run("wait 1");
        // Assert.True(coin == null) is used rather than Assert.Null because only the engine's
        // overloaded == treats a destroyed object as null, while the reference itself is still
        // set.
        Assert.True(coin == null);
        // The seeded 4 coins plus the one collected are saved as 5.
        Assert.Equal(5, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(1, Contact.coinInOneGame);
    }

    [Fact]
    public void LeavingATrapsTriggerScoresFillsTheBarAndFloatsAPraiseWord()
    {
        StartLevel(2, ("Score", 7));
        // The score starts at the seeded 7, becomes 8 once the car leaves the first trap's
        // trigger, and is saved at once.
        WaitUntil(() => Score.score == 8);
        Assert.Equal(8, PlayerPrefs.GetInt("Score"));
        var praise = Find<TextMesh>("winText(Clone)");
        Assert.False(string.IsNullOrEmpty(praise.text));
        Run("wait 0.05");
        Assert.Equal(0.2f, Find<Image>("levelProgress").fillAmount);
        Assert.Equal("8", Find<Text>("scoreText").text);
        Run("wait 0.7");
        Assert.Null(Find("winText(Clone)"));
    }

    [Fact]
    public void DriftingAtEachTrapParksTheCarAndOpensTheWinPanel()
    {
        StartLevel(2);
        Assert.Equal(Car.transform.position.y + 3, Cam.transform.position.y);
        for (int trap = 0; trap < 4; trap++)
        {
            // The loop drifts at each of level 2's four traps.
            DriftAt(trap);
        }
        WaitUntil(() => Move.moveToPark);
        Assert.Equal("parking", Car.GetComponent<AudioSource>().clip.name);
        string[] clips = { "carParking", "carParking2", "carParking3" };
        string finish = Move.parkTarget.parent.name;
        // The parking clip follows the finish that was spawned: Finish gives carParking, Finish2
        // gives carParking2, and any other gives carParking3.
        Assert.Equal(clips[finish == "Finish(Clone)" ? 0 : finish == "Finish2(Clone)" ? 1 : 2], Car.GetComponent<Animation>().playing);
        WaitUntil(() => Car.transform.position.Equals(Move.parkTarget.position));
        Assert.NotNull(Find("firework(Clone)"));
        // The win panel is still hidden 1.4 s after the car reaches its spot and is up by 1.6 s.
        Run("wait 1.4");
        Assert.Null(Find("winPanel"));
        Run("wait 0.2");
        Assert.Equal(Contact.coinInOneGame.ToString(), Find<Text>("winCoinsText").text);
        Assert.Equal("5", Find<Text>("winScoreText").text);
        Assert.Equal(1, Find<Image>("levelProgress").fillAmount);
        Assert.Equal(Move.parkTarget.parent.position.y - 1.7f, Cam.transform.position.y);
    }

    [Fact]
    public void FromLevel3EveryThirdWinShowsAnInterstitial()
    {
        StartLevel(3);
        for (int win = 0; win < 3; win++)
        {
            // Finish is called directly three times at level 3, 1.6 s apart, and Assert.Single
            // demands exactly one interstitial line in the output.
            Contact.Finish();
            Run("wait 1.6");
        }
        Assert.Single(Output.Split('\n'), l => l == "Appodeal: interstitial shown");
    }

    [Fact]
    public void NextLevelSavesTheLevelAndCyclesTheBackground()
    {
        StartLevel(2, ("bgNum", 4));
        Run("press LevelSystem.nextLevel 1", "wait 0.05");
        Assert.Equal(3, PlayerPrefs.GetInt("Level"));
        // A saved bgNum of 4 wraps to 0 on the next level, and level 3 spawns six traps.
        Assert.Equal(0, PlayerPrefs.GetInt("bgNum"));
        Assert.Equal("3", Find<Text>("levelText").text);
        Assert.Equal(6, Spawn.Traps.Count);
    }

    [Fact]
    public void HittingAConeBringsThePoliceAndTheLosePanel()
    {
        StartLevel(2, ("Score", 5));
        // A second pair of cones where the car crashes: two cones touched at once are one crash.
        for (int i = 0; i < 2; i++)
        {
            var cone = Spawn.Traps[1].transform.GetChild(i);
            Object.Instantiate(cone.gameObject, cone.position, Quaternion.identity);
        }
        Crash();
        Assert.Contains("Handheld.Vibrate", Output);
        Assert.True(Car.GetComponent<AudioSource>().isPlaying);
        Assert.Equal("crash", Car.GetComponent<AudioSource>().clip.name);
        Assert.NotNull(Find("sparks(Clone)"));
        // The saved score is wiped to 0 at the crash, while tempScore keeps 7 for the lose panel's
        // text.
        Assert.Equal(0, PlayerPrefs.GetInt("Score"));
        Assert.Equal(7, CarContact.tempScore);
        // The lose panel is not up 1.65 s after the crash; Blinks itself waits half a second, so
        // the panel is up within 2.25 s.
        Run("wait 1.65");
        Assert.Null(Find("LosePanel"));
        Assert.True(Blinks("emergencyLight1"));
        Run("wait 0.1");
        Assert.NotNull(Find("LosePanel"));
        Assert.Equal("7", Find<Text>("loseScoreText").text);
        Assert.NotNull(Find("continueButton"));
        Assert.Equal(Car.transform.position.y + 2, Find("Police(Clone)").transform.position.y, 3);
        Assert.True(Blinks("policeLight1") && Blinks("policeLight2"));
    }

    [Fact]
    public void VibrationOffCrashesWithoutVibrating()
    {
        StartLevel(2, ("vibrate", 0));
        Crash();
        Assert.DoesNotContain("Handheld.Vibrate", Output);
    }

    [Fact]
    public void FromLevel3EveryFourthLossShowsAnInterstitial()
    {
        StartLevel(3);
        for (int loss = 0; loss < 4; loss++)
        {
            // Lose is run directly four times, 1.8 s apart, and again exactly one interstitial
            // line may appear.
            Contact.StartCoroutine(Contact.Lose());
            Run("wait 1.8");
        }
        Assert.Single(Output.Split('\n'), l => l == "Appodeal: interstitial shown");
    }

    [Fact]
    public void ContinueByVideoOnceThenByKeyPutsTheCarBackBeforeTheTrapAndTheRunCanBeWon()
    {
        StartLevel(2);
        Crash();
        Run("wait 1.8");
        Assert.NotNull(Find("continueButton"));
        int passed = Score.progressScore;
        // The side is the lane the car crashed in, at ±1.5. The ray starts five units below trap
        // number passed and runs eight units up to three above it, so for a trap at y 5 it covers
        // y 0 to 8 and meets that side's cone.
        float side = Car.transform.position.x > 0 ? 1.5f : -1.5f;
        var cone = Physics2D.Raycast(new Vector2(side, TrapY(passed) - 5), Vector2.up, 8, LayerMask.GetMask("Cone")).collider.gameObject;
        Run("press CarMove.ContinueGameButton");
        Assert.Null(Find("Police(Clone)"));
        Assert.Null(Find("LosePanel"));
        // Continuing puts the car five units before that trap on the same side, straightens it,
        // removes the cone it hit and sets the score back to the number of traps passed.
        Assert.Equal(new Vector3(side, TrapY(passed) - 5, 0), Car.transform.position);
        Assert.Equal(0, Car.transform.eulerAngles.z);
        Assert.True(cone == null);
        Assert.Equal(passed, Score.score);

        // The button is offered once a scene; the R key still continues, in a development build only.
        Crash(CarMove.trapNum);
        Run("wait 1.8");
        Assert.Null(Find("continueButton"));
        // With isDebugBuild false, the R key does nothing and the car stays lost; the flag is set
        // back to true before the second press, which continues.
        Debug.isDebugBuild = false;
        Run("key R", "wait 0.05");
        Debug.isDebugBuild = true;
        Assert.True(CarContact.lose);
        Run("key R", "wait 0.05");
        Assert.False(CarContact.lose);
        DriftAt(CarMove.trapNum, 0.5f);
        WaitUntil(() => Find("winPanel") != null);
    }

    [Fact]
    public void DoubleCoinsByVideoAddsTheRunsCoinsOnceMore()
    {
        StartLevel(2, ("Coins", 10));
        // The double-coins button stays hidden until a coin is taken; doubling adds the run's one
        // coin again, so 10 + 1 + 1 = 12.
        Assert.False(Contact.collectX2Button.activeSelf);
        Object.Instantiate(Spawn.coinPrefab, Car.transform.position + new Vector3(0, 1.5f, 0), Quaternion.identity);
        Run("wait 1");
        Assert.True(Contact.collectX2Button.activeSelf);
        Run("press GameUI.CollectX2CoinsForVideoButton");
        Assert.Equal(12, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void PauseNearlyStopsTimeWhileItsAnimationsKeepTheirSpeed()
    {
        StartLevel(2);
        Run("press GameUI.PauseGame");
        Assert.NotNull(Find("pausePanel"));
        // Pause sets timeScale to 1e-5 and the game-over animation's speed to 100000 = 1 / 1e-5,
        // so that clip still plays at a normal pace in real time.
        Assert.Equal(1e-5f, Time.timeScale);
        Assert.Equal(100000, Find<Animation>("gameOver")["gameOverAnim"].speed);
        Run("press GameUI.ContinueGame");
        Assert.Null(Find("pausePanel"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, Cam.GetComponent<GameUI>().pauseAnims[2]["scorePanAnim"].speed);
    }

    [Fact]
    public void RestartReloadsTheLevelWithTheScoreCarriedAndTheSliderShowsItsValue()
    {
        StartLevel(2, ("Score", 9));
        Assert.Equal("1", Find<Text>("speedText").text);
        Run("press CarContact.Slider");
        Assert.Equal("5", Find<Text>("speedText").text);
        Run("wait 2", "press GameUI.Restart 1", "wait 0.05");
        // After the reload, the car starts between y −3 and −2.8, and the score text shows 10
        // rather than the seeded 9.
        Assert.InRange(Car.transform.position.y, -3, -2.8f);
        Assert.Equal("10", Find<Text>("scoreText").text);
    }

    [Fact]
    public void TrapsSpawnMixBuildsAColumnOf500Traps()
    {
        StartLevel(1);
        // The component is added at run time and given the spawner's parent, its prefabs and its
        // first trap at y 0 before the next frame runs.
        var mix = new GameObject("mix").AddComponent<trapsSpawnMix>();
        mix.TrapParent = Spawn.TrapParent;
        mix.trapPrefabs = Spawn.trapPrefabs;
        mix.Traps = new System.Collections.Generic.List<GameObject> { Spawn.Traps[0] };
        Run("wait 0.05");
        Assert.Equal(500, mix.Traps.Count);
        // After one frame the column holds 500 traps starting at 0, 3, 7 and 11: a gap of 3, then
        // gaps of 4.
        Assert.Equal(new[] { 0f, 3, 7, 11 }, mix.Traps.Take(4).Select(t => t.transform.position.y));
    }
}
