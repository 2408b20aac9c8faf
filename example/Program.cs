// The start: plays the app's scene with the host's commands from standard input (see README.md).
using System;
using UnityEngine;

Player player = new Player();
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null) player.Run(line);
