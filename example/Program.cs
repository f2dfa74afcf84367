// Plays Unity's part: builds the game's scene and runs frames on typed commands.
using System;
using UnityEngine;

// Lines are read until input ends, and each valid command runs one or more frames before the
// status is printed.
var ride = new Ride();
string line;
while ((line = Console.ReadLine()) != null)
{
    // The ride command takes a frame count and, optionally, the z distance for each frame, which
    // defaults to 1; lane X makes one sideways step that ends at X.
    var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (w is ["slide", var v] && float.TryParse(v, out float value))
    {
        ride.game.slide.value = value;
        ride.Step(0, 0);
    }
    else if (w is ["ride", var n, ..] && w.Length < 4 && int.TryParse(n, out int frames) && float.TryParse(w.Length == 3 ? w[2] : "1", out float dz))
        for (int i = 0; i < frames; i++) ride.Step(dz, 0);
    else if (w is ["lane", var x] && float.TryParse(x, out float lane)) ride.Step(0, lane - ride.bike.transform.position.x);
    else if (w is ["key", var k] && Enum.TryParse(k, out KeyCode key)) ride.Step(0, 0, key);
    else if (w is ["crash"])
    {
        // Sets the GameOver preference directly, then runs a frame so the scripts act on it.
        PlayerPrefs.SetString("GameOver", "true");
        ride.Step(0, 0);
    }
    else
    {
        Console.WriteLine("commands: slide V | ride N [DZ] | lane X | key NAME | crash");
        // Unknown or malformed input prints the usage and skips the status line.
        continue;
    }
    Console.WriteLine(ride);
}
