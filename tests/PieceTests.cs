/*
 * Checks each kind of track piece in scene 1. These are the straight piece behind the light, the
 * crossing, the curve, the switch, the light and the rocks. Each one starts the level with Play,
 * then steps simulated time with Wait or single Frames. It asserts on lead-wheel state from Lead
 * (tipo_via, frenando, position), on piece flags, on the static WorldUpdater.num_clicks and
 * num_tnt_restantes, and on the sound and animation lines in Engine.Log.
 */
using System;
using UnityEngine;
using Xunit;

public class PieceTests : Level
{
    [Fact]
    public void Straight_TapWorksItsLight_BrakingReachesTrainOnIt_GetTrain()
    {
        Play();
        Engine.Wait(3);
        // The light's tramo1 is the straight piece. Three seconds into play, the red train is
        // already on it.
        var piece = Find("Traffic_light_01").GetComponent<Semaforo>().tramo1.GetComponent<Railway_1x1>();
        Assert.Same(Train("train_red"), piece.getTrain());
        // This tap is off the light's own point yet counts as one click and stops the red train.
        // getTrain still reports the train while it stands there.
        Tap(477, 401, 1.5f);
        Assert.Equal(1, WorldUpdater.num_clicks);
        Assert.Equal(0, Train("train_red").velocidad_actual);
        Assert.Same(Train("train_red"), piece.getTrain());
    }

    [Fact]
    public void Crossing_TrainsGoStraightOver_NeverBraking()
    {
        Play();
        Tap(RocksX, RocksY);
        // Each frame, any lead wheel on the crossing (tipo_via 3) must not brake and must stay on
        // its own line to three decimals: red at z = 0, blue at x = 0.
        for (int i = 0; i < 600; i++)
        {
            Engine.Frame();
            foreach (var train in new[] { "train_red", "train_blue" })
                if (Lead(train).tipo_via == 3)
                {
                    Assert.False(Lead(train).frenando);
                    Assert.Equal(0, train == "train_red" ? Lead(train).transform.position.z : Lead(train).transform.position.x, 3);
                }
        }
        // After 600 frames both trains are past the crossing: red beyond x 2.5 and blue below z
        // -2.5.
        Assert.True(Lead("train_red").transform.position.x > 2.5f && Lead("train_blue").transform.position.z < -2.5f);
    }

    [Fact]
    public void Curve_TrainFollowsItAroundItsCentre()
    {
        Play();
        Tap(RocksX, RocksY);
        var curve = Find("Railway_2x2_curve").GetComponent<Railway_2x2_curve>();
        var lead = Lead("train_blue");
        int steps = 0;
        // The loop steps a frame after each check. steps counts the frames whose lead wheel is on
        // the curve, and in each of them the wheel's distance from (cx, cz) must be 7.81 to two
        // decimals.
        for (int i = 0; i < 900; i++, Engine.Frame())
            if (lead.tipo_via == 2)
            {
                steps++;
                Assert.Equal(7.81, Math.Sqrt(Math.Pow(lead.transform.position.x - curve.cx, 2) + Math.Pow(lead.transform.position.z - curve.cz, 2)), 2);
            }
        // Between 200 and 300 frames on the curve, and the run ends with the wheel at z = -15.
        Assert.InRange(steps, 200, 300);
        Assert.Equal(-15, lead.transform.position.z, 2);
    }

    [Fact]
    public void Switch_TapTurnsIt_RefusedWhileAnimatingOrTrainOnIt()
    {
        Play();
        var piece = Find("Railway_2x2_bifurc").transform;
        Tap(SwitchX, SwitchY);
        // The first tap plays the switch and lever animations and swaps the rails, with a shown
        // and b hidden.
        Assert.True(Saw("animation bifurc 1direccio1") && Saw("animation lever lever_01"));
        Assert.True(piece.Find("railways_bifurc_a_01").active && !piece.Find("railways_bifurc_b_01").active);
        // The lever's animation is over by now, the switch's is not.
        Engine.Wait(0.5f);
        // 0.6 s after the first tap the switch is still animating, so this tap is refused and
        // num_clicks stays 1.
        Tap(SwitchX, SwitchY);
        Assert.Equal(1, WorldUpdater.num_clicks);
        Engine.Wait(0.5f);
        // 1.1 s after the first tap it is taken. The 8.5 s wait then brings the red train's lead
        // wheel onto the switch (tipo_via 4).
        Tap(SwitchX, SwitchY, 8.5f);
        Assert.True(Saw("animation bifurc 1direccio2") && Saw("animation lever lever_02"));
        Assert.True(!piece.Find("railways_bifurc_a_01").active && piece.Find("railways_bifurc_b_01").active);
        Assert.Equal(4, Lead("train_red").tipo_via);
        // The switch refuses taps while the train is on it.
        Tap(SwitchX, SwitchY);
        Assert.Equal(2, WorldUpdater.num_clicks);
        // The leading wheel is off, the rear wheel still on it.
        while (Lead("train_red").tipo_via == 4) Engine.Frame();
        Tap(SwitchX, SwitchY);
        Assert.Equal(2, WorldUpdater.num_clicks);
    }

