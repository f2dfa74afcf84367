/*
 * xUnit tests that build scenes through the stub engine, either from single objects placed with
 * Place or from a whole Ride, then call Engine.Frame a set number of times and check positions,
 * preferences, tags and script fields. Frame counts stand for time: Time.deltaTime is 1/60, so 60
 * frames make one second. The engine's object list, the preferences and the score counters are all
 * static and shared, so each test starts by emptying them.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Ride;

public class JobTests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so this reset runs before each one;
    /// Engine.Clear also sets the time and the frame count back to zero.
    /// </summary>
    public JobTests()
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        AITrafic.score = AITrafic1.score = repeatTrack.trackPassCount = 0;
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    static string Pref(string key) => PlayerPrefs.GetString(key, "");

    static int Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    /// <summary>
    /// Builds a full Ride scene and returns its repeatTrack. A slider of 0 keeps Escape from
    /// pausing and 1 lets it pause, as the Escape test shows.
    /// </summary>
    static repeatTrack Session(float slider)
    {
        var game = new Ride().game;
        game.slide.value = slider;
        return game;
    }

    [Fact]
    public void OncomingTrafficAddsTheRunningScoreWhileTheBikeIsJustAhead()
    {
        // The stored score starts at 4 so that the test can see how much is added to it.
        PlayerPrefs.SetInt("Score", 4);
        Place("bike", 0, 1, 10.2f);
        var car = Place("crash", 0, 1, 10).AddComponent<AITrafic>();
        Place("crash", 0, 1, 10).AddComponent<AITrafic1>();
        Place("car", 0, 1, 10).AddComponent<AITrafic>();
        Place("crash", 6, 1, 10).AddComponent<AITrafic>();
        Run(3);
        // Three frames take the crash car from z 10 to 9.1, which is 0.3 a frame toward lower z.
        Assert.Equal(9.1f, car.transform.position.z, 3);
        // Both static counters are expected at 2, and the stored score rises from 4 to 10.
        Assert.Equal((2, 2, 10), (AITrafic.score, AITrafic1.score, PlayerPrefs.GetInt("Score", 0)));
        Engine.Clear();
        // With the bike and the other cars cleared, one frame of a lone AITrafic1 must leave its
        // counter and the stored score as they were.
        Place("crash", 0, 1, 10).AddComponent<AITrafic1>();
        Run(1);
        Assert.Equal((2, 10), (AITrafic1.score, PlayerPrefs.GetInt("Score", 0)));
    }

    [Fact]
    public void SpecialTrafficMovesAheadScoresAndPrintsWhileTheBikeIsClose()
    {
        var output = new StringWriter();
        // print writes to Console, so redirecting Console lets the test read what the car prints.
        Console.SetOut(output);
        var bike = Place("bike", 0, 1, 10.5f);
        var car = Place("car", 0, 1, 10).AddComponent<AITtraficSpecial>();
        Run(2);
        // Two frames move the car 0.1 a frame toward higher z, which keeps it behind the bike at
        // 10.5.
        Assert.Equal(10.2f, car.transform.position.z, 3);
        Assert.Equal(3, PlayerPrefs.GetInt("Score", 0));
        bike.transform.position = new Vector3(0, 1, 9);
        Run(1);
        bike.transform.position = new Vector3(0, 1, 20);
        Run(1);
        // Expects one line for each of the first three frames, with the count held at 2 once the
        // bike drops behind the car, and no line once the bike is 10 ahead.
        Assert.Equal("Special : 1\nSpecial : 2\nSpecial : 2\n", output.ToString());
    }

    [Fact]
    public void SpecialTrafficPausesFiveSecondsAfterHittingTheBikeOrADeathFish()
    {
        string[] tags = { "bike", "deathFish", "crash" };
        var cars = tags.Select((tag, i) =>
        {
            // Each pair shares one point and the pairs are 10 apart, so with the stub's unit boxes
            // each car touches only its own partner, and does so on the first frame.
            Place(tag, 10 * i, 1, 0).AddComponent<BoxCollider>();
            var car = Place("car", 10 * i, 1, 0);
            car.AddComponent<BoxCollider>();
            return car.AddComponent<AITtraficSpecial>();
        }).ToList();
        // The hits land at time 0. After 290 frames the clock is near 4.83 s and after 310 frames
        // near 5.17 s, which brackets the five-second pause with room for drift in the summed
        // frame time.
        Run(290);
        Assert.Equal(new[] { true, true, false }, cars.Select(c => c.collisionPaused));
        Run(20);
        Assert.Equal(new[] { false, false, false }, cars.Select(c => c.collisionPaused));
    }

    [Fact]
    public void RoadSegmentJumpsAheadOnceTheBikeIsPastIt()
    {
        var segment = new GameObject().AddComponent<TrackScript>();
        segment.bike = Place("bike", 0, 0, 1274.7f).transform;
        Run(1);
        Assert.Equal(0, segment.transform.position.z);
        segment.bike.position = new Vector3(0, 0, 1274.8f);
        Run(1);
        // Between 1274.7 and 1274.8 the segment jumps 2550 ahead, two lengths of 1275, which in
        // Ride places it past the other segment at 1275.
        Assert.Equal(2550, segment.transform.position.z);
    }

    [Fact]
    public void WheelSitsOnTheGroundOrHangsTurnsAndMarksSlipBeyondTwo()
    {
        // At height 0.6 the downward ray meets the ground 0.6 away, inside the 0.8 reach of the
        // 0.5 radius plus the 0.3 suspension.
        var collider = Place("", 0, 0.6f, 0).AddComponent<WheelCollider>();
        collider.rpm = 60;
        collider.steerAngle = 30;
        collider.sidewaysSlip = 3;
        var wheel = new GameObject().AddComponent<WheelAlignment_Script>();
        wheel.CorrespondingCollider = collider;
        Run(2);
        // 0.5 is the ground at 0 plus the wheel radius.
        Assert.Equal(0.5f, wheel.transform.position.y, 3);
        // The expected 6 degrees about x is one 1/60 s frame at 60 rpm (360 degrees a second),
        // combined with the 30 degree steer about y.
        Assert.Equal(Quaternion.Euler(6, 30, 0).y, wheel.transform.rotation.y, 3);
        // Prefab takes the template out of the scene, so only copies made from it count as slip
        // marks.
        wheel.SlipPrefab = Engine.Prefab(new GameObject { tag = "slip" });
        collider.sidewaysSlip = -2;
        Run(1);
        Assert.Equal(0, Tagged("slip"));
        collider.sidewaysSlip = -2.5f;
        Run(1);
        // A slip of -2 makes no mark and -2.5 makes one, so a mark is expected only once the slip
        // is more than 2 in size.
        Assert.Equal(1, Tagged("slip"));
        collider.transform.position = new Vector3(0, 2, 0);
        Run(1);
        // At height 2 the ground is beyond the 0.8 reach, so there is no hit, and the wheel is
        // expected at 1.7, the collider height less the 0.3 suspension.
        Assert.Equal(1.7f, wheel.transform.position.y, 3);
    }

    [Fact]
    public void LabelFlagTurnsOnAndOffEveryInterval()
    {
        var label = new GameObject().AddComponent<blinktext>();
        // The field is private, so it is read by reflection; if it is renamed, GetField gives null
        // and the test throws.
        var flag = typeof(blinktext).GetField("displayLabel", BindingFlags.Instance | BindingFlags.NonPublic);
        Run(40);
        // The flag is expected off after 40 frames (about 0.67 s) and on again after 70 (about
        // 1.17 s).
        Assert.False((bool)flag.GetValue(label));
        Run(30);
        Assert.True((bool)flag.GetValue(label));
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
        Assert.Equal((true, false, false), (game.mainpanel.activeSelf, game.pausepanel.activeSelf, game.completepanel.activeSelf));
        Assert.Equal(("false", "false"), (Pref("GameOver"), Pref("Pause")));
        // A score of 7 beats the stored best of 3, so the first frame should copy it to BestScore
        // and zero both Score and Banner.
        Assert.Equal(new[] { 7, 0, 0 }, new[] { "BestScore", "Score", "Banner" }.Select(k => PlayerPrefs.GetInt(k, -1)));
        PlayerPrefs.SetInt("Score", 5);
        // Engine.Clear leaves the preferences alone, so the next session sees a best of 7 and a
        // lower score of 5, which must not replace it.
        Engine.Clear();
        Session(0);
        Run(1);
        Assert.Equal(7, PlayerPrefs.GetInt("BestScore", 0));
    }

    [Fact]
    public void EscapePausesOnlyPastTheSliderGateWhileTheGameIsNotOver()
    {
        var game = Session(0);
        Engine.Frame(KeyCode.Escape);
        game.slide.value = 1;
        PlayerPrefs.SetString("GameOver", "true");
        Engine.Frame(KeyCode.Escape);
        PlayerPrefs.SetString("GameOver", "false");
        Engine.Frame();
        // Pause still holds the false that the first frame wrote, because Escape was pressed once
        // with the slider at 0 and once while the game was over.
        Assert.Equal("false", Pref("Pause"));
        Engine.Frame(KeyCode.Escape);
        Assert.Equal("true", Pref("Pause"));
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
        Vector3 cam = game.camBike.transform.position;
        // With the bike at z 20, the camera is expected 5 above it and 10 behind it, in the same
        // lane.
        Assert.Equal((false, true, 341.6f, 6f, 10f), (game.child.activeSelf, game.camBike.activeSelf, cam.x, cam.y, cam.z));
    }

    [Fact]
    public void TrackPassCountsEach762AndMovesZAxiesAhead()
    {
        var game = Session(1);
        Run(1);
        // Every 762 of bike z adds a pass and moves zAxies 1270 further, from 1470 to 2740; at 761
        // and 1523, one short of each mark, nothing changes.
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
        // Forty marks, from 50 to 2000: a bike one short of a mark spawns nothing, and a bike on
        // the mark spawns exactly one car.
        for (int z = 50; z <= 2000; z += 50)
        {
            var before = Cars();
            game.Bike.transform.position = new Vector3(341.6f, 1, z - 1);
            Run(1);
            Assert.Equal(before, Cars());
            game.Bike.transform.position = new Vector3(341.6f, 1, z);
            Run(1);
            var car = Assert.Single(Cars().Except(before));
            // Crash cars are placed 3 left of the bike's 341.6 and the others 3 right of it.
            Assert.Equal(car.tag == "crash" ? 338.6f : 344.6f, car.transform.position.x);
            Assert.InRange(car.transform.position.z - z, 280, 315);
        }
        // The first car spawns at frame 2 (about 0.03 s) and the last at frame 80 (about 1.33 s).
        // After 5900 more frames the clock is near 99.7 s, so no car has lived 100 s yet; 200
        // frames later, near 103 s, every car has.
        Run(5900);
        Assert.Equal(40, Cars().Length);
        Run(200);
        Assert.Empty(Cars());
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
        Assert.NotNull(holder.GetComponent("EmptyBehaviourGamma"));
    }
}
