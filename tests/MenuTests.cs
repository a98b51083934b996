/*
 * Checks the menu parts the add-on adds. These are chat panel buttons built from the buttons file,
 * the boost tab's four toggles, the key bind tab, and ChatCommandSender. The private JSON helpers
 * in EndStartUI.JsonLoader are called through reflection. MenuBackgroundVideo.ReadyVideo is called
 * again to rerun the menu setup under changed conditions.
 */
using System;
using System.IO;
using System.Linq;
using StandIn;
using TMPro;
using TorleDor.Patch;
using TorleDor.UltimatePerfomance;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using EndStartUI = TorleDor.Patch.ClientUI.EndStartUI;

namespace TorleDor.Tests
{
    [Collection("Game")]
    public class MenuTests
    {
        /// <summary>
        /// Path to the panel that holds one child per button entry.
        /// </summary>
        private const string Chat = "Canvas/TorleDorParentObj/UIPanelStartup/MainBG/FadeOut_OverlayImageAlpha/ChatParent";
        public MenuTests(GameFixture game) { }

        private static string[] Split(string json) => (string[])GameFixture.CallPrivate(typeof(EndStartUI.JsonLoader), "SplitJsonObjects", json);
        private static string Value(string json, string key) => (string)GameFixture.CallPrivate(typeof(EndStartUI.JsonLoader), "GetJsonValue", json, key);

        [Fact]
        public void ChatPanelHoldsAButtonPerEntryThatRunsItsCommand()
        {
            var chat = GameObject.Find(Chat).transform;
            Assert.Equal("Website", chat.Find("TorleDorSite/ButtonContainer/ButtonText").GetComponent<TextMeshProUGUI>().text);
            Assert.Equal("Grass off", chat.Find("TorleDorGrass/ButtonContainer/ButtonText").GetComponent<TextMeshProUGUI>().text);
            Assert.True(Game.Click(Chat + "/TorleDorSite"));
            Assert.Equal("https://example.org/", Application.OpenedUrls.Last());
            // After setup, the four children of entry361 must all be inactive.
            Assert.All(new[] { 357, 358, 359, 360 }, i => Assert.False(GameObject.Find("entry361").transform.Find($"entry{i}").gameObject.activeSelf));
        }

        [Fact]
        public void WithoutAButtonsFileNoButtonIsAddedAndTheChildrenAreStillSet()
        {
            // The file path is appended directly to the working directory, so it only resolves
            // when it starts with a separator.
            string file = Directory.GetCurrentDirectory() + Defi.FIRST_FILE_PATH;
            File.Move(file, file + ".away");
            try
            {
                var root = GameObject.Find("entry361").transform;
                // entry357 is switched on first, so the check below shows setup switched it off
                // again even without the file.
                root.Find("entry357").gameObject.SetActive(true);
                int buttons = GameObject.Find(Chat).transform.childCount;
                Game.Menu.GetComponent<MenuBackgroundVideo>().ReadyVideo();
                Assert.Equal(buttons, GameObject.Find(Chat).transform.childCount);
                Assert.False(root.Find("entry357").gameObject.activeSelf);
            }
            finally
            {
                File.Move(file + ".away", file);
            }
        }

        [Fact]
        public void BoostTabTogglesFlipAndSaveTheirOptionAndApplyTheProfile()
        {
            var tab = GameObject.Find("entry517/entry496").transform;
            Assert.Equal(4, new[] { "entry506", "entry509", "entry512", "entry515" }.Count(n => tab.Find(n).GetComponent<Toggle>() != null));
            Settings.OptimizeOption.Value = false;
            ConVar.Graphics.drawdistance = 2500f;
            // A click flips the option, applies the profile at once (drawdistance 2500 becomes
            // 400) and saves it under entry153; a second click flips it back.
            Assert.True(Game.Click("entry517/entry496/entry506"));
            Assert.True(Settings.OptimizeOption.Value);
            Assert.Equal(400f, ConVar.Graphics.drawdistance);
            Assert.Contains("entry153 = true", File.ReadAllText(Config.FileConfig.ConfigFilePath));
            Assert.True(Game.Click("entry517/entry496/entry506"));
            Assert.False(Settings.OptimizeOption.Value);
        }

