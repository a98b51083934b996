/*
 * Builds an extra options tab at runtime by cloning an existing tab object, relabelling it,
 * deactivating a range of its children and filling it with two toggle rows and seven bind rows
 * through CreateButton and CreateBind. CreateTab runs first. The clone is then parented under an
 * object found by a stored path. Any exception stops the remaining steps, and only its message is
 * logged.
 */
using BepInEx;
using ConVar;
using DiscordRPC;
using DiscordRPC.Logging;
using HarmonyLib;
using Newtonsoft.Json;
using TorleDor.UltimatePerfomance;
using Logger = BepInEx.Logging.Logger;
using Facepunch;
using UnityEngine;
using System;
using TMPro;

namespace TorleDor.Patch
{
    internal partial class ClientUI : UnityEngine.MonoBehaviour
    {
        internal static partial class EndStartUI
        {
            private static void CreateKeyBindTab()
            {
                // Reads an entry from resource data keyed by two ConfigValues fields and drops the
                // final character; every child path and label that is not written literally below
                // comes from this helper.
                string ReadText(int entry) => StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, entry));

                try
                {
                    CreateTab("Key Bind", "Key Bind Ex:P-G-H", "Key Bind");

                    // If the source path is absent, GameObject.Find returns null, Instantiate then
                    // throws, and control goes straight to the catch without building anything.
                    var obj = Instantiate(GameObject.Find("/UI/Overlay/UI.UltimatePerfomance/Tabs/Container/Tab1"));
                    obj.name = "Tab2";
                    var trns = obj.transform.Find("Scroll View");

                    if (trns != null)
                    {
                        // The localization component is removed before the label is written.
                        trns.RemoveComponent<LocalizeText>();
                        var txt = trns.GetComponent<TextMeshProUGUI>();
                        if (txt != null)
                        {
                            txt.m_text = "1";
                            txt.text = "2";
                        }
                    }

                    var nav = obj.transform.Find("Nav/ScrollNavView");
                    if (nav != null)
                    {
                        nav.RemoveComponent<LocalizeText>();
                        var txt = nav.GetComponent<TextMeshProUGUI>();
                        if (txt != null)
                        {
                            txt.m_text = "1";
                            txt.text = "2";
                        }
                    }

                    // Covers entries 386 through 457 inclusive, so 72 paths. Any path that is not
                    // found is skipped, so one missing child does not stop the loop.
                    for (int position = 386; position <= 457; position++)
                    {
                        var hidden = obj.transform.Find(ReadText(position));
                        if (hidden != null)
                        {
                            hidden.SetActive(false);
                        }
                    }

                    var trns1 = obj.transform.Find("Scroll View/Viewport/win_hud_keysettings (2)");
                    if (trns1 != null)
                    {
                        trns1.RemoveComponent<LocalizeText>();
                        var txt = trns1.GetComponent<TextMeshProUGUI>();
                        if (txt != null)
                        {
                            txt.m_text = "KeyBind Settings";
                            txt.text = "KeyBind Settings";
                        }
                    }

                    // The Invert Y toggle starts on only when the setting, read as 0 or 1, equals
                    // the ConfigValues sum. The next toggle takes LongHandOption.Value directly.
                    CreateButton(obj.transform.Find("Scroll View/Viewport/win_hud_keysettings (2)/ScrollView/Content/Edit Bind (7)"), "Invert Y", "Invert Y", (Settings.LeftRightHandOption.Value ? 1 : 0) == ConfigValues.bfg - ~ConfigValues.bfh + ConfigValues.jc, Settings.LeftRightHandOption, null);
                    CreateButton(obj.transform.Find("Scroll View/Viewport/win_hud_keysettings (2)/ScrollView/Content/Edit Bind (12)"), "Hide Msgs With Bind", "Hide Msgs With Bind", Settings.LongHandOption.Value, Settings.LongHandOption, null);

                    // Each bind row reads three consecutive entries: a child path, then the two
                    // strings passed to CreateBind. Rows are created in the order written here,
                    // not in entry order.
                    CreateBind(obj.transform.Find(ReadText(465)), ReadText(466), ReadText(467));
                    CreateBind(obj.transform.Find(ReadText(472)), ReadText(473), ReadText(474));
                    CreateBind(obj.transform.Find(ReadText(462)), ReadText(463), ReadText(464));
                    CreateBind(obj.transform.Find(ReadText(475)), ReadText(476), ReadText(477));
                    CreateBind(obj.transform.Find(ReadText(468)), ReadText(469), ReadText(470));
                    CreateBind(obj.transform.Find(ReadText(479)), ReadText(480), ReadText(481));
                    CreateBind(obj.transform.Find(ReadText(459)), ReadText(460), ReadText(461));

                    // If this lookup fails, the clone stays where Instantiate placed it, at the
                    // scene root.
                    var parent = GameObject.Find(ReadText(482));
                    if (parent != null)
                    {
                        // The second argument is SetParent's worldPositionStays flag; any nonzero
                        // result keeps the clone's world position.
                        obj.transform.SetParent(parent.transform, (ConfigValues.bfi - ConfigValues.bfj % ConfigValues.bfk ^ ConfigValues.jc) != 0);
                    }
                }
                catch (Exception e)
                {
                    // Only the message is logged, without a stack trace or exception type.
                    UnityEngine.Debug.LogError(e.Message);
                }
            }
        }
    }
}
