/*
 * Harmony patches for the client console and the main menu. A prefix on ConsoleSystem.SendToServer
 * looks up each outgoing command in a table built once by a static constructor, and on a match
 * runs one or two other commands with ConsoleSystem.Run instead. On a match the prefix returns
 * false, so Harmony skips the original send. The EndStartUI patch on
 * MenuBackgroundVideo.ReadyVideo adds buttons from JSON config to a popup, then sets four named
 * children of one scene object to a single active state.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using HarmonyLib;
using UnityEngine.UI;
using DiscordRPC;
using Newtonsoft.Json;
using Facepunch;

namespace TorleDor.Patch
{
    internal partial class ClientUI : MonoBehaviour
    {
        public ClientUI()
        {

        }

        [HarmonyPatch(typeof(ConsoleSystem), "SendToServer")]
        internal static class ConsoleSystemPatch
        {
            /// <summary>
            /// Keys are exact outgoing command strings and values are what to run instead. It is
            /// filled once in the static constructor and only read afterwards.
            /// </summary>
            private static Dictionary<string, string> commandReplacer;

            [HarmonyPrefix]
            public static bool Prefix(ref string command)
            {
                // Default string comparison is ordinal and case-sensitive, so a command carrying
                // extra arguments or different spacing does not match and passes through
                // untouched.
                if (!commandReplacer.ContainsKey(command))
                {
                    return true;
                }
                // One mapped value is a marker: it is never run itself and instead triggers the
                // fixed two-command sequence below.
                if (commandReplacer[command] == StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 340)))
                {
                    string firstCommand = StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 341));
                    // The array length and the slot written next both come from ConfigValues
                    // arithmetic, and the slot must fall inside that length.
                    Il2CppSystem.Object[] firstArgs = new Il2CppSystem.Object[(ConfigValues.bei ^ ConfigValues.bej >> ConfigValues.bek) - ConfigValues.jc];
                    firstArgs[ConfigValues.bel + ConfigValues.bem % ConfigValues.ben ^ ConfigValues.jc] = (Il2CppSystem.Object)StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 342));
                    // The first command runs before the second is built, so their order is fixed.
                    ConsoleSystem.Run(ConsoleSystem.Option.Client, firstCommand, firstArgs);

                    string secondCommand = StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 338));
                    Il2CppSystem.Object[] secondArgs = new Il2CppSystem.Object[(ConfigValues.beo ^ ConfigValues.bep) << ConfigValues.jc];
                    secondArgs[ConfigValues.jc >> ConfigValues.jc] = (Il2CppSystem.Object)StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 339));
                    ConsoleSystem.Run(ConsoleSystem.Option.Client, secondCommand, secondArgs);
                }
                else
                {
                    // Every other match runs its mapped value as a whole command with no extra
                    // arguments.
                    ConsoleSystem.Run(ConsoleSystem.Option.Client, commandReplacer[command], null);
                }
                return false;
            }

            /// <summary>
            /// This runs before Prefix first reads the table. A duplicate key would make the
            /// collection initializer's Add throw, and the type would then fail to initialise.
            /// </summary>
            static ConsoleSystemPatch()
            {
                commandReplacer = new Dictionary<string, string>
                {
                    { StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 343)), StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 344)) },
                    { StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 345)), StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 346)) },
                    { StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 347)), StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 348)) },
                    { StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 349)), StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 350)) },
                    { StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 351)), StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 352)) },
                    { StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 353)), StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 354)) },
                    { StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 355)), StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 356)) }
                };
            }
        }

        [HarmonyPatch(typeof(MenuBackgroundVideo), "ReadyVideo")]
        internal static partial class EndStartUI
        {
            private static void PatchChatPopup()
            {
                // A null result skips adding buttons, but the element toggling below still runs.
                ButtonConfig[] array = JsonLoader.LoadButtons();
                if (array != null)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        ButtonConfig buttonConfig = array[i];
                        // Each entry supplies its object name, its shown label and the command the
                        // button runs.
                        AddButtonToPopup(buttonConfig.objectName, buttonConfig.displayName, buttonConfig.command);
                    }
                }

                // Names of child elements looked up under one root object.
                List<string> list = new List<string>
                {
                    StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 357)),
                    StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 358)),
                    StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 359)),
                    StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 360))
                };

                // The root object and each named child must already exist in the scene when this
                // runs.
                foreach (string childName in list)
                {
                    // The root is looked up again on every pass. All four children get the same
                    // state, computed from ConfigValues.
                    GameObject.Find(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 361))).transform.Find(childName).SetActive((ConfigValues.bex ^ -ConfigValues.bey) + ConfigValues.jc != 0);
                }
            }
        }
    }
}
