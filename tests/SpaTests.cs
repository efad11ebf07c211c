/*
 * Runs the spa game's scripts through the stub engine, one fact per test, each on a fresh
 * SpaScene. The constructor resets the shared engine, the Chartboost cache and the singleton flag.
 * This is needed because Engine, Time, PlayerPrefs and Singleton are static, which is also why the
 * assembly attribute turns off parallel runs. Tests drive the scene with the statically imported
 * SpaScene helpers (Tap, Press, Touch, Rub, RunFor, PlayUntil, Step) and read it back through
 * Check. Check compares "key value" items against the scene's State dictionary.
 */
using System.Collections.Generic;
using ChartboostSDK;
using UnityEngine;
using Xunit;
using static SpaScene;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test per thing the game does, then the rules they rest on; each drives a fresh
/// example scene.</summary>
public class SpaTests
{
    /// <summary>
    /// Trigger message names that Touch and Rub deliver: rubbing tools count one step per Stay,
    /// while wax strips, pimples and the massage bar count one per Enter.
    /// </summary>
    const string Stay = "OnTriggerStay";
    const string Enter = "OnTriggerEnter";
    readonly SpaScene scene;
    readonly GameManager gameManager;

    public SpaTests()
    {
        // Reset must come first: the SpaScene built below registers its objects with Engine.
        Engine.Reset();
        // Showing a cached more-apps page uses it up, as ShowMoreAppsShowsOnlyWhatIsCached checks.
        // So no test starts with one cached by an earlier test.
        if (Chartboost.hasMoreApps(CBLocation.Default))
        {
            Chartboost.showMoreApps(CBLocation.Default);
        }
        // DestroyingTheLastGameManagerStopsTheSingleton leaves this true, and while it is true
        // GameManager.Instance reads null.
        Singleton<GameManager>.applicationIsQuitting = false;
        scene = new SpaScene();
        gameManager = scene.gameManager;
    }

    /// <summary>Checks items of the scene's state, written "key value; key value".</summary>
    void Check(string expected)
    {
        // Each item's key is everything before its last space, so keys may hold spaces and values
        // may not. For example, "more apps cached False" gives key "more apps cached" and value
        // "False". A key State lacks throws KeyNotFoundException. Comparing whole strings makes a
        // failure show the key beside both values.
        Dictionary<string, string> state = scene.State();
        foreach (string item in expected.Split("; "))
        {
            string key = item.Substring(0, item.LastIndexOf(' '));
            Assert.Equal(item, key + " " + state[key]);
        }
    }

    static string On(string button)
    {
        // A live button is both enabled and tweening; Off expects both false.
        return $"{button} enabled True; {button} tween True";
    }

    static string Off(string button)
    {
        return $"{button} enabled False; {button} tween False";
    }

    [Fact]
    public void GameManagerStartKeepsOneAndLoadsTheCatalogues()
    {
        Assert.Equal(new[] { "Zoe", "Miranda", "Scarlet", "Erica" }, gameManager.characterDictionary.Keys);
        Assert.Equal((6, 3, 3), (gameManager.waxStripsDictionary.Count, gameManager.bedSheetDictionary.Count,
            gameManager.tatooDictionary.Count));
        Check("more apps cached False");
        Engine.RunFrame(Step);
        Check("more apps cached True");

        // Awake runs inside AddComponent, so the duplicate's catalogues are filled before any
        // frame. Only after a frame has it destroyed itself, and the first instance stays.
        GameManager duplicate = new GameObject("GameManager") { tag = "GameManager" }.AddComponent<GameManager>();
        Assert.NotNull(duplicate.characterDictionary);
        Engine.RunFrame(Step);
        Assert.True(duplicate == null);
        Assert.Same(gameManager, GameManager.Instance);
    }

    [Fact]
    public void ShowMoreAppsShowsOnlyWhatIsCached()
    {
        int shown = 0;
        System.Action<CBLocation> count = location => shown++;
        Chartboost.didDisplayMoreApps += count;
        // Before a frame has run nothing is cached, so this first call shows nothing. The second
        // call shows once and clears the cache, so the third shows nothing again.
        gameManager.ShowMoreApps();
        Engine.RunFrame(Step);
        gameManager.ShowMoreApps();
        Assert.Equal(1, shown);
        Check("more apps cached False");
        gameManager.ShowMoreApps();
        Assert.Equal(1, shown);
        Chartboost.didDisplayMoreApps -= count;
    }

