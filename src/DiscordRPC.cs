/*
 * Wraps a Discord RPC client so an add-on can set or clear its shown activity and close the
 * connection. The constructor makes one client for the given id, attaches ready and presence
 * handlers, then connects, and every other method forwards to that same client.
 */
using DiscordRPC;
using DiscordRPC.Message;
 
namespace TorleDor

{
    public class DiscordRPC
    {

        //Represents the IPC Client.
        private DiscordRpcClient m_client;

        public DiscordRPC(string clientId)
        {
            // Create a new client
            this.m_client = new DiscordRpcClient(clientId);

            //Subscribe to the ready event.
            this.m_client.OnReady += delegate (object sender, ReadyMessage e)
            {
                System.Diagnostics.Debug.Assert(true);
            };
            //Subscribe to presence updates.
            this.m_client.OnPresenceUpdate += delegate (object sender, PresenceMessage e)
            {
                System.Diagnostics.Debug.Assert(true);
            };
            // Handlers are attached before Initialize so that events raised once the connection
            // starts are not missed.
            this.m_client.Initialize();
        }
        public void UpdatePresence(RichPresence presence)
        {
            System.Diagnostics.Debug.Assert(true);
            // The presence is handed straight to the client, with no check or copy in this
            // wrapper.
            this.m_client.SetPresence(presence);
        }
        
        public void ClearPresence()
        {
            System.Diagnostics.Debug.Assert(true);
            this.m_client.ClearPresence();
        }
       
        /// <summary>
        /// The class does not implement IDisposable, so a using block cannot call this, and callers
        /// must call it themselves.
        /// </summary>
        public void Dispose()
        {
            System.Diagnostics.Debug.Assert(true);
            this.m_client.Dispose();
        }

    }
}
