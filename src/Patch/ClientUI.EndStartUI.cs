/*
 * The main-menu additions run once the menu video is ready: the chat-popup buttons read from the
 * buttons file, the boost tab and the key-bind tab. CreateButton turns a row into a toggle for one
 * setting; CreateBind turns a row into a key field whose KeyCode name is kept as a key bind.
 */
using System.IO;
using System.Linq;
using BepInEx.Configuration;
using HarmonyLib;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TorleDor.Patch
{
    internal partial class ClientUI : MonoBehaviour
    {
        internal static partial class EndStartUI
        {
            [HarmonyPostfix]
            public static void Postfix()
            {
                PatchChatPopup();
                CreateBoostTab();
                CreateKeyBindTab();
            }

            internal sealed class ButtonConfig
            {
                public string objectName;
                public string displayName;
                public string command;
            }

            public partial class JsonLoader
            {
                /// <summary>
                /// Reads the buttons file that ShockMod.Load downloads; null when there is none.
                /// </summary>
                public static ButtonConfig[] LoadButtons()
                {
                    string path = Directory.GetCurrentDirectory() + Defi.FIRST_FILE_PATH;
                    if (!File.Exists(path))
                        return null;
                    return SplitJsonObjects(File.ReadAllText(path)).Select(json => new ButtonConfig
                    {
                        objectName = GetJsonValue(json, "objectName"),
                        displayName = GetJsonValue(json, "displayName"),
                        command = GetJsonValue(json, "command")
                    }).ToArray();
                }
            }

            private static void CreateButton(Transform row, string name, string label, bool state, ConfigEntry<bool> entry, System.Action<bool> onChanged)
            {
                if (row == null)
                    return;
                row.name = name;
                SetLabel(row, label);
                var toggle = row.GetComponentInChildren<Toggle>();
                if (toggle == null)
                    toggle = row.gameObject.AddComponent<Toggle>();
                toggle.isOn = state;
                var configToggle = new ConfigToggle { toChange = entry };
                toggle.onValueChanged.AddListener((System.Action<bool>)(value =>
                {
                    configToggle.ApplySettings(value);
                    onChanged?.Invoke(value);
                }));
            }

            private static void CreateBind(Transform row, string label, string command)
            {
                if (row == null)
                    return;
                SetLabel(row, label);
                var entry = KeyBinder.Settings.Bind(label, command);
                var input = row.GetComponentInChildren<TMP_InputField>();
                if (input == null)
                    input = row.gameObject.AddComponent<TMP_InputField>();
                input.text = entry.Value;
                // Setting the entry saves the config file, as the loader's SaveOnConfigSet does.
                input.onEndEdit.AddListener((System.Action<string>)(key => entry.Value = key));
            }

            private static void SetLabel(Transform row, string label)
            {
                var text = row.GetComponentInChildren<TextMeshProUGUI>();
                if (text == null)
                    return;
                text.transform.RemoveComponent<LocalizeText>();
                text.text = label;
            }
        }
    }
}