    [Fact]
    public void AdsFreeIsStoredAsOneOrZeroAndReadsTrueOnlyForOne()
    {
        Assert.False(gameManager.AdsFree);
        gameManager.AdsFree = true;
        Assert.Equal(1, PlayerPrefs.GetInt("ADSFREEGAME", -1));
        Assert.True(gameManager.AdsFree);
        gameManager.AdsFree = false;
        Assert.Equal(0, PlayerPrefs.GetInt("ADSFREEGAME", -1));
        // Any stored value but 1, here 2, reads as false.
        PlayerPrefs.SetInt("ADSFREEGAME", 2);
        Assert.False(gameManager.AdsFree);
    }

    [Fact]
    public void PauseHoldsTheShowersFinishAndTheWaxStripsPull()
    {
        scene.PlayUntil("shower");
        Tap(scene.showerButton, scene.shower.gameObject);
        Press(scene.shower.gameObject, true);
        // Keeps rubbing until the water layer passes 1, which sets the shower's delayed finish
        // going.
        while (scene.waterDrops.GetComponent<UITexture>().alpha <= 1f)
        {
            Touch(scene.shower.gameObject, scene.waterDrops, Stay);
        }
        gameManager.PauseGame();
        Assert.Equal((0f, true), (Time.timeScale, gameManager.isPaused));
        // With timeScale 0 the Invoke delay does not advance, so 2 s of frames leave treatment at
        // 1. After unpausing, 1.05 s is enough for the finish to land.
        RunFor(2f);
        Check("treatment 1");
        gameManager.UnPauseGame();
        Assert.Equal((1f, false), (Time.timeScale, gameManager.isPaused));
        RunFor(1.05f);
        Check("treatment 2");

        scene.PlayUntil("wax strips");
        Tap(scene.waxStripButton, scene.waxStripsOnScreen);
        Touch(scene.waxStrips[0].gameObject, scene.hairs[0], Enter);
        gameManager.PauseGame();
        // The strip's pull normally starts about 3 s after contact (2.9 s false, 3.05 s true in
        // the wax test). Here 4 paused seconds count for nothing and only the 3.05 s after
        // unpausing do.
        RunFor(4f);
        Check("waxStrip1 animation False");
        gameManager.UnPauseGame();
        RunFor(3.05f);
        Check("waxStrip1 animation True");
    }

    [Fact]
    public void DestroyingTheLastGameManagerStopsTheSingleton()
    {
        // Destroy only marks the object, so Instance is unchanged until the frame ends.
        Object.Destroy(gameManager.gameObject);
        Assert.Same(gameManager, GameManager.Instance);
        Engine.RunFrame(Step);
        Assert.True(Singleton<GameManager>.applicationIsQuitting);
        Assert.Null(GameManager.Instance);
        Assert.Empty(GameObject.FindGameObjectsWithTag("GameManager"));
    }

    [Fact]
    public void SoapLathersAndHandsOnToTheShower()
    {
        GameObject soap = scene.soap.gameObject;
        Tap(scene.soapButton, soap);
        Press(soap, true);
        Check("soapGesture hidden; soap emits True; loop sound soapSound");
        // One Stay step adds 0.005 to the soap layer and to the progress bar.
        Touch(soap, scene.soapLayer, Stay);
        Check("soapLayer alpha 0.005; bar value 0.005");
        Press(soap, false);
        Check("soap emits False; loop sound stopped");
        // Releasing stops lathering, so pressing again is needed before rubbing.
        Press(soap, true);
        // 199 further steps plus the one above make 200 × 0.005 = 1. That completes the soap,
        // resets the bar and switches the live button to the shower.
        Assert.Equal(199, Rub(soap, Stay, scene.soapLayer));
        Check($"shine bursts 1; treatment 1; {Off("soapButton")}; {On("showerButton")}; soap hidden; "
            + "soap x 0.48; bar value 0; loop sound stopped");
    }

