/*
 * Adds a main-menu button by cloning an existing one found by its full scene path, then renaming
 * and relabelling the copy. Its click handlers are replaced with one that runs the given command
 * as a client console command. The copy is moved under the chat panel only when that panel is
 * found.
 */
using System;
using HarmonyLib;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

namespace TorleDor.Patch
{
    internal partial class ClientUI : MonoBehaviour
    { 
        internal static partial class EndStartUI
        {

            private static void AddButtonToPopup(string objectName, string displayName, string command)
            {
                GameObject newButtonObj = GameObject.Instantiate(GameObject.Find("Canvas/TorleDorParentObj/UIPanelStartup/MainBG/FadeOut_OverlayImageAlpha/LargeButtonRows1/IMGUI_Button - Join Official"));
                newButtonObj.name = objectName;
                Transform textChild = newButtonObj.transform.Find("ButtonContainer/ButtonText");
                Button button = newButtonObj.GetComponent<Button>();

                if (textChild != null)
                {
                    TextMeshProUGUI tmpText = textChild.GetComponent<TextMeshProUGUI>();
                    if (tmpText != null)
                    {
                        tmpText.text = displayName;
                        // Writes the m_text field directly as well as the text property.
                        tmpText.m_text = displayName;
                    }
                }

                // The click lambda captures this local, so each button runs the command it was
                // created with.
                string capturedCommand = command;
                if (button != null)
                {
                   // The clone starts with the source button's listeners, so both the onClick
                   // property and the m_OnClick field are cleared before the new handler is added.
                   button.onClick.RemoveAllListeners();
                   button.m_OnClick.RemoveAllListeners();
                   button.onClick.AddListener((System.Action)(() => ConsoleSystem.Run(ConsoleSystem.Option.Client, capturedCommand)));
                }
                GameObject chatParentObj = GameObject.Find("Canvas/TorleDorParentObj/UIPanelStartup/MainBG/FadeOut_OverlayImageAlpha/ChatParent");
                if (chatParentObj != null)
                {
                    // Passing false keeps the clone's local position, rotation and scale, so it is
                    // placed relative to the chat panel. Without the panel, the clone stays at the
                    // scene root where Instantiate put it.
                    newButtonObj.transform.SetParent(chatParentObj.transform, false);
                }
            }
        }
    }
}
