using System;
using UnityEngine;

Scenes.Register();
Engine.Start("Game");

for (string line; (line = Console.ReadLine()) != null;) {
  Host.Execute(line);
}
