/*
 * Runs a bound row's command as a client console command on the frame its key goes down. A row
 * left empty, or holding no KeyCode name, binds nothing.
 */
using System;
using UnityEngine;

namespace TorleDor.KeyBinder
{
    internal class Menu : MonoBehaviour
    {
        private void Update()
        {
            foreach (var bind in Settings.Binds)
            {
                if (Enum.TryParse(bind.Value.Value, true, out KeyCode key) && key != KeyCode.None && Input.GetKeyDown(key))
                    ConsoleSystem.Run(ConsoleSystem.Option.Client, bind.Key, null);
            }
        }
    }
}
