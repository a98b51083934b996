/*
 * One stand-in game for the whole test run, started as the start command starts it: the web
 * server, a fresh game folder, the add-on loaded by the stand-in chainloader, and the game's start.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TorleDor.Tests
{
    /// <summary>
    /// xUnit creates this once for the "Game" collection and hands it to every test class in it.
    /// With parallel runs disabled by the assembly attribute, tests run one at a time against the
    /// same game state.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        /// <summary>
        /// A unique temp folder per run, so files from an earlier run are never picked up.
        /// </summary>
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "torledor-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Not readonly, because tests that dispose the server store a restarted one here.
        /// </summary>
        public WebServer Server;

        /// <summary>
        /// Order matters. The server starts first so the add-on's load-time requests can reach it;
        /// then the folder is set, the plugin is loaded, the start runs, and one frame lets
        /// frame-driven setup happen.
        /// </summary>
        public GameFixture()
        {
            Server = StartServer();
            Game.Setup(Folder);
            Chainloader.LoadPlugin(typeof(ShockMod).Assembly);
            Game.PlayStart();
            Game.Frame();
        }

        /// <summary>
        /// Serves the webdata folder next to the test binaries at Game.ServerPrefix; it is also
        /// called to restart the server after a test disposes it.
        /// </summary>
        public static WebServer StartServer() => new WebServer(Game.ServerPrefix, Path.Combine(AppContext.BaseDirectory, "webdata"));

        public void Dispose() => Server.Dispose();

        /// <summary>
        /// Polls up to 100 times at 50 ms, about five seconds, then tests the condition once more,
        /// so a condition that becomes true during the last sleep still passes.
        /// </summary>
        public static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(50);
            return condition();
        }

        /// <summary>
        /// Unwraps TargetInvocationException so tests see the private method's own exception, such
        /// as the NullReferenceException expected from SplitJsonObjects.
        /// </summary>
        public static object CallPrivate(Type type, string name, params object[] args)
        {
            try { return type.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        // Runs the start command in its own process with these stdin lines; returns what it printed.
        public static string RunGame(string folder, params string[] lines)
        {
            // The parent folder of the test binaries is named after the build configuration, which
            // is reused to find the matching game build four folders up.
            string config = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/')).Parent.Name;
            string root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", ".."));
            var info = new ProcessStartInfo("dotnet", $"\"{Path.Combine(root, "stubs", "Game", "bin", config, "net10.0", "StandInGame.dll")}\" \"{folder}\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            using var process = Process.Start(info);
            foreach (var line in lines)
                process.StandardInput.WriteLine(line);
            // Closing stdin ends the game's input, so it can finish after the last line; the
            // result is stdout followed by stderr.
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }

    /// <summary>
    /// Binds the name "Game" to GameFixture, so every class marked [Collection("Game")] receives
    /// the same instance through its constructor.
    /// </summary>
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
