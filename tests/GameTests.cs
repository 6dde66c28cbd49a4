/*
 * Drives the game through xUnit tests that share one scene. The first constructor starts a local
 * config server, builds the scene with the URL it prints, and records the ad output from before
 * and while its answer is awaited. Each constructor then runs one frame and discards pending
 * output. Tests advance time with Engine.Frame or real sleeps, then check printed ad lines,
 * PlayerPrefs values and object state.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is global: every script is tested here, one at a time, in one scene.
public class GameTests
{
    static readonly StringWriter output = new();
    static string beforeAnswer, onAnswer;
    SuperAds ads => SuperAds.Instance;
    SuperAdsTimer timer => SuperAdsTimer.Instance;

    public GameTests()
    {
        Console.SetOut(output);
        // xUnit makes a new instance for each test, so only the first, while SuperAds.Instance is
        // still null, starts the server and builds the scene.
        if (ads == null)
        {
            // Tests run in bin/CONFIGURATION/FRAMEWORK.
            var server = Process.Start(new ProcessStartInfo("python3", "../../../stubs/ads_server.py 0") { RedirectStandardOutput = true });
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => server.Kill();
            Scene.Build(server.StandardOutput.ReadLine(), "com.example.songgame");
            ads.bannerHide();
            ads.interstitialShow();
            ads.rewardShow((sender, reward) => { });
            ads.rewardLoad();
            // With nothing printed and no video ready, beforeAnswer is just "False".
            beforeAnswer = Shown() + ads.rewardIsReady();
            // Runs 10 ms frames with 10 ms real sleeps, at most 500 rounds (about 5 s), until the
            // rewarded video is ready.
            for (int i = 0; i < 500 && !ads.rewardIsReady(); i++, Thread.Sleep(10)) Engine.Frame(0.01f);
            onAnswer = Shown();
        }
        // Runs any actions an earlier test queued for the next frame, then clears their output.
        Frames(1, 0.01f);
        Shown();
    }

    static string Shown()
    {
        var text = output.ToString().Trim();
        output.GetStringBuilder().Clear();
        return text;
    }

    static void Frames(int count = 1, float seconds = 0.1f)
    {
        for (int i = 0; i < count; i++) Engine.Frame(seconds);
    }

    [Fact]
    public void SlideInWaitsThenFollowsCurveInRealTimeAndEndsOnTarget()
    {
        // With the time scale at 0, any movement must come from unscaled time.
        Time.timeScale = 0;
        var ui = Engine.Create<AnimatedUI>("Slide", Scene.SlideIn).transform;
        Frames(2, 0.4f);
        Assert.Equal(-600, ui.localPosition.x);
        Frames(3, 0.4f);
        Assert.Equal(80, ui.localPosition.x, 0.01f);
        Frames(1, 0.4f);
        Assert.Equal(new Vector3(0, 200, 0), ui.localPosition);
    }

    [Fact]
    public void ExitPopupHidesAfterFullDelayOfScaledTimeEachShowing()
    {
        // Two 1 s frames make 1 s of scaled time and a third makes 1.5 s; the second pass checks
        // that showing the popup again restarts the count.
        Time.timeScale = 0.5f;
        var popup = Engine.Create<ExitPopup>("ExitPopup").gameObject;
        for (int showing = 0; showing < 2; showing++)
        {
            popup.SetActive(true);
            Frames(2, 1);
            Assert.True(popup.activeSelf);
            Frames(1, 1);
            Assert.False(popup.activeSelf);
        }
    }

    [Fact]
    public void PauseMenuStopsTimeAndSongThenResumesRestartsOrGoesHome()
    {
        var (song, pause, home) = (AudioController.Instance.GetComponent<AudioSource>(), PauseScreen.Instance, Home.Instance.gameObject);
        var state = () => (pause.gameObject.activeSelf, Time.timeScale, song.isPlaying, song.time);
        GameView.Instance.OnPause(true);
        // While paused, a 0.5 s frame leaves song.time unchanged; after resuming, the same frame
        // adds 0.5 s, because the song clock uses unscaled time.
        var at = song.time;
        Frames(1, 0.5f);
        Assert.Equal((true, 0f, false, at), state());
        pause.OnResume();
        Frames(1, 0.5f);
        Assert.Equal((false, 1f, true, at + 0.5f), state());
        GameView.Instance.OnPause(true);
        // Restarting from the paused state must give time scale 1 and song time 0 without a frame
        // in between.
        pause.OnRestart();
        Assert.Equal((false, 1f, true, 0f), state());
        GameView.Instance.OnPause(true);
        home.SetActive(false);
        pause.OnHome();
        Assert.Equal((false, true), (pause.gameObject.activeSelf, home.activeSelf));
    }

    [Fact]
    public void ConfigIsAskedOnceAndAdsWaitForIt()
    {
        ads.interstitialShow();
        // The ad calls made before the config answer printed nothing, either then or while the
        // answer was awaited.
        Assert.Equal(("False", "", "interstitial1 shown"), (beforeAnswer, onAnswer, Shown()));
        var first = (ads, timer);
        // The copy's url is none, so a request from it would throw.
        var copies = new MonoBehaviour[] { Engine.Create<SuperAds>("SuperAds", a => a.url = null), Engine.Create<SuperAdsTimer>("SuperAdsTimer") };
        // Creating copies must leave both Instance fields on the first objects and remove the
        // copies from Engine.Objects.
        Assert.Equal(first, (ads, timer));
        Assert.All(copies, copy => Assert.DoesNotContain(copy.gameObject, Engine.Objects));
    }

    [Fact]
    public void BannerStaysHiddenUntilLoadedAgain()
    {
        ads.bannerHide();
        // Two frames pass, so a banner that came back on its own would print here.
        Frames(2);
        Assert.Equal("banner1 hidden", Shown());
        ads.bannerLoad();
        Assert.Equal("banner1 shown", Shown());
    }

    [Fact]
    public void InterstitialShowsFirstThenOnlyAfterDelay()
    {
        timer.ShowInterstitial();
        // One frame later the delay still holds back the second call, so only one line prints.
        Frames();
        timer.ShowInterstitial();
        Assert.Equal("interstitial1 shown", Shown());
        timer.AdsDelay = 1;
        // Engine frames advance only the Time fields, so this sleep can count only if the delay is
        // measured in real time.
        Thread.Sleep(1100);
        timer.ShowInterstitial();
        Assert.Equal("interstitial1 shown", Shown());
    }

    [Fact]
    public void RewardedVideoRewardsAfterShowAndLoadsWhenNoneIsReady()
    {
        var rewards = 0;
        ads.rewardShow((sender, r) => rewards++);
        Assert.Equal(("reward1 shown", 0, false), (Shown(), rewards, ads.rewardIsReady()));
        // The reward arrives when the closing action runs on the next frame, and the video is
        // ready again after it.
        Frames();
        Assert.Equal((1, true), (rewards, ads.rewardIsReady()));
        ads.rewardShow((sender, r) => { });
        ads.rewardShow((sender, r) => { });
        // Two shows in a row print one line, and rewards stays at 1, so the earlier callback is
        // not called for later videos.
        Frames();
        Assert.Equal(("reward1 shown", 1, true), (Shown(), rewards, ads.rewardIsReady()));
    }

    [Fact]
    public void UnlockPanelUnlocksSongOnlyOnceRewarded()
    {
        var panel = Unlock.Instance;
        panel.Setup(true, "song-yes");
        Assert.True(panel.gameObject.activeSelf);
        panel.OnYes();
        // The unlock waits for the reward, which comes with the next frame.
        Frames();
        Assert.Equal((false, "reward1 shown", 1, true), (panel.gameObject.activeSelf, Shown(), PlayerPrefs.GetInt("song-yes"), ads.rewardIsReady()));
        // Both closing and refusing must hide the panel, show no video and leave the song locked.
        foreach (Action refuse in new Action[] { panel.OnClose, panel.OnNo })
        {
            panel.Setup(true, "song-no");
            refuse();
            Frames();
            Assert.Equal((false, "", 0), (panel.gameObject.activeSelf, Shown(), PlayerPrefs.GetInt("song-no")));
        }
    }

    [Fact]
    public void RewardButtonDisablesItselfAndUnlocksSongName()
    {
        var button = Engine.Objects.Find(o => o.name == "RewardButton");
        GameController.SONG_NAME = "song-button";
        button.GetComponent<buttonReward>().showVideo();
        Frames();
        Assert.Equal((false, "reward1 shown", 1), (button.GetComponent<Button>().enabled, Shown(), PlayerPrefs.GetInt("song-button")));
    }
}
