// One short test a job of the game, played through the example host's scene and commands
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

/// <summary>
/// The tests share static state: PlayerPrefs, the stubs' Instance objects and static flags. Console
/// output is also global. The constructor resets all of this before each test builds its own Host.
/// </summary>
public class GameTests
{
    readonly StringWriter output = new StringWriter();
    readonly Host host;

    // A new install: no prefs, first launch, vibration off
    public GameTests()
    {
        // These statics outlive a test, so every one a test may change is set back to a fresh
        // install.
        PlayerPrefs.DeleteAll();
        GameManager.Instance.FirstLaunch = true;
        GameController.ViberationFlag = false;
        UIManager.gameOverCounter = 0;
        GDKSettings.AmazonDevice = false;
        NPBinding.Sharing.result = eShareResult.CLOSED;
        // Output is redirected before the Host is made, so the launch's own output comes back from
        // the first Play.
        Console.SetOut(output);
        host = new Host();
    }

    // What the commands printed, with all printed since the last call
    string Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            host.Do(command);
        }
        string printed = output.ToString();
        // The buffer is emptied, so the next Play returns only what was printed after this call.
        output.GetStringBuilder().Clear();
        return printed;
    }

    /// <summary>
    /// The same path as Host's Segments: the current wheel's Segments object.
    /// </summary>
    Transform Segments() => host.levels.transform.GetChild(0).GetChild(0).GetChild(0);
    int Flying() => host.bulletParent.transform.childCount;

    // Each segment of the current wheel hit with its own colour
    string ClearWheel()
    {
        // Every segment's colour is read when ToArray runs, before any command is played. Each
        // segment then gets its colour pressed, a shot, the hit and 12 frames (0.2 s).
        return Play(Segments().Cast<Transform>().SelectMany((segment, i) => new[]
        {
            "press " + Host.ColourName(segment.GetComponent<Renderer>().material.color), "hold", "release", "hit " + i, "wait 0.2"
        }).ToArray());
    }

    // A bullet of a colour that segment 0 doesn't have, hitting it
    string WrongHit()
    {
        string right = Host.ColourName(Segments().GetChild(0).GetComponent<Renderer>().material.color);
        // Red, unless segment 0 is red, in which case Blue. Both are palette colours, so the
        // bullet never matches the segment.
        return Play("press " + (right == "Red" ? "Blue" : "Red"), "hold", "release", "hit 0");
    }

    [Fact]
    public void LaunchSetsFirstPrefsAndShowsTheMainMenu()
    {
        string shown = Play("show");
        int[] prefs = { prefsManager.GetLevelNo(), prefsManager.GetItemStatus("Turrent", 0), prefsManager.GetItemStatus("Road", 0) };
        Assert.Equal(new[] { 1, 1, 1 }, prefs);
        Assert.Contains("[music] MenusMusic", shown);
        Assert.Contains("[ad] banner shown", shown);
        Assert.Contains("level 1 (next 2), score 0, won 0, coins 0", shown);
        Assert.Contains("wheel: 0 ", shown);
        Assert.Contains("panels: UICanvas mainMenuPanel\n", shown);
        Assert.Contains("buttons: Red Green Blue Yellow pauseGameBtn StartGame", shown);
        // The environment is matched by pattern because the test does not depend on which of the
        // three is active.
        Assert.Matches("turret Turret0, road Road0, vibration VibrationOff, environment Environment[0-2]\n", shown);
    }

    [Fact]
    public void StartGameHidesTheMenuAndItsAds()
    {
        string started = Play("press StartGame", "show");
        Assert.Contains("[music] GamePlayMusic", started);
        Assert.Contains("[ad] banner hidden", started);
        Assert.Contains("[ad] native ad hidden", started);
        Assert.Contains("panels: UICanvas\n", started);
    }

    [Fact]
    public void AColourButtonTakesTheHighlightAndColoursTheNextBullets()
    {
        Assert.Contains("colour Blue,", Play("press StartGame", "press Blue", "hold", "show"));
        // Child 0 of BulletParent is the first bullet fired after Blue was pressed.
        Assert.Equal("Blue", Host.ColourName(host.bulletParent.transform.GetChild(0).GetComponent<Renderer>().material.color));
    }

    [Fact]
    public void HoldingFiresAtTheRateAndBulletsGoBackToThePool()
    {
        // One frame for the press, one for the hold and 15 for the wait, at fireSpeed 0.1: two or
        // three shots.
        Play("press StartGame", "hold", "wait 0.25");
        int fired = Flying();
        Assert.InRange(fired, 2, 3);
        Assert.True(host.player.GetComponent<Animator>().GetBool("Shoot"));
        Assert.True(host.player.transform.GetChild(4).GetComponent<ParticleSystem>().isPlaying);
        Play("release", "wait 0.1");
        // Released, so no new bullets appear during the next six frames.
        Assert.Equal(fired, Flying());
        Play("wait 0.5");
        Assert.Equal(0, Flying());
        // BulletPool is the player's child 5, as Build orders it. A bullet that has gone back is
        // inactive and white again.
        Transform pool = host.player.transform.GetChild(5);
        GameObject bullet = pool.GetChild(9).gameObject;
        Assert.False(bullet.activeSelf);
        Assert.Equal("white", Host.ColourName(bullet.GetComponent<Renderer>().material.color));
        // Two bullets that hit early go back once each: the first one's 0.5 s return is cancelled
        Play("hold", "wait 0.12", "release", "hit 0", "hit 0");
        // Setting a parent moves a child to the end, so the last bullet in the pool is the one
        // that returned most recently.
        GameObject second = pool.GetChild(pool.childCount - 1).gameObject;
        Play("wait 0.4");
        // After 24 more frames the same bullet is still last, so no cancelled return moved the
        // first bullet again.
        Assert.Same(second, pool.GetChild(pool.childCount - 1).gameObject);
    }

    [Fact]
    public void HitsOfTheirOwnColourScoreAndTheLastWheelWinsTheLevel()
    {
        // Vibration is turned on first, since the constructor left it off. That makes the haptic
        // line expected.
        Play("press VibrationOnOff", "press StartGame");
        string hit = Play("press " + Host.ColourName(Segments().GetChild(0).GetComponent<Renderer>().material.color), "hold", "release", "hit 0", "show");
        Assert.Contains("[haptic] LightImpact", hit);
        Assert.Contains("score 1, won 1", hit);
        Assert.Contains("bullets flying 0", hit);
        // The scored segment now shows the after-hit grey, which ColourName prints as "hit".
        Assert.Contains("wheel: 0 hit, 1 ", hit);
        string won = ClearWheel() + Play("show");
        Assert.Contains("[sound] LevelComplete", won);
        Assert.Contains("[ad] ADS_INTERSTITIAL shown at GamePlay", won);
        Assert.Contains("panels: UICanvas WinPanel\n", won);
        Assert.Equal(2, prefsManager.GetLevelNo());
        // One point per own-colour hit, so the total equals the wheel's segment count.
        Assert.Equal(Segments().childCount, prefsManager.GetTotalSocre());
    }

    [Fact]
    public void AWrongColourEndsTheRunWithAnInterstitialEveryFifthTime()
    {
        // Starting at 4 means the first game over here shows no interstitial, and the second does
        // and brings the counter back to 1.
        UIManager.gameOverCounter = 4;
        Play("press VibrationOnOff", "press StartGame");
        string over = WrongHit() + Play("hold", "show");
        Assert.Contains("[haptic] Failure", over);
        Assert.Contains("the Player can't be touched now", over);
        Assert.Contains("GameOverPanel", over);
        Assert.DoesNotContain("ADS_INTERSTITIAL", over);
        Assert.False(Segments().parent.GetComponent<rotaterController>().enabled);
        Play("press ResumeBtn");
        string fifth = WrongHit();
        Assert.Contains("ADS_INTERSTITIAL", fifth);
        Assert.Equal(1, UIManager.gameOverCounter);
        // Hit always takes the oldest flying bullet, so both hits use bullets fired in this line.
        // The counter rises by one to 2.
        Play("press ResumeBtn", "press Yellow", "hold", "wait 0.1", "release", "press Red", "hold", "release", "hit 0", "hit 0");
        Assert.Equal(2, UIManager.gameOverCounter);
    }

    [Fact]
    public void ResumeOrARewardedVideoContinuesTheRun()
    {
        Play("press StartGame");
        foreach (string button in new[] { "ResumeBtn", "WatchVideo" })
        {
            WrongHit();
            // A Shoot sound after the hold shows the player can fire again.
            string continued = Play("press " + button, "show", "wait 0.1", "hold");
            Assert.Contains("panels: UICanvas\n", continued);
            Assert.Contains("[sound] Shoot", continued);
            // Released, then 36 frames so the flying bullets return before the next round.
            Play("release", "wait 0.6");
        }
    }

    [Fact]
    public void RestartAfterAWinPlaysLevelTwoWithTwoWheels()
    {
        Play("press StartGame");
        ClearWheel();
        string level2 = Play("press RestartGame", "press StartGame", "show");
        Assert.Contains("level 2 (next 3), score 0, won 0, coins 4", level2);
        // The static event's delegate is read through reflection. Exactly one handler after the
        // reload means the scene's subscriptions don't pile up across loads.
        Assert.Single(((Delegate)typeof(RavenInteractive.EasyMonetizer.EasyMonetizer).GetField("OnRewardedVideoCompleted",
            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).GetInvocationList());
        GameObject first = Segments().parent.gameObject;
        ClearWheel();
        Play("hold");
        Assert.Equal(0, Flying());
        Assert.NotSame(first, Segments().parent.gameObject);
        // The second wheel sits 35 units below the first.
        Assert.Equal(first.transform.localPosition.y - 35f, Segments().parent.localPosition.y);
        Play("wait 1.5", "hold");
        // After 1.5 s the player has moved to about z = 35 and can fire again.
        Assert.InRange(host.player.transform.position.z, 34.8f, 35f);
        Assert.Equal(1, Flying());
    }

    [Fact]
    public void TheShopShowsEachItemsStatusAndBrowsesRoundBothTabs()
    {
        string opened = Play("press OpenShop", "show");
        Assert.Contains("[ad] native ad hidden", opened);
        Assert.Contains("panels: StoreCanvas\n", opened);
        Assert.Contains("store coins 0: [Turret0 Used], Turret1 2, Turret2 500", opened);
        // While the shop is open, both the player and the levels are inactive.
        Assert.False(host.player.activeSelf || host.levels.activeSelf);
        // Going back from the first turret wraps round to the last.
        Assert.Contains("[Turret2 500]", Play("press preTurrentBtn", "show"));
        Assert.Contains("[Turret0 Used]", Play("press nextTurrentBtn", "show"));
        Assert.Contains("[Road2 800]", Play("press openRoadShop", "press preRoadBtn", "show"));
        Assert.Contains("[Road0 Used]", Play("press nextRoadBtn", "show"));
        string closed = Play("press CloseShop", "show");
        Assert.Contains("[ad] banner shown", closed);
        Assert.Contains("panels: UICanvas mainMenuPanel\n", closed);
        Assert.True(host.player.activeSelf && host.levels.activeSelf);
    }

    [Fact]
    public void BuyingAndPickingItemsLastsAcrossARelaunch()
    {
        prefsManager.SetTotalScore(4);
        // LoadScene goes through the loader set by Host, so a fresh scene reads the 4 coins just
        // saved.
        UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScreen");
        // 4 coins are fewer than the 500 price, so the not-enough panel opens.
        string dear = Play("press OpenShop", "press preTurrentBtn", "press Buy", "show");
        Assert.Contains("panels: StoreCanvas NotEnoughCoinPanel", dear);
        Assert.Contains("store coins 4", dear);
        string bought = Play("press ClosePanel", "press preTurrentBtn", "press Buy", "press openRoadShop", "press nextRoadBtn", "press Buy", "show");
        Assert.Contains("turret Turret1, road Road1,", bought);
        Assert.Contains("store coins 0: Road0 Used, [Road1 Used], Road2 800", bought);
        string picked = Play("press openTrunnetShop", "press preTurrentBtn", "press Buy", "show");
        Assert.Contains("store coins 0: [Turret0 Used], Turret1 Not Used", picked);
        Play("press nextTurrentBtn", "press Buy", "press CloseShop", "press StartGame");
        WrongHit();
        // RestartGame reloads the scene; the shown items prove the choices were kept in prefs.
        string relaunched = Play("press RestartGame", "press OpenShop", "press Buy", "show");
        Assert.Contains("turret Turret0, road Road1,", relaunched);
        Assert.Equal(1, prefsManager.GetItemStatus("Turrent", 1));
    }

    [Fact]
    public void PauseStopsTheWheelAndThePlayerUntilThePanelCloses()
    {
        string paused = Play("press StartGame", "press pauseGameBtn", "hold", "show");
        Assert.Contains("[ad] ADS_INTERSTITIAL shown at GamePlay", paused);
        Assert.Contains("the Player can't be touched now", paused);
        Assert.Contains("panels: UICanvas PausePanel\n", paused);
        Transform wheel = Segments().parent;
        Assert.False(wheel.GetComponent<rotaterController>().enabled || wheel.GetComponent<Animator>().enabled);
        Play("press ClosePanel");
        Assert.True(wheel.GetComponent<rotaterController>().enabled && wheel.GetComponent<Animator>().enabled);
        Assert.True(host.player.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void TheBackKeyOpensTheExitPanelAndGameCloseQuits()
    {
        Assert.Contains("panels: UICanvas ExitPanel\n", Play("press StartGame", "back", "show"));
        Assert.False(host.player.GetComponent<BoxCollider>().enabled);
        Assert.Contains("panels: UICanvas\n", Play("press ClosePanel", "show"));
        Assert.True(host.player.GetComponent<BoxCollider>().enabled);
        // GameClose quits the app, and Application.quitting sets host.quit.
        Assert.Contains("[app] quit", Play("back", "press GameClose"));
        Assert.True(host.quit);
    }

    [Fact]
    public void VibrationTurnsOnAndOffWithItsSprite()
    {
        Assert.Contains("vibration VibrationOn,", Play("press VibrationOnOff", "show"));
        Assert.True(GameController.ViberationFlag);
        // Turned off again, clearing a whole wheel must print no haptic line.
        string off = Play("press VibrationOnOff", "show", "press StartGame") + ClearWheel();
        Assert.Contains("vibration VibrationOff,", off);
        Assert.DoesNotContain("[haptic]", off);
    }

    [Fact]
    public void LinksRatingSharingAndPrivacyOpenTheirDialogs()
    {
        string links = Play("press OpenMoreGames", "press RateGame", "press LikeUs", "press ShareGame", "press PrivacyDialogue");
        Assert.Contains("[sound] ButtonPressed\n[url] " + GDKSettings.GetMoreFunURL(), links);
        Assert.Contains("[dialog] native review prompt", links);
        Assert.Contains("[url] " + GDKSettings.GetFacebookURL(), links);
        Assert.Contains("[share] Colour Shooter - Google Play Store / Hit each colour! " + GDKSettings.GetRateUsURL(), links);
        Assert.Contains("Thank you for sharing our game.", links);
        Assert.Contains("[dialog] privacy consent", links);
        // These statics are changed mid-test; the constructor resets them for the other tests.
        GDKSettings.AmazonDevice = true;
        NPBinding.Sharing.result = eShareResult.CANCELLED;
        string amazon = Play("press RateGame", "press ShareGame");
        Assert.Contains("[url] " + GDKSettings.GetRateUsURL(), amazon);
        Assert.Contains("Amazon AppStore", amazon);
        Assert.DoesNotContain("Thank you", amazon);
    }

    [Fact]
    public void PurchasesAreUnpaidAndRestoreNothing()
    {
        string billing = Play("press RemoveAds", "press RestorePurchases");
        Assert.Contains("[billing] ID_PREMIUM: not paid, nothing unlocked", billing);
        Assert.Contains("[billing] restore: no purchases to restore", billing);
    }

    [Fact]
    public void TheMainMenuShowsItsOtherAdsOnEveryLoadButTheFirst()
    {
        string first = Play("press StartGame");
        Assert.Contains("[ad] banner shown", first);
        // The constructor set FirstLaunch, so the first load shows the banner but not the native
        // ad.
        Assert.DoesNotContain("[ad] native ad shown", first);
        WrongHit();
        string second = Play("press RestartGame");
        Assert.Contains("[ad] banner shown", second);
        Assert.Contains("[ad] native ad shown", second);
        Assert.Contains("[ad] ADS_INTERSTITIAL shown at MainMenu", second);
    }
}