    [Fact]
    public void ShowerRinsesSoapThenTheMudMask()
    {
        GameObject shower = scene.shower.gameObject;
        scene.PlayUntil("shower");
        Tap(scene.showerButton, shower);
        Check("shower emits False");
        // Pressing and releasing leaves the shower off; only the second press starts the water.
        Press(shower, true);
        Press(shower, false);
        Check("shower emits False; loop sound stopped; waterImg hidden");
        Press(shower, true);
        Check("shower emits True; loop sound showerSound; waterImg shown; showerGesture hidden");
        Touch(shower, scene.waterDrops, Stay);
        // One step raises the water by 0.005 and lowers the soap layer by 0.005 and the dirt by
        // 0.01.
        Touch(shower, scene.soapLayer, Stay);
        Check("waterDrops alpha 0.005; dirt alpha 0.99; soapLayer alpha 0.995; bar value 0.005");
        // The water layer rises to 1.25, not 1: 250 steps × 0.005, the one above plus these 249.
        Assert.Equal(249, Rub(shower, Stay, scene.waterDrops));
        Check($"treatment 2; {On("towelButton")}; {Off("showerButton")}; shower x 0.6; waterImg hidden; bar value 0; "
            + "shower emits False; loop sound stopped; shine bursts 51");

        scene.PlayUntil("shower 2");
        Tap(scene.shower2Button, shower);
        Press(shower, true);
        // In the second pass the shower rinses the mud mask down by 0.005 a step instead of soap.
        Touch(shower, scene.mudMask, Stay);
        Check("mudMask alpha 0.995; waterDrops alpha 0.005; bar value 0.005; shower shown");
        Rub(shower, Stay, scene.mudMask);
        Check($"{On("towel2Button")}; {Off("shower2Button")}; shower hidden; shower x 0.48; bar value 0; "
            + "loop sound stopped; waterImg hidden; shine bursts 56");
    }

    [Fact]
    public void TowelDriesTwiceThenDoesNothing()
    {
        GameObject towel = scene.towel.gameObject;
        scene.PlayUntil("towel");
        RunFor(1f);
        Tap(scene.towelButton, towel);
        Press(towel, true);
        Check("towelGesture hidden; loop sound towelSound");
        Press(towel, false);
        Check("loop sound stopped");
        Press(towel, true);
        Touch(towel, scene.waterDrops, Stay);
        // The towel dries from the shower's 1.25 by 0.005 a step, so one step gives 1.245.
        Check("waterDrops alpha 1.245; bar value 0.005");
        Rub(towel, Stay, scene.waterDrops);
        Check($"waterDrops alpha 0; treatment 3; {Off("towelButton")}; {On("waxStripButton")}; next1 shown; "
            + "towel hidden; towel x 0.33; bar value 0; loop sound stopped; shine bursts 52");

        scene.PlayUntil("towel 2");
        Tap(scene.towel2Button, towel);
        Press(towel, true);
        Touch(towel, scene.waterDrops, Stay);
        // The second towel pass ends with the bar hidden and the next three buttons shown, rather
        // than unlocking a single button.
        Check("waterDrops alpha 1; bar value 0.005; towel shown");
        Rub(towel, Stay, scene.waterDrops);
        Check($"{Off("towel2Button")}; next3Buttons shown; next3Buttons tween True; bar hidden; bar value 0; "
            + "towel hidden; towel x 0.48; loop sound stopped; shine bursts 57");

        // Reactivating the towel after both passes and rubbing a full water layer leaves it at 1:
        // the towel has no pass left.
        towel.SetActive(true);
        scene.waterDrops.GetComponent<UITexture>().alpha = 1f;
        Press(towel, true);
        Touch(towel, scene.waterDrops, Stay);
        Check("waterDrops alpha 1");
    }

