/*
 * Scenario checks on scene 1 that run on Level's engine clock. Each one taps screen points, waits
 * simulated seconds and then reads state. The train check follows the blue train's
 * velocidad_actual through slowing, standing and restarting. The highlight check reads the
 * switch's plane colour, the shake check reads the camera's offset, and the tracking check counts
 * the tracker calls written to Engine.Log over two scene loads.
 */
using UnityEngine;
using Xunit;

public class TrainTests : Level
{
    [Fact]
    public void SlowsDown_StandsOnBrakingPiece_StartsAgainWhenFreed_StopsAtStation()
    {
        var blue = Train("train_blue");
        Play();
        Engine.Wait(1.2f);
        // The speed is sampled 1.2 s after the countdown. It must then have dropped by at least
        // 0.5 within 0.3 s and still be above 0.1, so the train is braking but has not stopped.
        float speed = blue.velocidad_actual;
        Engine.Wait(0.3f);
        Assert.InRange(blue.velocidad_actual, 0.1f, speed - 0.5f);
        Engine.Wait(2);
        Assert.Equal(0, blue.velocidad_actual);
        // The train stands with its lead wheel at z between 12.5 and 17.5.
        Assert.InRange(Lead("train_blue").transform.position.z, 12.5f, 17.5f);
        // Tapping the rocks must get the stopped train moving again within the tap's 2 s wait.
        Tap(RocksX, RocksY, 2);
        Assert.True(blue.velocidad_actual > 0);
        Engine.Wait(15);
        Assert.True(blue.finalizado && blue.finalizado_ok);
        Assert.Equal(0, blue.velocidad_actual);
    }
}

public class HighlightTests : Level
{
    [Fact]
    public void GreenOnClick_RedOnError_ForHalfASecond_HiddenWhileTrainOnSwitch()
    {
        Play();
        var plane = Plane("Railway_bifurc");
        // The first tap is taken and shows green. The second comes 0.3 s later, while the switch
        // is still refusing taps, and shows red.
        Tap(SwitchX, SwitchY, 0.3f);
        Assert.Equal(Color.green, plane.material.color);
        Tap(SwitchX, SwitchY, 0.3f);
        Assert.Equal(Color.red, plane.material.color);
        Engine.Wait(0.3f);
        // 0.6 s after the refused tap the plane is white again, so red lasts longer than 0.3 s and
        // less than 0.6 s.
        Assert.Equal(Color.white, plane.material.color);
        Assert.True(plane.enabled);
        Engine.Wait(9);
        // After 9 s more, the red train is on the switch and the plane is hidden.
        Assert.False(plane.enabled);
    }
}

public class ShakeTests : Level
{
    [Fact]
    public void StartNoise_WobblesAboutASecond_ThenBackAtRest()
    {
        Play();
        var camera = Find("Main Camera").transform;
        var rest = camera.position;
        camera.GetComponent<NoiseMovement>().StartNoise(true);
        Engine.Wait(0.5f);
        Assert.NotEqual(rest, camera.position);
        // The wobble stays within 2 units of rest along x.
        Assert.InRange(camera.position.x - rest.x, -2, 2);
        Engine.Wait(0.6f);
        // This is an exact comparison, so by 1.1 s the camera must be back on its rest position
        // itself, not merely near it.
        Assert.Equal(rest, camera.position);
    }
}

public class TrackingTests : Level
{
    [Fact]
    public void TrackerMadeOnceWithRatePrompt_PageViewForEachLevel_FullGameLink()
    {
        // Clearing these statics makes the next load build the tracker anew, so the count of "java
        // new " covers only these two loads.
        mobileIntegration.initialized = false;
        mobileIntegration.androidTracker = null;
        LevelSelection.isLite = false;
        LevelSelection.market_url_full = "market://full";
        Engine.Load(1);
        Engine.Wait(0.1f);
        Engine.Load(2);
        Engine.Wait(0.1f);
        LevelSelection.isLite = true;
        // One "java new " line across two scene loads means the second load reuses the tracker.
        Assert.Equal(1, Count("java new "));
        Assert.True(Saw(".initialize(Do you like this game?") && Saw("Rate it now, Maybe later, market://full,"));
        Assert.True(Saw(".trackPageView(Level_1_1)") && Saw(".trackPageView(Level_1_2)"));
        mobileIntegration.trackStop();
        Assert.True(Saw(".trackStop()"));
    }
}
