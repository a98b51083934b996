/*
 * Checks what the add-on does when loaded. Allowed IPs come from the server, or from a fixed list
 * when it is down. Fourteen methods are patched, SendToServer among them, and four components are
 * added to BepInEx_Manager. Files are written under torledor in the game folder, and a version
 * line and a Discord activity appear. The last test runs the game twice as separate processes over
 * one folder to see what persists.
 */
using System;
using System.IO;
using System.Linq;
using BepInEx.Logging;
using StandIn;
using TorleDor.Patch;
using UnityEngine;
using Xunit;

namespace TorleDor.Tests
{
    [Collection("Game")]
    public class LoadTests
    {
        private readonly GameFixture game;
        public LoadTests(GameFixture game) => this.game = game;

        [Fact]
        public void LoadPatchesTheGameAndSetsUpTheAddOn()
        {
            // The list can arrive after load, so it is polled rather than read once.
            Assert.True(GameFixture.WaitFor(() => ShockMod.AllowedIps.SequenceEqual(new[] { "127.0.0.1", "127.0.0.2" })));
            Assert.Contains(ShockMod.HarmonyInstance.GetPatchedMethods(), m => m.Name == "SendToServer");
            Assert.Equal(14, ShockMod.HarmonyInstance.GetPatchedMethods().Count());
            var manager = GameObject.Find("BepInEx_Manager");
            Assert.NotNull(manager.GetComponent<ConnectUI>());
            Assert.NotNull(manager.GetComponent<UltimatePerfomance.Menu>());
            Assert.NotNull(manager.GetComponent<KeyBinder.Menu>());
            Assert.NotNull(manager.GetComponent<KeyDetection>());
            foreach (var file in new[] { "TorleDorAPI.dll", "buttons.json", "second.txt", "third.txt" })
                Assert.True(File.Exists(Path.Combine(GameFixture.Folder, "torledor", file)));
            // Polls for a log line that names both versions.
            Assert.True(GameFixture.WaitFor(() => ManualLogSource.Lines.ToList().Any(l => l.Contains("1.0.1") && l.Contains("1.0.0"))));
            Assert.True(GameFixture.WaitFor(() => Game.Discord.Activities.ToList().Contains($"activity: details \"{Defi.DETAILS}\", state \"{Defi.STATE}\", buttons {Defi.LABEL_BUTTON}, {Defi.LABEL_BUTTON_OP}")));
        }

        [Fact]
        public void AllowedIpsFallBackToTheFixedListWhenTheServerIsDown()
        {
            game.Server.Dispose();
            try
            {
                // Calling the private loader directly while the server is disposed forces the
                // fallback list.
                GameFixture.CallPrivate(typeof(ShockMod), "LoadAllowedIpsFromServer");
                Assert.True(GameFixture.WaitFor(() => ShockMod.AllowedIps.SequenceEqual(new[] { "203.0.113.10", "203.0.113.11", "203.0.113.12" })));
            }
            finally
            {
                game.Server = GameFixture.StartServer();
            }
        }

        [Fact]
        public void ASecondStartKeepsTheFilesTheSettingsAndTheAnswer()
        {
            string folder = Path.Combine(Path.GetTempPath(), "torledor-start-" + Guid.NewGuid().ToString("N"));
            // The first run loads the scene, turns the weather option on by command, and accepts
            // the agreement. Its output still shows the prompt and entry509 off.
            string first = GameFixture.RunGame(folder, "scene", "torledor.weather.shock 1 1", "click TorleDorUserAgreement/AcceptButton");
            Assert.Contains("TorleDorUserAgreement", first);
            Assert.Contains("entry509 [Toggle off]", first);
            // Counts buttons.json fetches so far; an equal count after the second run shows it
            // used the saved file instead of fetching again.
            int fetched = game.Server.Requests.Count(r => r == "GET /buttons.json");

            string second = GameFixture.RunGame(folder, "scene");
            // The second run shows entry509 on and no prompt, so the setting and the answer were
            // both kept in the folder.
            Assert.Contains("entry509 [Toggle on]", second);
            Assert.DoesNotContain("TorleDorUserAgreement", second);
            Assert.Equal(fetched, game.Server.Requests.Count(r => r == "GET /buttons.json"));
        }
    }
}
