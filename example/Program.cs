// Starts the game: the Minigame scene, then one command a line from standard input, the screen
// printed once at the start and after each command. `quit` or the end of input ends the program.
using System;
using UnityEngine;

var host = new Host();
Console.Write(host.Screen());
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    if (line.Trim().Length > 0) Console.Write(host.Run(line));
}
// The engine writes the saved values once more when the program quits.
PlayerPrefs.Save();
