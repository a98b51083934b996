/*
 * Builds an extra options tab: it registers the tab, clones the live options panel, retitles the
 * clone, switches off five of its entries and adds four toggle buttons tied to BepInEx bool
 * settings. Every name and label comes from ResourceDecryptor.DecryptEntry at a fixed index,
 * passed through StringTrimmer.TrimLastChar. All edits act on the clone, so the source panel stays
 * unchanged. The clone is attached under a menu object only at the end.
 */
using BepInEx.Configuration;
using Facepunch;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using TorleDor.UltimatePerfomance;
namespace TorleDor.Patch
{
    internal partial class ClientUI : MonoBehaviour
    {
        internal static partial class EndStartUI
        {
            private static void CreateBoostTab()
            {
                // The tab is registered before the panel exists, using entries 492 to 494.
                CreateTab(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 492)), StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 493)), StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 494)));

                // GameObject.Find only sees active objects. If it returns null, Instantiate throws
                // and nothing below runs. The copy starts at the scene root until SetParent at the
                // end.
                GameObject optionsPanelClone = GameObject.Instantiate(GameObject.Find(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 495))));
                optionsPanelClone.name = StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 496));

                Transform child1 = optionsPanelClone.transform.Find(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 497)));

                // If the title child is missing, the clone keeps its copied title and the rest
                // still runs.
                if (child1 != null)
                {
                    // The LocalizeText component is removed from the title object before its text
                    // is replaced.
                    child1.RemoveComponent<LocalizeText>();

                    TextMeshProUGUI childText = child1.GetComponent<TextMeshProUGUI>();
                    
                    if (childText != null)
                    {
                        childText.text = StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 498));
                        // The text property and the m_text field are written from two separate
                        // entries, 498 and 499.
                        childText.m_text = StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 499));
                    }
                }

                List<string> titles = new List<string>
                {
                    StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 500)),
                    StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 501)),
                    StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 502)),
                    StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 503)),
                    StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 504))
                };

                // Transform.Find matches direct children or slash paths, and any name that is not
                // found is skipped.
                foreach (string title in titles)
                {
                    Transform child = optionsPanelClone.transform.Find(title);

                    if (child != null)
                    {
                        // The bfq terms cancel, so the active flag depends only on whether
                        // ConfigValues.jc is non-zero.
                        child.SetActive(ConfigValues.bfq + -ConfigValues.bfq + ConfigValues.jc != 0);
                    }
                }

                // These entries supply both each button's initial state, through Value, and the
                // entry it is bound to.
                ConfigEntry<bool> shadows = Settings.ShadowsOption;
                ConfigEntry<bool> weather = Settings.WeatherOption;
                ConfigEntry<bool> optimize = Settings.OptimizeOption;
                ConfigEntry<bool> grass = Settings.GrassOption;

                // The buttons are added in the order optimize, weather, shadows, grass.
                // Each parent transform is looked up inside the clone and is passed on even when
                // Find returns null.
                CreateButton(optionsPanelClone.transform.Find(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 505))), StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 506)), StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 507)), optimize.Value, optimize, null);

                CreateButton(optionsPanelClone.transform.Find(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 508))), StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 509)), StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 510)), weather.Value, weather, null);

                CreateButton(optionsPanelClone.transform.Find(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 511))), StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 512)), StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 513)), shadows.Value, shadows, null);

                CreateButton(optionsPanelClone.transform.Find(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 514))), StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 515)), StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 516)), grass.Value, grass, null);

                // If this object is not found, the clone stays unparented at the scene root.
                GameObject parent = GameObject.Find(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 517)));
                if (parent != null)
                {
                    // Shift binds tighter than XOR, so the worldPositionStays flag is ((bfr ^ (bfs
                    // >> bft)) - jc) != 0.
                    optionsPanelClone.transform.SetParent(parent.transform, (ConfigValues.bfr ^ ConfigValues.bfs >> ConfigValues.bft) - ConfigValues.jc != 0);
                }
            }
        }
    }

}