    [Fact]
    public void WaxStripsPullEachHairThenUnlockThePimplePopper()
    {
        scene.PlayUntil("wax strips");
        Tap(scene.waxStripButton, scene.waxStripsOnScreen);
        Press(scene.waxStrips[0].gameObject, true);
        Touch(scene.waxStrips[0].gameObject, scene.hairs[0], Enter);
        // One strip's contact disables both colliders and dragging so it cannot fire twice. The
        // bar moves by one sixth, shown as 0.166.
        Check("waxGesture hidden; waxStrip1 collider False; hair1 collider False; waxStrip1 drag False; "
            + $"bar value 0.166; {Off("waxStripButton")}");
        // Timeline of one strip: the pull animation starts near 3 s, the hair is destroyed 1.25 s
        // later while gravity drops the strip, and 2 s after that the strip itself is destroyed.
        RunFor(2.9f);
        Check("waxStrip1 x 0.1; waxStrip1 animation False");
        RunFor(0.15f);
        Check("waxStrip1 animation True; loop sound waxingSound; hair1 shown");
        RunFor(1.25f);
        Check("hair1 destroyed; waxStrip1 gravity True; loop sound stopped; waxStrip1 shown");
        RunFor(2f);
        Check("waxStrip1 destroyed");

        // The other five strips need no press; their Enter contact alone starts each pull.
        for (int i = 1; i < 6; i++)
        {
            Touch(scene.waxStrips[i].gameObject, scene.hairs[i], Enter);
        }
        // Once all six strips have pulled, the counter and bar reset and the pimple popper
        // unlocks.
        RunFor(3.05f);
        Check($"{On("pimplePoperButton")}; bar value 0; wax strips counted 0");
    }

    [Fact]
    public void PimplePopperPopsFiveThenHandsOnToShining()
    {
        GameObject popper = scene.pimplePoper.gameObject;
        scene.PlayUntil("pimple popper");
        Tap(scene.pimplePoperButton, popper);
        Press(popper, true);
        Touch(popper, scene.pimples[0], Enter);
        // Each of the five pimples adds 0.2 to the bar and plays the pop sound on its Enter.
        Check("pimplePoperGesture hidden; pimple1 hidden; bar value 0.2; sound played popupSound");
        for (int i = 1; i < 4; i++)
        {
            Touch(popper, scene.pimples[i], Enter);
        }
        // After four pimples the popper is still out; only the fifth finishes.
        Engine.RunFrame(Step);
        Check("pimplePoper shown");
        // The fifth pop must add exactly one shine burst, read from the emitter's count.
        int bursts = scene.shine.shineParticles.particleCount;
        Touch(popper, scene.pimples[4], Enter);
        Engine.RunFrame(Step);
        Assert.Equal(bursts + 1, scene.shine.shineParticles.particleCount);
        Check($"treatment 5; {Off("pimplePoperButton")}; {On("shiningButton")}; pimplePoper hidden; "
            + "pimplePoper x 0.48; bar value 0");
    }

    [Fact]
    public void ShiningTubeLocksOnItsSpotAndFillsTheDrop()
    {
        GameObject tip = scene.shiningDrop.gameObject;
        scene.PlayUntil("shining tube");
        Tap(scene.shiningButton, scene.shiningTube);
        Press(tip, true);
        // Reaching its spot locks the tube: dragging and both colliders turn off. One second later
        // it has slid to x 0.3.
        Touch(tip, scene.shiningTubeSpot, Stay);
        Check("shiningTubeGesture hidden; shiningTube drag False; shiningTube collider False; "
            + "shiningTubeSpot collider False");
        RunFor(1f);
        Touch(tip, scene.shiningDropLayer, Stay);
        Check("shiningTube x 0.3; shiningDrop alpha 0.007");
        // The drop fills by 0.007 a step, and it passes 1 at 143 steps: 143 × 0.007 = 1.001. That
        // hides the tube and shows the brush.
        Rub(tip, Stay, scene.shiningDropLayer);
        Check($"shiningDrop alpha 1.001; {Off("shiningButton")}; shiningBrush shown; "
            + "shiningTube hidden");
    }

    [Fact]
    public void ShiningBrushSpreadsTheDropIntoTheMask()
    {
        GameObject brush = scene.shiningBrush.gameObject;
        scene.PlayUntil("shining brush");
        Press(brush, true);
        Check("loop sound maskSound; shiningBrushGesture hidden");
        Press(brush, false);
        Check("loop sound stopped");
        Press(brush, true);
        Touch(brush, scene.shiningMask, Stay);
        // The brush moves paint from drop to mask: the mask gains 0.005 and the drop loses 0.004 a
        // step.
        Check("shiningMask alpha 0.005; shiningDrop alpha 0.996; bar value 0.005");
        Rub(brush, Stay, scene.shiningMask);
        Check("shiningBrush hidden; shiningDrop hidden; shiningMask hidden; stainingMark hidden; nextButton2 shown; "
            + $"{On("mudMaskButton")}; bar value 0; loop sound stopped; shine bursts 54");
    }

