/*
 * Checks two calls the add-on offers. Scale.getMyScale returns ConVar.Graphics.uiscale, and the
 * TorleDor.DiscordRPC wrapper passes presence updates and clears on to the Discord client. The
 * activities are polled because they can arrive after the calls return.
 */
using System.Linq;
using DiscordRPC;
using StandIn;
using TorleDor.Patch;
using Xunit;

namespace TorleDor.Tests
{
    [Collection("Game")]
    public class OfferedCallsTests
    {
        public OfferedCallsTests(GameFixture game) { }

        [Fact]
        public void ScaleWorksAndTheRichPresenceWrapperReachesTheDiscordClient()
        {
            ConVar.Graphics.uiscale = 0.75f;
            Assert.Equal(0.75f, Scale.getMyScale());
            var rpc = new TorleDor.DiscordRPC(Defi.CLIENT_ID);
            rpc.UpdatePresence(new RichPresence { Details = "From the wrapper" });
            rpc.ClearPresence();
            Assert.True(GameFixture.WaitFor(() => Game.Discord.Activities.ToList().Contains("activity cleared")));
            Assert.Contains("activity: details \"From the wrapper\", state \"\", buttons none", Game.Discord.Activities);
            // Disposed last, after both activities were seen.
            rpc.Dispose();
        }
    }
}
