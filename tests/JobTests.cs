using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests
{
    public JobTests()
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        AITrafic.score = 0;
        AITrafic1.score = 0;
        repeatTrack.trackPassCount = 0;
    }

    static GameObject Place(string tag, float x, float y, float z)
    {
        var o = new GameObject { tag = tag };
        o.transform.position = new Vector3(x, y, z);
        return o;
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    static repeatTrack Session(float slider)
    {
        var game = new GameObject().AddComponent<repeatTrack>();
        game.slide = new GameObject().AddComponent<Slider>();
        game.slide.value = slider;
        game.Bike = Place("bike", 341.6f, 1, 0);
        game.mainpanel = new GameObject();
        game.pausepanel = new GameObject();
        game.completepanel = new GameObject();
        game.camBike = new GameObject();
        game.child = new GameObject();
        for (int i = 1; i <= 12; i++)
            typeof(repeatTrack).GetField("VehicleVariant" + i).SetValue(game, Engine.Prefab(new GameObject { tag = "v" + i }));
        return game;
    }

    static GameObject[] Spawned() => Enumerable.Range(1, 12).SelectMany(i => GameObject.FindGameObjectsWithTag("v" + i)).ToArray();

    [Fact]
    public void OncomingTrafficMovesBackAndAddsTheRunningScoreWhileTheBikeIsJustAhead()
    {
        Place("bike", 0, 1, 10.2f);
        var car = Place("crash", 0, 1, 10).AddComponent<AITrafic>();
        Place("crash", 0, 1, 10).AddComponent<AITrafic1>();
        PlayerPrefs.SetInt("Score", 4);
        Run(3);
        Assert.Equal(9.1f, car.transform.position.z, 3);
        Assert.Equal(2, AITrafic.score);
        Assert.Equal(2, AITrafic1.score);
        Assert.Equal(10, PlayerPrefs.GetInt("Score", 0));
    }

    [Fact]
    public void OncomingTrafficScoresOnlyWhenTaggedCrashWithTheBikeWithinFive()
    {
        Place("bike", 0, 1, 10.2f);
        Place("car", 0, 1, 10).AddComponent<AITrafic>();
        Place("crash", 6, 1, 10).AddComponent<AITrafic>();
        Run(1);
        Assert.Equal(0, AITrafic.score);
        Engine.Clear();
        var alone = Place("crash", 0, 1, 10).AddComponent<AITrafic1>();
        Run(1);
        Assert.Equal(9.7f, alone.transform.position.z, 3);
        Assert.Equal(0, AITrafic1.score);
    }

    [Fact]
    public void SpecialTrafficMovesAheadScoresAndPrintsWhileTheBikeIsClose()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        var bike = Place("bike", 0, 1, 10.5f);
        var car = Place("car", 0, 1, 10).AddComponent<AITtraficSpecial>();
        Run(2);
        Assert.Equal(10.2f, car.transform.position.z, 3);
        Assert.Equal(3, PlayerPrefs.GetInt("Score", 0));
        bike.transform.position = new Vector3(0, 1, 9);
        Run(1);
        bike.transform.position = new Vector3(0, 1, 20);
        Run(1);
        Assert.Equal(new[] { "Special : 1", "Special : 2", "Special : 2" }, output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void SpecialTrafficPausesFiveSecondsAfterHittingTheBikeOrADeathFish()
    {
        string[] tags = { "bike", "deathFish", "crash" };
        var cars = new List<AITtraficSpecial>();
        for (int i = 0; i < 3; i++)
        {
            Place(tags[i], 10 * i, 1, 0).AddComponent<BoxCollider>();
            var car = Place("car", 10 * i, 1, 0);
            car.AddComponent<BoxCollider>();
            cars.Add(car.AddComponent<AITtraficSpecial>());
        }
        Run(290);
        Assert.Equal(new[] { true, true, false }, cars.Select(c => c.collisionPaused));
        Assert.Equal(0, cars[0].transform.position.z);
        Run(20);
        Assert.Equal(new[] { false, false, false }, cars.Select(c => c.collisionPaused));
        Assert.True(cars[1].transform.position.z > 0);
    }

    [Fact]
    public void RoadSegmentJumpsAheadOnceTheBikeIsPastIt()
    {
        var bike = Place("bike", 0, 0, 1274.7f);
        var segment = new GameObject().AddComponent<TrackScript>();
        segment.bike = bike.transform;
        Run(1);
        Assert.Equal(0, segment.transform.position.z);
        bike.transform.position = new Vector3(0, 0, 1274.8f);
        Run(1);
        Assert.Equal(2550, segment.transform.position.z);
    }

    [Fact]
    public void WheelSitsOnTheGroundTurnsAndLeavesSlipMarks()
    {
        var collider = Place("Untagged", 0, 0.6f, 0).AddComponent<WheelCollider>();
        collider.rpm = 60;
        collider.steerAngle = 30;
        collider.sidewaysSlip = 3;
        var wheel = new GameObject().AddComponent<WheelAlignment_Script>();
        wheel.CorrespondingCollider = collider;
        wheel.SlipPrefab = Engine.Prefab(new GameObject { tag = "slip" });
        Run(2);
        Assert.Equal(0.5f, wheel.transform.position.y, 3);
        Quaternion turned = Quaternion.Euler(6, 30, 0);
        Assert.Equal(turned.x, wheel.transform.rotation.x, 3);
        Assert.Equal(turned.y, wheel.transform.rotation.y, 3);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("slip").Length);
    }

    [Fact]
    public void WheelHangsWhenAirborneAndMarksOnlySlipBeyondTwoWithAPrefab()
    {
        var collider = Place("Untagged", 0, 2, 0).AddComponent<WheelCollider>();
        collider.sidewaysSlip = 3;
        var wheel = new GameObject().AddComponent<WheelAlignment_Script>();
        wheel.CorrespondingCollider = collider;
        Run(1);
        Assert.Equal(1.7f, wheel.transform.position.y, 3);
        collider.transform.position = new Vector3(0, 0.6f, 0);
        Run(1);
        wheel.SlipPrefab = Engine.Prefab(new GameObject { tag = "slip" });
        collider.sidewaysSlip = -2;
        Run(1);
        Assert.Empty(GameObject.FindGameObjectsWithTag("slip"));
        collider.sidewaysSlip = -2.5f;
        Run(1);
        Assert.Single(GameObject.FindGameObjectsWithTag("slip"));
    }

    [Fact]
    public void LabelFlagTurnsOnAndOffEveryInterval()
    {
        var label = new GameObject().AddComponent<blinktext>();
        label.flashInterval = 0.25f;
        var flag = typeof(blinktext).GetField("displayLabel", BindingFlags.Instance | BindingFlags.NonPublic);
        var seen = new List<bool>();
        for (int i = 0; i < 60; i++)
        {
            Engine.Frame();
            seen.Add((bool)flag.GetValue(label));
        }
        Assert.Equal(new[] { true, false, true, false }, new[] { seen[5], seen[20], seen[35], seen[50] });
    }

    [Fact]
    public void SessionStartResetsPanelsAndFlagsAndKeepsTheBestScore()
    {
        PlayerPrefs.SetInt("Score", 7);
        PlayerPrefs.SetInt("BestScore", 3);
        PlayerPrefs.SetInt("Banner", 2);
        PlayerPrefs.SetString("GameOver", "true");
        PlayerPrefs.SetString("Pause", "true");
        var game = Session(0);
        game.mainpanel.SetActive(false);
        Run(1);
        Assert.Equal(new[] { true, false, false }, new[] { game.mainpanel.activeSelf, game.pausepanel.activeSelf, game.completepanel.activeSelf });
        Assert.Equal("false", PlayerPrefs.GetString("GameOver", ""));
        Assert.Equal("false", PlayerPrefs.GetString("Pause", ""));
        Assert.Equal(new[] { 7, 0, 0 }, new[] { "BestScore", "Score", "Banner" }.Select(k => PlayerPrefs.GetInt(k, -1)));
        Engine.Clear();
        PlayerPrefs.SetInt("Score", 5);
        Session(0);
        Run(1);
        Assert.Equal(7, PlayerPrefs.GetInt("BestScore", 0));
    }

    [Fact]
    public void EscapePausesOnlyPastTheSliderGateWhileTheGameIsNotOver()
    {
        var game = Session(0);
        Engine.Frame(KeyCode.Escape);
        Assert.Equal("false", PlayerPrefs.GetString("Pause", ""));
        game.slide.value = 1;
        PlayerPrefs.SetString("GameOver", "true");
        Engine.Frame(KeyCode.Escape);
        Assert.Equal("false", PlayerPrefs.GetString("Pause", ""));
        PlayerPrefs.SetString("GameOver", "false");
        Engine.Frame();
        Assert.Equal("false", PlayerPrefs.GetString("Pause", ""));
        Engine.Frame(KeyCode.Escape);
        Assert.Equal("true", PlayerPrefs.GetString("Pause", ""));
    }

    [Fact]
    public void GameOverCameraSitsAboveAndBehindTheBike()
    {
        var game = Session(1);
        Run(1);
        Assert.False(game.camBike.activeSelf);
        PlayerPrefs.SetString("GameOver", "true");
        game.Bike.transform.position = new Vector3(341.6f, 1, 20);
        Run(1);
        Assert.False(game.child.activeSelf);
        Assert.True(game.camBike.activeSelf);
        Vector3 cam = game.camBike.transform.position;
        Assert.Equal(new[] { 341.6f, 6, 10 }, new[] { cam.x, cam.y, cam.z });
    }

    [Fact]
    public void TrackPassCountsEach762AndMovesZAxiesAhead()
    {
        var game = Session(1);
        Run(1);
        foreach (var (z, passes, zAxies) in new[] { (761, 0, 0), (762, 1, 1470), (1523, 1, 1470), (1524, 2, 2740) })
        {
            game.Bike.transform.position = new Vector3(341.6f, 1, z);
            Run(1);
            Assert.Equal((passes, zAxies), (repeatTrack.trackPassCount, game.zAxies));
        }
    }

    [Fact]
    public void TrafficSpawnsEvery50InItsLaneAheadAndGoesAfter100Seconds()
    {
        var game = Session(1);
        Run(1);
        game.Bike.transform.position = new Vector3(341.6f, 1, 49);
        Run(1);
        Assert.Empty(Spawned());
        for (int k = 1; k <= 40; k++)
        {
            var before = Spawned();
            game.Bike.transform.position = new Vector3(341.6f, 1, 50 * k);
            Run(1);
            var car = Assert.Single(Spawned().Except(before));
            int variant = int.Parse(car.tag.Substring(1));
            Assert.Equal(variant % 2 == 1 ? 338.6f : 344.6f, car.transform.position.x);
            Assert.InRange(car.transform.position.z - 50 * k, 280, 315);
        }
        Run(5940);
        Assert.Equal(40, Spawned().Length);
        Run(100);
        Assert.Empty(Spawned());
    }

    [Fact]
    public void TrailerFindsTheJointOnItsOwnObject()
    {
        var trailer = new GameObject();
        var joint = trailer.AddComponent<ConfigurableJoint>();
        var script = trailer.AddComponent<trailerscript>();
        Run(1);
        Assert.Same(joint, script.myJoint);
    }

    [Fact]
    public void MarkerComponentsRunWithTheirObject()
    {
        var holder = new GameObject();
        holder.AddComponent<EmptyBehaviourAlpha>();
        holder.AddComponent<EmptyBehaviourBeta>();
        holder.AddComponent<EmptyBehaviourGamma>();
        Run(1);
        Assert.All(new[] { "EmptyBehaviourAlpha", "EmptyBehaviourBeta", "EmptyBehaviourGamma" }, n => Assert.NotNull(holder.GetComponent(n)));
    }
}
