/*
 * Starts the user-agreement prompt when the add-on loads: shown until it is accepted once, which
 * PlayerPrefs remembers. The prompt is a top canvas with the title and accept/decline buttons,
 * each bound through ClickBinding; accept closes it, decline quits the game.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace TorleDor.UI
{
    internal partial class UserAgreement : MonoBehaviour
    {
        /// <summary>
        /// Start looks for a stored 1 under this key. The accept handler writes it, so the prompt
        /// is skipped on later loads.
        /// </summary>
        private const string AcceptedKey = "TorleDorAgreementAccepted";

        internal GameObject ParentObject;

        private void Start()
        {
            // Any value other than 1 shows the prompt again. That includes the default 0 returned
            // when the key was never set.
            if (GetPrefInt(AcceptedKey, 0) == 1)
                return;
            ParentObject = CreateGameObject("TorleDorUserAgreement");
            // 32767 is the top of Unity's sorting-order range, so this canvas draws over any other
            // screen-space canvas with a lower order.
            ParentObject.AddComponent<Canvas>().sortingOrder = 32767;
            KeepAlive(ParentObject);
            CreateTitle();
            CreateChoiceButton("AcceptButton", "Accept", new Vector2(-120f, 40f), HandleAccept);
            CreateChoiceButton("DeclineButton", "Decline", new Vector2(120f, 40f), HandleDecline);
        }

        private void CreateChoiceButton(string name, string label, Vector2 position, System.Action handler)
        {
            var buttonObject = CreateGameObject(name);
            SetParentTransform(GetTransform(buttonObject), GetTransform(ParentObject), false);
            var button = buttonObject.AddComponent<Button>();
            var text = buttonObject.AddComponent<TextMeshProUGUI>();
            SetText(text, label);
            var rectTransform = GetTextRectTransform(text);
            // With both anchors at bottom centre, the anchored position is an offset from the
            // middle of the bottom edge. For two 200-wide buttons at x -120 and x 120, the centres
            // are 240 apart, which leaves a 40-unit gap between them, and both sit 40 above the
            // bottom.
            SetAnchorMin(rectTransform, new Vector2(0.5f, 0f));
            SetAnchorMax(rectTransform, new Vector2(0.5f, 0f));
            SetSizeDelta(rectTransform, new Vector2(200f, 50f));
            SetAnchoredPosition(rectTransform, position);
            var binding = new ClickBinding { onClick = handler };
            AddClickListener(GetOnClickEvent(button), (System.Action)binding.RunClickHandler);
        }

        private void OnAccept()
        {
            // Writing 1 under the key that Start checks is what keeps the prompt from showing on
            // later loads.
            SetPrefInt(AcceptedKey, 1);
            SavePrefs();
            DestroyObject(ParentObject);
        }

        private void OnDecline()
        {
            QuitApplication();
        }
    }
}
