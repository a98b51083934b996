/*
 * The update check: reads the version text the server gives into data and logs when it differs
 * from this add-on's version.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace TorleDor
{
    public partial class ShockMod
    {
        private async Task CheckingUpdateAsync()
        {
            try
            {
                using HttpClient httpClient = new HttpClient();
                data = (await httpClient.GetStringAsync(Defi.VERSION_URL)).Trim();
                if (data != version)
                    Log.LogWarning($"A new version is available: {data} (installed: {version})");
            }
            catch (Exception e)
            {
                Log.LogError($"Update check failed: {e.Message}");
            }
        }
    }
}