    /// <summary>
    /// The light refuses a second tap while red. The plane's blink rate is measured as enable
    /// changes over two windows of 60 frames each. The second window must have at least double the
    /// first, and the first at least 4.
    /// </summary>
    [Fact]
    public void Light_RedFor5Seconds_BrakesBothPieces_BlinksFaster_GreenAgain()
    {
        Play();
        var light = Find("Traffic_light_01").GetComponent<Semaforo>();
        var flare = Find("light_flare").transform;
        float y = flare.position.y;
        Tap(LightX, LightY);
        Assert.Equal(Color.red, flare.renderer.material.color);
        // Turning red lifts the flare by 2.4 units.
        Assert.Equal(y + 2.4f, flare.position.y, 3);
        Assert.True(light.tramo1.GetComponent<Railway_1x1>().frenando && light.tramo2.GetComponent<Railway_1x1>().frenando);
        Tap(LightX, LightY);
        Assert.Equal(1, WorldUpdater.num_clicks);
        Engine.Wait(1.8f);
        var plane = Plane("Semaforo");
        int Changes()
        {
            int changes = 0;
            for (int i = 0; i < 60; i++)
            {
                bool was = plane.enabled;
                Engine.Frame();
                changes += plane.enabled != was ? 1 : 0;
            }
            return changes;
        }
        int slow = Changes(), fast = Changes();
        Assert.True(slow >= 4 && fast >= 2 * slow);
        Assert.Equal(0, Train("train_red").velocidad_actual);
        // After this wait the light is green again: it plays the greenlight sound, the flare is
        // green and back at y, neither piece brakes and the red train moves.
        Engine.Wait(1.1f);
        Assert.True(Saw("sound greenlight"));
        Assert.Equal(Color.green, flare.renderer.material.color);
        Assert.Equal(y, flare.position.y);
        Assert.False(light.tramo1.GetComponent<Railway_1x1>().frenando || light.tramo2.GetComponent<Railway_1x1>().frenando);
        Assert.True(Train("train_red").velocidad_actual > 0);
    }

    [Fact]
    public void Light_WithOnePiece_RedThenGreenAgain()
    {
        var light = Find("Traffic_light_01").GetComponent<Semaforo>();
        var flare = Find("light_flare").transform;
        // With tramo2 cleared before play, turning red and back must work on tramo1 alone and log
        // no "error".
        light.tramo2 = null;
        Play();
        Tap(LightX, LightY);
        Assert.True(light.tramo1.GetComponent<Railway_1x1>().frenando);
        Assert.Equal(Color.red, flare.renderer.material.color);
        Engine.Wait(5);
        Assert.False(light.tramo1.GetComponent<Railway_1x1>().frenando);
        Assert.Equal(Color.green, flare.renderer.material.color);
        Assert.False(Saw("error"));
    }

    [Fact]
    public void Rocks_FuseThenBlast_FreesItsPieces_SecondTapRefused()
    {
        Play();
        var rocks = Find("Railway_rocks").transform;
        var dynamite = rocks.Find("dynamite_01");
        // The first tap lights the fuse, shows the dynamite and uses the only TNT.
        Tap(RocksX, RocksY);
        Assert.True(Saw("sound Dinamita mecha") && dynamite.active);
        Assert.Equal(0, WorldUpdater.num_tnt_restantes);
        // A second tap on the lit rocks is refused and shows red.
        Tap(RocksX, RocksY);
        Assert.Equal(Color.red, Plane("Railway_rocks").material.color);
        // At 0.7 s after the first tap the highlight is hidden and the blast has not yet come. At
        // 1.1 s it has.
        Engine.Wait(0.5f);
        Assert.False(Plane("Railway_rocks").enabled);
        Assert.False(Saw("sound Dinamita explosion"));
        Engine.Wait(0.4f);
        Assert.True(Saw("sound Dinamita explosion") && Saw("animation rocks Take 001"));
        Assert.True(rocks.Find("explosion").active && rocks.Find("explode_plane").active && !dynamite.active);
        // Every child tagged "via" must have stopped braking after the blast.
        foreach (Transform via in rocks)
            Assert.False(via.tag == "via" && via.GetComponent<Railway_1x1>().frenando);
        Engine.Wait(0.5f);
        // The dynamite's alpha has faded fully to 0 within 0.5 s of the blast.
        Assert.Equal(0, dynamite.renderer.material.color.a);
    }

    [Fact]
    public void Rocks_NoTntLeft_Refused()
    {
        // numTNT is set to 0 before Play, so the rocks refuse the tap and no Dinamita sound
        // follows.
        Find("Main Camera").GetComponent<WorldUpdater>().numTNT = 0;
        Play();
        Tap(RocksX, RocksY);
        Assert.Equal(Color.red, Plane("Railway_rocks").material.color);
        Engine.Wait(1.5f);
        Assert.False(Saw("sound Dinamita"));
    }
}