    [Fact]
    public void MudMaskPaintsThenHandsOnToTheSecondShower()
    {
        GameObject brush = scene.mudMaskBrush.gameObject;
        scene.PlayUntil("mud mask");
        Tap(scene.mudMaskButton, brush);
        Press(brush, true);
        Touch(brush, scene.mudMask, Stay);
        // The mask is painted up by 0.005 a step until it reaches 1.
        Check("mudMaskGesture hidden; mudMask alpha 0.005; bar value 0.005");
        Rub(brush, Stay, scene.mudMask);
        Check($"mudMask alpha 1; treatment 1; {Off("mudMaskButton")}; {On("shower2Button")}; mudMaskBrush hidden; "
            + "mudMaskBrush x 0.48; bar value 0; shine bursts 55");
    }

    [Fact]
    public void MassageFillsTheTimeBarAndShowsTheStones()
    {
        GameObject hand = scene.massageHand.gameObject;
        scene.PlayUntil("massage");
        Tap(scene.massageButton, hand);
        Press(hand, true);
        Check("loop sound massageSound");
        Press(hand, false);
        Check("loop sound stopped");
        Press(hand, true);
        // Each Enter adds 0.03 to the time bar, so 33 touches give 0.99. The 34th completes the
        // massage and resets the bar to 0.
        for (int i = 0; i < 33; i++)
        {
            Touch(hand, scene.massageBarInc, Enter);
        }
        Check("timeBar value 0.99; massageHand shown");
        Touch(hand, scene.massageBarInc, Enter);
        Check("timeBar value 0; timeBar hidden; pressureStones shown; massageHand hidden; shine bursts 58; loop sound stopped");
    }

    [Fact]
    public void PressureStonesLockInTheirOwnPlacesThenShowTheTattooGrid()
    {
        scene.PlayUntil("pressure stones");
        GameObject stone = scene.stones[0].gameObject;
        for (int i = 1; i <= 5; i++)
        {
            // Pressing stone i shows only its own red circle; releasing hides all five.
            Press(scene.stones[i - 1].gameObject, true);
            Check($"stoneGesture hidden; redCircle{i} shown");
        }
        Press(stone, false);
        Check("redCircle1 hidden; redCircle2 hidden; redCircle3 hidden; redCircle4 hidden; redCircle5 hidden");

        // Stone 1 on the second place is the wrong spot: it stays draggable with its collider on
        // and nothing is counted.
        Touch(stone, scene.stonePlaces[1], Stay);
        Check("stone1 collider True; stoneHolder1 drag True; stones counted 0");
        for (int i = 1; i <= 5; i++)
        {
            Touch(scene.stones[i - 1].gameObject, scene.stonePlaces[i - 1], Stay);
            Check($"stone{i} collider False; stonePlace{i} collider False; stoneHolder{i} drag False; stones counted {i}");
        }
        RunFor(1f);
        Check("stone1 x 0.1; stone2 x 0.2; stone3 x 0.3; stone4 x 0.4; stone5 x 0.5; timeBar shown");
        // Each of the five stones' scripts adds 0.0007 a frame.
        Check("timeBar value 0.175");
        // 236 more steps take the bar past 1: 0.175 + 236 × 0.0035 = 1.001. Then the tattoo grid
        // shows and the stone count resets.
        Assert.Equal(236, Rub(scene.pressureStones, Stay));
        Check("tattooGrid shown; timeBar hidden; pressureStones hidden; stones counted 0; shine bursts 59");
    }