        [Fact]
        public void KeyBindTabBindsAKeyThatRunsItsCommand()
        {
            var tab = GameObject.Find("entry482/Tab2").transform;
            Assert.NotNull(tab.Find("Scroll View/Viewport/win_hud_keysettings (2)/ScrollView/Content/Invert Y").GetComponent<Toggle>());
            Assert.NotNull(tab.Find("Scroll View/Viewport/win_hud_keysettings (2)/ScrollView/Content/Hide Msgs With Bind").GetComponent<Toggle>());
            Assert.Equal(7, new[] { 459, 462, 465, 468, 472, 475, 479 }.Count(i => tab.Find($"entry{i}").GetComponent<TMP_InputField>() != null));

            // Typing F9 saves the binding. The F9 press then sends entry467 once, and the next
            // frame sends nothing more. The binding is cleared at the end so it does not fire in
            // later tests.
            Assert.True(Game.Type("entry482/Tab2/entry465", "F9"));
            Assert.Contains("entry466 = F9", File.ReadAllText(Config.FileConfig.ConfigFilePath));
            int sent = GameServer.Received.Count;
            Game.PressKey(KeyCode.F9);
            Game.Frame();
            Assert.Equal(new[] { "entry467" }, GameServer.Received.Skip(sent));
            Game.Frame();
            Assert.Equal(sent + 1, GameServer.Received.Count);
            Assert.True(Game.Type("entry482/Tab2/entry465", ""));

            // flipy, set before setup reruns, stays true, so setup leaves it alone.
            ConVar.Input.flipy = true;
            Game.Menu.GetComponent<MenuBackgroundVideo>().ReadyVideo();
            Assert.True(ConVar.Input.flipy);
        }

        [Fact]
        public void SplitJsonObjectsCutsAtEachClosedObject()
        {
            // The text is cut after each brace that closes back to depth zero, and each piece
            // keeps what came before it. So the first piece starts with "[", the second with ",",
            // and the nested object ends only when depth returns to zero. The unclosed tail and
            // the "]" are dropped.
            Assert.Equal(new[] { "[{\"a\":\"1\"}", ",{\"b\":{\"c\":\"2\"}}" }, Split("[{\"a\":\"1\"},{\"b\":{\"c\":\"2\"}}] {\"open\""));
            Assert.Empty(Split(""));
            // Null input throws instead of giving an empty result.
            Assert.Throws<NullReferenceException>(() => Split(null));
        }

        [Fact]
        public void GetJsonValueReadsStringValuesOnly()
        {
            // Escaped quotes and \n are decoded. A number value gives null, and so does a missing
            // key.
            Assert.Equal("A\"B\nC", Value("{\"nameZone\": \"A\\\"B\\nC\"}", "nameZone"));
            Assert.Null(Value("{\"n\": 5}", "n"));
            Assert.Null(Value("{\"n\": \"5\"}", "m"));
        }

        [Fact]
        public void ChatCommandSenderSendsWithThePopupsSteamId()
        {
            var popup = new GameObject("popup");
            popup.AddComponent<UIChatPopup>().steamID = 42;
            // {steamID} is replaced with the popup's UIChatPopup steamID, 42, before sending.
            // Without a UIChatPopup nothing is sent at all.
            new EndStartUI.ChatCommandSender { chatParentObj = popup, command = "report {steamID}" }.SendChatCommand();
            Assert.Equal("report 42", GameServer.Received.Last());
            int sent = GameServer.Received.Count;
            new EndStartUI.ChatCommandSender { chatParentObj = new GameObject("plain"), command = "report {steamID}" }.SendChatCommand();
            Assert.Equal(sent, GameServer.Received.Count);
        }
    }
}
