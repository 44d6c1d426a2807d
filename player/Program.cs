// The start: plays the game on the engine stand-in, from scene 1, reading one command a line from
// standard input until it ends: wait S, tap X Y (pixels from the top left), key NAME, look.
using System;
using System.Globalization;
using UnityEngine;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Engine.BuildScene = Scenes.Build;
Engine.Load(1);
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    switch (words.Length > 0 ? words[0] : "")
    {
        case "wait": Engine.Wait(float.Parse(words[1])); break;
        case "tap": Engine.Tap(float.Parse(words[1]), float.Parse(words[2])); break;
        case "key": Engine.Key(Enum.Parse<KeyCode>(words[1])); break;
        case "look": Engine.Look(); break;
        case "": break;
        default: Console.WriteLine("unknown command: " + line); break;
    }
}
