/*
 * Clones a menu object found by name, renames the clone, sets a fixed label on one of its
 * children, and moves the clone under a container object that is also found by name.
 */
using TMPro;
using UnityEngine;

namespace TorleDor.Patch;

internal partial class ClientUI : MonoBehaviour
{
    internal static partial class EndStartUI
    {
        private static void CreateTab(string tabName, string tabNewName, string tabLabel)
        {
            // GameObject.Find returns null when no active object has this name, and Instantiate
            // then throws, so the source tab must exist and be active.
            var gameObject = Object.Instantiate(GameObject.Find(tabName));
            gameObject.name = tabNewName;
            var text = gameObject.transform.Find(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 518)));
            // If that child is missing, the clone keeps its copied label but is still renamed and
            // reparented.
            if (text != null)
            {
                text.RemoveComponent<LocalizeText>();
                var label = text.GetComponent<TextMeshProUGUI>();
                if (label != null)
                {
                    label.text = tabLabel;
                }
            }
            var container = GameObject.Find(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 519)));
            // If the container is missing, the clone stays at the scene root where Instantiate
            // placed it.
            if (container != null)
            {
                // The second SetParent argument is worldPositionStays: true keeps the clone's
                // world position, false keeps its local values.
                gameObject.transform.SetParent(container.transform, ConfigValues.ParentOffset - (ConfigValues.ParentMask >> ConfigValues.ParentShift) - ConfigValues.jc != 0);
            }
        }
    }
}
