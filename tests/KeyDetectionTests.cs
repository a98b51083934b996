/*
 * Checks that KeyDetection posts a webhook message to the test web server for key presses, and
 * that the game keeps running when the server is gone. Posts are counted under a lock on the
 * server's Webhooks list.
 */
using StandIn;
using UnityEngine;
using Xunit;

namespace TorleDor.Tests
{
    [Collection("Game")]
    public class KeyDetectionTests
    {
        private readonly GameFixture game;
        public KeyDetectionTests(GameFixture game) => this.game = game;

        /// <summary>
        /// Locked because webhook posts can be recorded by the server while the test thread reads
        /// the count.
        /// </summary>
        private int Posts() { lock (game.Server.Webhooks) return game.Server.Webhooks.Count; }

        [Fact]
        public void F4F6AndF7EachPostTheMessage()
        {
            int before = Posts();
            foreach (var key in new[] { KeyCode.F4, KeyCode.F6, KeyCode.F7 })
            {
                Game.PressKey(key);
                Game.Frame();
            }
            // Three presses in one frame, F8 among them. The total of before + 5 means F4 and F6
            // each post once more and F8 posts nothing.
            Game.PressKey(KeyCode.F4);
            Game.PressKey(KeyCode.F6);
            Game.PressKey(KeyCode.F8);
            Game.Frame();
            Game.Frame();
            Assert.True(GameFixture.WaitFor(() => Posts() == before + 5));
            // Waits, then recounts, so a late extra post would still fail the test.
            System.Threading.Thread.Sleep(200);
            Assert.Equal(before + 5, Posts());
            Assert.Contains("detected by KeyDetection.cs", game.Server.Webhooks[before]);
        }

        [Fact]
        public void TheGameGoesOnWhenTheServerIsDown()
        {
            game.Server.Dispose();
            try
            {
                Game.PressKey(KeyCode.F4);
                Game.Frame();
                System.Threading.Thread.Sleep(300);
                Game.Frame();
            }
            finally
            {
                // Restarted in finally so later tests have a server again.
                game.Server = GameFixture.StartServer();
            }
        }
    }
}
