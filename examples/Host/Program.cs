// The host that does Unity's part: starts the promo server replacement, registers the scenes, loads build index 0,
// then runs the commands read from standard input (one a line) until end of input.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Register(PromoServer.Start());
SceneManager.LoadScene(0);
Engine.Frame();
string line;
while ((line = Console.ReadLine()) != null) Commands.Execute(line, Console.Out);
