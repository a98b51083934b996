/*
 * Posts a message to the webhook address as a JSON body {"content": message}. A failed post is
 * dropped, so the game goes on.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace TorleDor
{
    internal static class DiscordLogger
    {
        private static readonly HttpClient client = new HttpClient();

        internal static async Task SendErrorAsync(string message)
        {
            try
            {
                string body = JsonConvert.SerializeObject(new { content = message });
                using var response = await client.PostAsync(Defi.WEBHOOK_URL, new StringContent(body, Encoding.UTF8, "application/json"));
            }
            catch (Exception)
            {
            }
        }
    }
}
