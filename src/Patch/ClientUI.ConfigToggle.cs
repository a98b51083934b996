/*
 * Flips the stored on/off value, then saves the key-binding and performance settings and applies
 * tuned graphics settings, in that order.
 */
using UnityEngine;

namespace TorleDor.Patch
{
    internal partial class ClientUI : MonoBehaviour
    {
        internal static partial class EndStartUI
        {
            internal sealed partial class ConfigToggle
            {
                internal void ApplySettings(bool state)
                {
                    // Inverts the current value, so two calls bring it back to where it started.
                    toChange.Value = toChange.Value ? false : true;
                    KeyBinder.Settings.SaveSettings();
                    UltimatePerfomance.Settings.SaveSettings();
                    UltimatePerfomance.Menu.OptimizeSetting();
                }
            }
        }
    }
}