    [Fact]
    public void SettingsSlideOutAndBack()
    {
        scene.settings.gameObject.SendMessage("OnSettingsClicked");
        // The click starts the tweens at once, before any frame runs.
        Assert.True(scene.settings.musicOff.GetComponent<TweenPosition>().enabled);
        RunFor(1f);
        Check("home x 1; replay x 2; musicOn x 3; sound played button2Sound");
        scene.soundManager.effectsSource.Stop();
        scene.settings.gameObject.SendMessage("OnSettingsClicked");
        RunFor(1f);
        Check("home x 0; replay x 0; musicOn x 0; sound played button2Sound");
        // An icon activated while the panel is shut follows the shut position, x 0. The next click
        // still slides the panel open.
        scene.settings.musicOff.SetActive(true);
        RunFor(1f);
        Check("musicOff x 0");
        scene.settings.gameObject.SendMessage("OnSettingsClicked");
        RunFor(1f);
        Check("home x 1");
    }

    [Theory]
    [InlineData(0f)]
    [InlineData(0.5f)]
    public void SoundIconsFollowTheVolumeAndTheButtonTogglesIt(float volume)
    {
        bool muted = volume == 0f;
        AudioListener.volume = volume;
        // The icons are first set the wrong way round for the volume, so the check after one frame
        // shows the settings script corrects them.
        scene.settings.musicOn.SetActive(muted);
        scene.settings.musicOff.SetActive(!muted);
        Engine.RunFrame(Step);
        Check($"musicOn {(muted ? "hidden" : "shown")}; musicOff {(muted ? "shown" : "hidden")}");
        scene.settings.gameObject.SendMessage("SoundOnBtnCallBack");
        // The button toggles between muted and full: volume 0 becomes 1, and 0.5 becomes 0.
        Check($"volume {(muted ? 1 : 0)}; musicOn {(muted ? "shown" : "hidden")}; musicOff {(muted ? "hidden" : "shown")}");
    }

    [Fact]
    public void HomePopsBackToTheMainMenu()
    {
        // Pushing a state first gives Home something above MainMenu to pop.
        scene.navigation.PushMenuToState(GameNavigationController.GameState.SpaTreatment);
        scene.settings.gameObject.SendMessage("OnHomeButtonClicked");
        Check("sound played button1Sound; level MainMenu");
        Assert.Equal(GameNavigationController.GameState.MainMenu, scene.navigation.NavigationStackPeek());
    }

    [Fact]
    public void ReplayLoadsTheSpaAgain()
    {
        scene.navigation.PushMenuToState(GameNavigationController.GameState.SpaTreatment);
        // Setting another level name first means the level check can pass only if replay loaded
        // SpaTreatment.
        Application.LoadLevel("loading");
        scene.settings.gameObject.SendMessage("OnReplayButtonClicked");
        Check("sound played button1Sound; level SpaTreatment");
        Assert.Equal(GameNavigationController.GameState.SpaTreatment, scene.navigation.NavigationStackPeek());
    }

    [Fact]
    public void RubbingWithoutPressingChangesNothing()
    {
        Rest(scene.soapButton, scene.soap.gameObject, scene.soapLayer);
        Check("soapLayer alpha 0");
        scene.PlayUntil("shower");
        Rest(scene.showerButton, scene.shower.gameObject, scene.waterDrops);
        Touch(scene.shower.gameObject, scene.soapLayer, Stay);
        // After press and release, rubbing the soap layer with the shower leaves it at 1 as well.
        Check("waterDrops alpha 0; soapLayer alpha 1");
        scene.PlayUntil("towel");
        Rest(scene.towelButton, scene.towel.gameObject, scene.waterDrops);
        Check("waterDrops alpha 1.25");
        scene.PlayUntil("shining brush");
        Rest(scene.shiningButton, scene.shiningBrush.gameObject, scene.shiningMask);
        Check("shiningMask alpha 0");
        scene.PlayUntil("mud mask");
        Rest(scene.mudMaskButton, scene.mudMaskBrush.gameObject, scene.mudMask);
        Check("mudMask alpha 0; bar value 0");
    }

    /// <summary>Shows the tool if its button is on, presses and releases it, then rubs once.</summary>
    static void Rest(GameObject button, GameObject tool, GameObject target)
    {
        // Tapping the button shows the tool only when that step's button is live. Releasing before
        // the rub means a tool that ignores unpressed rubs leaves its target unchanged.
        Tap(button, tool);
        Press(tool, true);
        Press(tool, false);
        Touch(tool, target, Stay);
    }
}
