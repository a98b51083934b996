/*
 * Drives the add-on's console commands and patches through the game's console and ConVar state.
 * Record swaps a client command for one that logs each argument string, so tests can see which
 * commands the replacer ran, while GameServer.Received shows what actually reached the server.
 * Options are flipped either by command lines or directly through Settings. Each test sets the
 * values it reads, because the game is shared with the other test classes.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using TorleDor.UltimatePerfomance;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

namespace TorleDor.Tests
{
    [Collection("Game")]
    public class CommandTests
    {
        public CommandTests(GameFixture game) { }

        /// <summary>
        /// Overwrites any command of that name in the client index, so the recorder stays in place
        /// for the rest of the run.
        /// </summary>
        private static List<string> Record(string name)
        {
            var calls = new List<string>();
            ConsoleSystem.Index.Client.Dict[name] = new ConsoleSystem.Command { FullName = name, Call = (System.Action<ConsoleSystem.Arg>)(arg => calls.Add(arg.FullString)) };
            return calls;
        }

        /// <summary>
        /// Each row gives the enabling line, the disabling line and the option's config section;
        /// the saved key is expected at section + 1, so section 164 must write "entry165 = true".
        /// </summary>
        [Theory]
        [InlineData("torledor.grass.shock", "torledor.grass.shock 0", 164)]
        [InlineData("torledor.shadows.shock 1", "torledor.shadows.shock", 154)]
        [InlineData("torledor.optimize.shock 1", "torledor.optimize.shock 0 1", 152)]
        [InlineData("torledor.weather.shock 1 1", "torledor.weather.shock 0 1", 156)]
        public void ShockCommandsTurnTheirOptionOnAndOff(string on, string off, int section)
        {
            // Maps the section to the option under test; a row with any other section throws
            // KeyNotFoundException here.
            var option = new Dictionary<int, BepInEx.Configuration.ConfigEntry<bool>>
            {
                [164] = Settings.GrassOption, [154] = Settings.ShadowsOption, [152] = Settings.OptimizeOption, [156] = Settings.WeatherOption
            }[section];
            Game.RunLine(on);
            Assert.True(option.Value);
            // Reads the config file itself to prove the value was saved, not only held in memory.
            Assert.Contains($"entry{section + 1} = true", System.IO.File.ReadAllText(Config.FileConfig.ConfigFilePath));
            Game.RunLine(off);
            Assert.False(option.Value);
        }

        [Fact]
        public void ReadCommandRunsItsArgumentsOpenLinkOpensTheUrlAndEceDoesNothing()
        {
            // readcommand runs the rest of its line as a command, here openlink, whose URL shows
            // up in Application.OpenedUrls.
            Game.RunLine("torledor.readcommand torledor.openlink https://example.org/a");
            Assert.Equal("https://example.org/a", Application.OpenedUrls.Last());
            // An unchanged server count after the next line shows ece.ece sends nothing.
            int sent = GameServer.Received.Count;
            Game.RunLine("ece.ece");
            Assert.Equal(sent, GameServer.Received.Count);
        }

        [Fact]
        public void ReplacerRunsTheMappedCommandInsteadAndLetsOthersThrough()
        {
            // "entry343" on its own is swapped for entry344 with an empty argument string and
            // nothing is sent; with extra arguments the whole line goes to the server unchanged.
            var replacement = Record("entry344");
            int sent = GameServer.Received.Count;
            ConsoleSystem.SendToServer("entry343");
            Assert.Equal(new[] { "" }, replacement);
            Assert.Equal(sent, GameServer.Received.Count);
            ConsoleSystem.SendToServer("entry343 extra");
            Assert.Single(replacement);
            Assert.Equal("entry343 extra", GameServer.Received.Last());
        }

        [Fact]
        public void ReplacerMarkerRunsTheTwoFixedCommands()
        {
            var first = Record("entry341");
            var second = Record("entry338");
            int sent = GameServer.Received.Count;
            // The marker value is set in ConfigValues.bnt[340] only for this call and reset to
            // null in finally, so other tests see the default. With it set, "entry345" runs two
            // fixed commands with fixed arguments and sends nothing.
            ConfigValues.bnt[340] = "entry346~";
            try
            {
                ConsoleSystem.SendToServer("entry345");
            }
            finally
            {
                ConfigValues.bnt[340] = null;
            }
            Assert.Equal(new[] { "entry342" }, first);
            Assert.Equal(new[] { "entry339" }, second);
            Assert.Equal(sent, GameServer.Received.Count);
        }

        [Fact]
        public void GraphicsPatchesForceTheirValuesOnlyWhileTheOptionIsOn()
        {
            // Every check runs with all four options on and then off, showing each patch forcing
            // its value and then leaving the game's own result. For example, FoliageCell LOD is 1
            // instead of 3, and the camera far clip is 400 instead of drawdistance.
            foreach (bool on in new[] { true, false })
            {
                Settings.GrassOption.Value = Settings.ShadowsOption.Value = Settings.OptimizeOption.Value = Settings.WeatherOption.Value = on;
                Assert.Equal(on ? 1f : 3f, new FoliageCell().CalculateLOD());
                var camera = new GameObject("cam").AddComponent<CameraSettings>();
                camera.Update();
                Assert.Equal(on ? 400f : ConVar.Graphics.drawdistance, camera.cam.farClipPlane);
                var light = new GameObject("light").AddComponent<LightLOD>();
                light.UpdateLight(1f, 1f);
                Assert.Equal(on ? (0f, 0f) : (1f, 1f), (light.appliedLight, light.appliedShadow));
                var sun = new GameObject("sun").AddComponent<SunSettings>();
                sun.light.shadows = LightShadows.Hard;
                sun.Update();
                Assert.Equal(on ? LightShadows.None : LightShadows.Soft, sun.light.shadows);
                var tree = new TreeLOD.State();
                tree.Show();
                Assert.Equal(on ? (ShadowCastingMode.Off, false) : (ShadowCastingMode.On, true), (tree.shadowMode, tree.shown));
                var renderer = new RendererLOD.State();
                renderer.Show();
                Assert.Equal(on ? (ShadowCastingMode.Off, false) : (ShadowCastingMode.On, true), (renderer.shadowMode, renderer.shown));
                var mesh = new MeshLOD.State();
                mesh.Show(ShadowCastingMode.On);
                // With the options on, MeshLOD records the value -1, which lies outside the named
                // ShadowCastingMode values.
                Assert.Equal(on ? (ShadowCastingMode)(-1) : ShadowCastingMode.On, mesh.shown);
                // A request of 10 gives 0 while the options are on, and 40 once they are off, so
                // the game's own bounds raise 10 up to 40.
                Assert.Equal(on ? 0f : 40f, ConVar.Graphics.EnforceShadowDistanceBounds(10f));
                Assert.Equal(on ? 0f : Climate.wind, Climate.GetWind());
            }
        }

        [Fact]
        public void MenuOnEnableAppliesTheProfileOnlyWhenOptimizeIsOn()
        {
            var manager = GameObject.Find("BepInEx_Manager");
            Settings.ShadowsOption.Value = false;
            Settings.OptimizeOption.Value = false;
            ConVar.Graphics.drawdistance = 2500f;
            ConVar.Graphics.shadowdistance = 150f;
            // Deactivating and reactivating the manager fires OnEnable on its components, Menu
            // included. With OptimizeOption off, the preset 2500 and 150 must survive.
            manager.SetActive(false);
            manager.SetActive(true);
            Assert.Equal((2500f, 150f), (ConVar.Graphics.drawdistance, ConVar.Graphics.shadowdistance));

            // With OptimizeOption on, the same re-enable must write the low profile, such as
            // drawdistance 400 and shadowdistance 40.
            Settings.OptimizeOption.Value = true;
            manager.SetActive(false);
            manager.SetActive(true);
            Assert.Equal((400f, 40f, 0.25f, 0, 0), (ConVar.Graphics.drawdistance, ConVar.Graphics.shadowdistance, ConVar.Graphics.lodbias, ConVar.Graphics.quality, ConVar.Water.quality));
            Assert.Equal((0f, 1, 1), (ConVar.Grass.quality, ConVar.Graphics.shadowcascades, ConVar.Graphics.shaderlod));
            Assert.False(ConVar.Graphics.contactshadows);
        }

        [Fact]
        public void ShadowsOptionWritesTheNoShadowProfile()
        {
            Settings.ShadowsOption.Value = true;
            Menu.OptimizeSetting();
            Assert.Equal((0f, 0, 0), (ConVar.Graphics.shadowdistance, ConVar.Graphics.shadowmode, ConVar.Graphics.shadowlights));
            // Shadow distance stays 0 after both options are turned off, so OptimizeSetting does
            // not restore it.
            Settings.ShadowsOption.Value = false;
            Settings.OptimizeOption.Value = false;
            Menu.OptimizeSetting();
            Assert.Equal(0f, ConVar.Graphics.shadowdistance);
        }

        [Fact]
        public void ViewModelFlagsFollowTheirOptions()
        {
            // Each OptimizeSetting call copies the three options into waves, vm_fov_scale and
            // vm_horizontal_flip, checked both on and off.
            foreach (bool on in new[] { true, false })
            {
                Settings.WavesOption.Value = Settings.LongHandOption.Value = Settings.LeftRightHandOption.Value = on;
                Menu.OptimizeSetting();
                Assert.Equal((on, on, on), (ConVar.Graphics.waves, ConVar.Graphics.vm_fov_scale, ConVar.Graphics.vm_horizontal_flip));
            }
        }
    }
}
