/*
 * Checks each Unity frame whether F4, F6 or F7 went down and, for each one, passes the same fixed
 * message to DiscordLogger.SendErrorAsync.
 */
using UnityEngine;

namespace TorleDor.Patch
{

    /// <summary>
    /// キー検知を行うためのクラスで、MonoBehaviourを継承しています。
    /// </summary>
    internal class KeyDetection : MonoBehaviour
    {
        /// <summary>
        /// クラスの更新を行うメソッドです。
        /// </summary>
        private void Update()
        {
            // GetKeyDown is true only on the frame a key goes down, so a held key sends once, and
            // separate ifs let two keys pressed together send twice.
            if (Input.GetKeyDown(KeyCode.F4))
            {
                DiscordLogger.SendErrorAsync("Button was pressed detected by KeyDetection.cs!!");
            }

            if (Input.GetKeyDown(KeyCode.F6))
            {
                DiscordLogger.SendErrorAsync("Button was pressed detected by KeyDetection.cs!!");
            }

            if (Input.GetKeyDown(KeyCode.F7))
            {
                DiscordLogger.SendErrorAsync("Button was pressed detected by KeyDetection.cs!!");
            }
        }
    }
}
