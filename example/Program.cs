// Does Unity's part: builds the scenes, reads typed lines from standard input and runs frames.
//   down KEY | up KEY                         a key goes down or up (KeyCode names)
//   pointer enter|exit|down|up|click NAME     a pointer event on a named UI object
//   N                                         run N frames, then show what a player sees
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Engine.sceneLoaded += scene => Console.WriteLine($"-- scene {scene} {Scenes.Names[scene]} loaded");
Scenes.Start();
Engine.Frame();
Console.WriteLine(Scenes.Status());
string line;
while (Engine.running && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 1 && int.TryParse(words[0], out int frames))
    {
        for (int i = 0; i < frames && Engine.running; i++) Engine.Frame();
        if (Engine.running) Console.WriteLine(Scenes.Status());
    }
    else if (words.Length == 2 && (words[0] == "down" || words[0] == "up") && Enum.GetNames<KeyCode>().Contains(words[1]))
    {
        KeyCode key = Enum.Parse<KeyCode>(words[1]);
        if (words[0] == "down") Engine.KeyDown(key);
        else Engine.KeyUp(key);
    }
    else if (words.Length == 3 && words[0] == "pointer" && Scenes.Pointer(words[1], words[2])) { }
    else if (words.Length > 0) Console.WriteLine($"?? {line}");
}
if (!Engine.running) Console.WriteLine("-- game quit");
