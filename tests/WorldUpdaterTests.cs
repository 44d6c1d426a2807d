/*
 * Checks the level flow around the pieces. This covers the tutorial and countdown, scene 2's quick
 * start and HUD, the pause menu and its keys, when taps count, and the result screen with its
 * stars and saved score. Time.timeScale shows whether play is running. Panels, sounds, scene loads
 * and PlayerPrefs writes are read back from Engine.Log lines. Screen points 384, 640 and 896 on
 * row 496 are the left, middle and right panel buttons.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : Level
{
    [Fact]
    public void TutorialThenCountdown_TimeStandsStillUntilGo()
    {
        Engine.Wait(1);
        Assert.True(Saw("[playbg] Tap a light"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(-20, Find("train_red").transform.position.x);
        // Before the play tap, time stands still: the red train stays at x = -20 and the camera's
        // field of view is 14.
        Assert.Equal(14, Find("Main Camera").GetComponent<Camera>().fieldOfView, 3);
        Tap(640, 568, 1.9f);
        Assert.True(Saw("sound click"));
        // The upper bound is Go's index minus 1, so Ready? must be logged and come before Go! If
        // Go! is missing, FindIndex gives -1 and the bound becomes -2, which fails.
        Assert.InRange(Engine.Log.FindIndex(l => l.EndsWith("Ready? [play]")), 0, Engine.Log.FindIndex(l => l.EndsWith("Go! [play]")) - 1);
        Assert.False(Saw("sound Start"));
        Engine.Wait(0.2f);
        // The Start sound and time running both come between 1.9 s and 2.1 s after the play tap,
        // the span that Play waits out.
        Assert.True(Saw("sound Start"));
        Assert.Equal(1, Time.timeScale);
    }
}

public class SceneTwoTests : Level
{
    public SceneTwoTests() : base(2) { }

    [Fact]
    public void PlayButtonSkipsCountdown_SoundOffWhenGameAudioIs0()
    {
        // GameAudio is written after the load but before the first frame, and that already mutes
        // and pauses the audio.
        PlayerPrefs.SetInt("GameAudio", 0);
        Engine.Wait(0.1f);
        Assert.True(Saw("[playbg] Ready? [play]"));
        // Scene 2 shows the Ready? panel with no tutorial. Its play button starts the game within
        // the 0.1 s tap wait.
        Tap(640, 496);
        Assert.True(Saw("sound Start"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void Hud_GoldAndTnt()
    {
        // Here the scene starts without a tap, and after 2.1 s the HUD shows 0 of 100 gold and 1
        // TNT.
        Engine.Wait(2.1f);
        Assert.True(Saw("[pause] 0/100 [gold] 1 [bomb]"));
        Tap(RocksX, RocksY);
        Assert.True(Saw("[pause] 0/100 [gold] 0 [bomb]"));
    }

    [Fact]
    public void BothTrainsHome_GoldShort_TryAgain()
    {
        Engine.Wait(2.1f);
        // Both trains reach the right station, but the gold stays under 100, so the outcome is Try
        // again with the Try again1 sound exactly once.
        Tap(RocksX, RocksY, 20);
        Assert.True(Train("train_red").finalizado_ok && Train("train_blue").finalizado_ok);
        Assert.True(Saw("Try again!"));
        Assert.Equal(1, Count("sound Try again1"));
    }
}

public class PauseTests : Level
{
    [Fact]
    public void PauseButtonAndKeys_ResumeRestartLevelList()
    {
        Play();
        // The point 100, 100 is the pause button. Each of Menu, Home and Escape must also pause,
        // and the right button resumes.
        Tap(100, 100);
        Assert.True(Saw("[playbg] Paused [play] [backlevels] [reload]"));
        Assert.Equal(0, Time.timeScale);
        Tap(896, 496);
        Assert.Equal(1, Time.timeScale);
        foreach (var key in new[] { KeyCode.Menu, KeyCode.Home, KeyCode.Escape })
        {
            Engine.Key(key);
            Engine.Wait(0.1f);
            Assert.Equal(0, Time.timeScale);
            Tap(896, 496);
        }
        Engine.Key(KeyCode.Escape);
        Tap(640, 496);
        Assert.True(Saw("load 1 Level_1_1"));
        Play();
        Engine.Key(KeyCode.Escape);
        Tap(384, 496);
        Assert.True(Saw("load 0 Menu"));
    }
}

/// <summary>
/// A tap on the light counts only while playing and not paused.
/// </summary>
public class TapTests : Level
{
    [Fact]
    public void TapReachesObjectHit_IgnoredBeforePlayAndWhilePaused()
    {
        Engine.Wait(0.1f);
        Tap(LightX, LightY);
        Assert.Equal(0, WorldUpdater.num_clicks);
        Play();
        Tap(100, 100);
        Tap(LightX, LightY);
        Assert.Equal(0, WorldUpdater.num_clicks);
        Tap(896, 496);
        Tap(LightX, LightY);
        Assert.Equal(1, WorldUpdater.num_clicks);
    }
}

public class ResultTests : Level
{
    [Fact]
    public void Win_StarsOneByOne_SavedOnce_NextLevel()
    {
        Play();
        Tap(RocksX, RocksY, 20);
        Assert.True(Saw("Level complete!"));
        Assert.Equal(1, Count("sound Level complete con yahoo"));
        // No clicks against minClicks 1 makes 4 stars, capped at 3, shown 0.5 s apart.
        var stars = Engine.Log.Where(l => l.Contains("[star]")).Select(l => (float.Parse(l.Split(' ')[0]), l.Split("[star]").Length - 1)).Distinct().ToList();
        Assert.Equal(new[] { 1, 2, 3 }, stars.Select(s => s.Item2).Distinct());
        Assert.Equal(0.5f, stars.Last().Item1 - stars.First(s => s.Item2 == 2).Item1, 1);
        // The saved value is the uncapped 4, written once.
        Assert.Equal(1, Count("prefs LevelComplete_1_1=4"));
        // The right button on the win panel loads level 2 and updates MainMenu.currentLevel.
        Tap(896, 496);
        Assert.True(Saw("load 2 Level_1_2"));
        Assert.Equal(2, MainMenu.currentLevel);
    }

    [Fact]
    public void Stars_ClicksOverMinClicksTakeOne_EachHundredGoldAddsOne()
    {
        Play();
        Tap(LightX, LightY);
        Tap(SwitchX, SwitchY, 1.5f);
        Tap(SwitchX, SwitchY);
        // Three clicks (light, then switch twice 1.6 s apart) against minClicks 1 take two of the
        // four stars, and 199 gold adds one back: 4 - 2 + 1 = 3.
        WorldUpdater.gold_earned = 199;
        Tap(RocksX, RocksY, 25);
        Assert.True(Saw("Level complete!"));
        Assert.True(Saw("prefs LevelComplete_1_1=3"));
    }

    [Fact]
    public void WrongStation_TryAgain_TapsIgnoredAfter_Restart()
    {
        Play();
        // A single switch tap sends the red train to a station that does not count as
        // finalizado_ok. The panel then offers only the level list and a restart.
        Tap(SwitchX, SwitchY, 20);
        Assert.False(Train("train_red").finalizado_ok);
        Assert.True(Saw("[playbg] Try again! [backlevels] [reload]"));
        Assert.Equal(1, Count("sound Try again2"));
        Tap(LightX, LightY);
        Assert.Equal(1, WorldUpdater.num_clicks);
        Tap(640, 496);
        Assert.True(Saw("load 1 Level_1_1"));
    }

    [Fact]
    public void DerailedFor3Seconds_TryAgain()
    {
        // With station_red deactivated the red train derails, with descarrilado set to 1 at 14 s.
        // Try again waits a further 3 s.
        Find("station_red").active = false;
        Play();
        Engine.Wait(14);
        Assert.Equal(1, Train("train_red").descarrilado);
        Assert.False(Saw("Try again!"));
        Engine.Wait(3);
        Assert.True(Saw("Try again!"));
    }
}
