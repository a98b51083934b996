/*
 * The stand-in game program: `StandInGame [game folder]`. Starts the stand-in web server (unless
 * one already listens), lays out the game folder, loads the add-on as the loader does, plays the
 * game's start, then runs one stdin line a frame until the input ends (then briefly goes on) or
 * the game quits.
 */
using System;
using System.IO;
using System.Reflection;
using StandIn;
using UnityEngine;

string folder = args.Length > 0 ? args[0] : "game";
WebServer server = null;
try { server = new WebServer(Game.ServerPrefix, Path.Combine(AppContext.BaseDirectory, "webdata")); }
catch (Exception e) { Console.WriteLine($"[web] not started here: {e.Message}"); }

Game.Setup(folder);
Chainloader.LoadPlugin(Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "TorleDor.dll")));
Game.PlayStart();
Game.Frame();

string line;
while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
    Game.RunLine(line);
// The game goes on briefly, so posts already started arrive.
for (int i = 0; i < 30 && !Application.QuitRequested; i++)
{
    System.Threading.Thread.Sleep(50);
    Game.Frame();
}
server?.Dispose();
