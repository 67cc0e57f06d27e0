// The start: builds the scene and runs its first frames, then plays the commands typed on standard
// input, one a line, printing what a player sees after each.
using System;
using System.IO;
using UnityEngine;

Application.persistentDataPath = Path.Combine(Environment.CurrentDirectory, "save");
var scene = Scene.Build();
Console.Write(scene.Show());
string line;
while (!Application.quit && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    Console.Write(scene.Run(line));
}
if (Application.quit)
    Console.WriteLine("The game quit.");
