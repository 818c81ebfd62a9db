using System;
using System.Globalization;
using System.IO;
using UnityEngine;

// The host's part: what the game's one scene does (it creates the GameManager object) and what the
// engine does (it runs frames), then the screen and the log are printed.
// Usage: dotnet run --project Player [-- <simulated seconds> [<save folder>]]
float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 3f;
if (args.Length > 1)
{
    Application.persistentDataPath = Path.GetFullPath(args[1]);
}
Directory.CreateDirectory(Application.persistentDataPath);
Console.WriteLine("Save folder: " + Application.persistentDataPath);

new GameObject("GameManager").AddComponent<GameManager>();
Host.Run(seconds);

Console.WriteLine(Host.ScreenText());
Console.WriteLine("Log:");
foreach (string line in Host.Log)
{
    Console.WriteLine("  " + line);
}
