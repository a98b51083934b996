/*
 * Pulls string values from flat JSON by text search and sends a server command carrying a chat
 * popup's player ID, while ConfigToggle holds an on/off setting.
 */
using System;
using HarmonyLib;
using TMPro;
using UnityEngine;
using BepInEx;
using System.Diagnostics;
using Facepunch;
using Stopwatch = System.Diagnostics.Stopwatch;
using BepInEx.Configuration;

namespace TorleDor.Patch
{
    partial class ClientUI: MonoBehaviour
    {
        internal static partial class EndStartUI
        {
            public partial class JsonLoader
            {
                /// <summary>
                /// Uses the first match of the quoted key anywhere in the text, and returns null
                /// when the key is absent or its value is not a string, such as a number.
                /// </summary>
                private static string GetJsonValue(string json, string key)
                {
                    string searchKey = $"\"{key}\""; // "nameZone":
                    int startIndex = json.IndexOf(searchKey);
                    if (startIndex == -1) return null;

                    startIndex += searchKey.Length;

                    while (json[startIndex] == ':' || char.IsWhiteSpace(json[startIndex]))
                    {
                        startIndex++;
                    }

                    if (json[startIndex] != '"')
                    {
                        return null;
                    }

                    startIndex++; // chaîne de caractères

                    int endIndex = startIndex;
                    // Stops only at an unescaped quote: a backslash and the character after it are
                    // skipped together.
                    while (json[endIndex] != '"')
                    {
                        endIndex += json[endIndex] == '\\' ? 2 : 1;
                    }

                    // Only escaped quotes and \n are unescaped, so "nameZone": "A\"B" yields A"B.
                    return json.Substring(startIndex, endIndex - startIndex).Replace("\\\"", "\"").Replace("\\n", "\n");
                }
            }

            internal sealed class ChatCommandSender
            {
                public GameObject chatParentObj;
                public string command;

                /// <summary>
                /// chatParentObj and command must be set first, and nothing is sent when the object
                /// has no UIChatPopup.
                /// </summary>
                internal void SendChatCommand()
                {
                    UIChatPopup popup = chatParentObj.GetComponent<UIChatPopup>();
                    if (popup != null)
                    {
                        ConsoleSystem.SendToServer(command.Replace("{steamID}", popup.steamID.ToString()));
                    }
                }
            }

            internal sealed partial class ConfigToggle
            {
                public ConfigEntry<bool> toChange;
            }
        }

    }
}
