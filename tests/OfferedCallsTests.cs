using DiscordRPC;
using TorleDor.Patch;
using Xunit;

namespace TorleDor.Tests
{
    [Collection("Game")]
    public class OfferedCallsTests
    {
        public OfferedCallsTests(GameFixture game) { }

        [Fact]
        public void ScaleAndTheRichPresenceWrapperWorkWithoutADiscordClient()
        {
            ConVar.Graphics.uiscale = 0.75f;
            Assert.Equal(0.75f, Scale.getMyScale());
            var rpc = new TorleDor.DiscordRPC(Defi.CLIENT_ID);
            rpc.UpdatePresence(new RichPresence { Details = Defi.DETAILS });
            rpc.ClearPresence();
            rpc.Dispose();
        }
    }
}
