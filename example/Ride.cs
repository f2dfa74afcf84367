// The game's scene, built in code the way the host would load it, and one frame of riding.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The constructor builds the whole scene, and each Step advances it by one frame; ToString reports
/// the state that Program prints after each command.
/// </summary>
public class Ride
{
    /// <summary>
    /// The bike sits in the lane at x 341.6 with a 1.5 by 1.5 by 2 box, so the engine's overlap
    /// test can bring it into contact with car boxes.
    /// </summary>
    public readonly GameObject bike = Box("bike", 341.6f, 1.5f);
    public readonly repeatTrack game = new GameObject().AddComponent<repeatTrack>();
    readonly WheelCollider[] colliders;
    readonly WheelAlignment_Script[] wheels;
    readonly TrackScript[] road;
    readonly trailerscript hitch;
    readonly GameObject[] riders;

    public static GameObject Place(string tag, float x, float y, float z)
    {
        var o = new GameObject { tag = tag };
        o.transform.position = new Vector3(x, y, z);
        return o;
    }

    static GameObject Box(string tag, float x, float width)
    {
        var o = Place(tag, x, 1, 0);
        o.AddComponent<BoxCollider>().size = new Vector3(width, 1.5f, 2);
        return o;
    }

    public Ride()
    {
        // Two wheel colliders sit 0.8 either side of the bike in z at height 0.6. With the default
        // 0.5 radius and 0.3 suspension, the ground ray reaches 0.8, so both start on the ground.
        colliders = new[] { 0.8f, -0.8f }.Select(z => Place("", 341.6f, 0.6f, z).AddComponent<WheelCollider>()).ToArray();
        wheels = colliders.Select(c =>
        {
            var wheel = new GameObject().AddComponent<WheelAlignment_Script>();
            wheel.CorrespondingCollider = c;
            wheel.SlipPrefab = Engine.Prefab(new GameObject { tag = "slip" });
            return wheel;
        }).ToArray();
        // Two road segments, 1275 apart along z.
        road = new[] { 0f, 1275f }.Select(z => Place("", 341.6f, 0, z).AddComponent<TrackScript>()).ToArray();
        foreach (var segment in road) segment.bike = bike.transform;
        game.slide = new GameObject().AddComponent<Slider>();
        game.Bike = bike;
        game.mainpanel = new GameObject();
        game.pausepanel = new GameObject();
        game.completepanel = new GameObject();
        game.camBike = new GameObject();
        game.child = new GameObject();
        for (int i = 1; i <= 12; i++)
        {
            // Twelve vehicle templates: odd numbers are tagged crash and even numbers car. Even
            // ones get AITtraficSpecial, 1, 5 and 9 get AITrafic, and 3, 7 and 11 get AITrafic1.
            // Prefab takes each one out of the scene, so it neither runs nor is found by tag until
            // it is copied.
            var car = Engine.Prefab(Box(i % 2 == 1 ? "crash" : "car", 0, 2));
            if (i % 2 == 0) car.AddComponent<AITtraficSpecial>();
            else if (i % 4 == 1) car.AddComponent<AITrafic>();
            else car.AddComponent<AITrafic1>();
            // Fills the public fields VehicleVariant1 to VehicleVariant12 by name; if a field is
            // absent, GetField gives null and SetValue throws.
            typeof(repeatTrack).GetField("VehicleVariant" + i).SetValue(game, car);
        }
        new GameObject().AddComponent<blinktext>();
        var trailer = new GameObject();
        trailer.AddComponent<ConfigurableJoint>();
        hitch = trailer.AddComponent<trailerscript>();
        var markers = new GameObject();
        markers.AddComponent<EmptyBehaviourAlpha>();
        markers.AddComponent<EmptyBehaviourBeta>();
        markers.AddComponent<EmptyBehaviourGamma>();
        // Step moves these together: both wheel colliders, the bike and game.child, which keeps
        // the wheels under the bike.
        riders = colliders.Select(c => c.gameObject).Append(bike).Append(game.child).ToArray();
    }

    /// <summary>
    /// Active crash-tagged cars come first, then car-tagged ones; the templates are out of the
    /// scene and are never counted.
    /// </summary>
    public static GameObject[] Cars() => GameObject.FindGameObjectsWithTag("crash").Concat(GameObject.FindGameObjectsWithTag("car")).ToArray();

    public void Step(float dz, float dx, params KeyCode[] keys)
    {
        foreach (var c in colliders)
        {
            // dz is distance per frame, so multiply by 60 frames a second and 60 seconds a minute,
            // then divide by the circumference 2πr; for dz 1 and r 0.5 this gives 3600 / 3.14,
            // about 1146 rpm.
            c.rpm = dz * 3600 / (2 * System.MathF.PI * c.radius);
            // Sideways distance per frame times 60, so a 3-unit lane change gives 180.
            c.sidewaysSlip = dx * 60;
        }
        foreach (var o in riders) o.transform.position = o.transform.position + new Vector3(dx, 0, dz);
        // The objects are moved before the frame runs, so the scripts see the new positions and
        // the given keys in the same frame.
        Engine.Frame(keys);
    }

    public override string ToString()
    {
        var cars = Cars();
        // Cars without AITtraficSpecial give null from the cast and are not counted.
        int paused = cars.Count(c => (c.GetComponent("AITtraficSpecial") as AITtraficSpecial)?.collisionPaused == true);
        // camBike shows off while its object is inactive, and slips counts only copied slip marks,
        // never the template.
        return $"frame {Time.frameCount} bike {bike.transform.position} Score {PlayerPrefs.GetInt("Score", 0)}"
            + $" BestScore {PlayerPrefs.GetInt("BestScore", 0)} Pause {PlayerPrefs.GetString("Pause", "")} GameOver {PlayerPrefs.GetString("GameOver", "")}"
            + $" passes {repeatTrack.trackPassCount} cars {cars.Length} paused {paused}"
            + $" camBike {(game.camBike.activeSelf ? game.camBike.transform.position : "off")} road {string.Join(" ", road.Select(r => r.transform.position.z))}"
            + $" wheels {string.Join(" ", wheels.Select(r => r.transform.position.y.ToString("0.##")))} slips {GameObject.FindGameObjectsWithTag("slip").Length}"
            + $" joint {(hitch.myJoint ? "found" : "none")}";
    }
}
