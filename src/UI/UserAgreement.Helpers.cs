/*
 * Provides the handlers behind a user-agreement prompt, plus a set of static helpers that each
 * wrap one Unity, TextMesh Pro or console call. Accept, decline and decline-retry each do three
 * things in order: check a flag, log a stored message, then pass control to the matching agreement
 * handler. Because DEBUG is defined here, the Debug.Assert calls throughout are compiled in rather
 * than stripped. The helpers keep no state of their own; anything they share lives in the Unity
 * objects and PlayerPrefs entries passed to them.
 */
#define DEBUG
using System;
using UnityEngine;
using Debug = System.Diagnostics.Debug;

namespace TorleDor.UI {
    internal partial class UserAgreement : UnityEngine.MonoBehaviour {
        /// <summary>
        /// Logs entry 320 and then runs OnAccept. Because the log comes first, the message is
        /// recorded even if an accept handler later throws.
        /// </summary>
        private void HandleAccept() {
            AssertFlag15(true);
            LogMessage(ToIl2CppObject(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 320))));
            OnAccept();
        }
        /// <summary>
        /// Logs entry 321 before running OnDecline, so the decline is recorded before any handler
        /// acts on it.
        /// </summary>
        private void HandleDecline() {
            AssertFlag16(true);
            LogMessage(ToIl2CppObject(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 321))));
            OnDecline();
        }
        /// <summary>
        /// Differs from HandleDecline only in logging entry 322. It runs the same OnDecline
        /// handlers, so those handlers cannot tell a retry from a first decline.
        /// </summary>
        private void HandleDeclineRetry() {
            AssertFlag17(true);
            LogMessage(ToIl2CppObject(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 322))));
            OnDecline();
        }
		/// <summary>
		/// The leading Debug.Assert(true) always passes, so only the condition argument can fail.
		/// Because DEBUG is defined, a false condition raises the assertion failure at runtime.
		/// </summary>
		internal static void AssertFlag1(bool condition) {
            Debug.Assert(true);
            Debug.Assert(condition);
		}
		internal static UnityEngine.GameObject CreateGameObject(string name) {
            Debug.Assert(true);
            return new UnityEngine.GameObject(name);
		}
		/// <summary>
		/// Returns defaultValue when the key has never been stored or has been removed with
		/// DeletePref.
		/// </summary>
		internal static int GetPrefInt(string key, int defaultValue) {
            Debug.Assert(true);
            return UnityEngine.PlayerPrefs.GetInt(key, defaultValue);
		}
		/// <summary>
		/// Throws FormatException if the format uses a placeholder index above {1}, because only
		/// two arguments are supplied.
		/// </summary>
		internal static string FormatText(string format, object arg0, object arg1) {
            Debug.Assert(true);
            return string.Format(format, arg0, arg1);
		}
		/// <summary>
		/// The explicit cast turns a managed string into the interop object type that
		/// UnityEngine.Debug.Log and LogError take here.
		/// </summary>
		internal static Il2CppSystem.Object ToIl2CppObject(string text) {
            Debug.Assert(true);
            return (Il2CppSystem.Object) text;
		}
		internal static void LogMessage(Il2CppSystem.Object message) {
            Debug.Assert(true);
            UnityEngine.Debug.Log(message);
		}
		/// <summary>
		/// Unity honours DontDestroyOnLoad only for root GameObjects or components on them, so the
		/// target should be unparented before this call.
		/// </summary>
		internal static void KeepAlive(UnityEngine.Object target) {
            Debug.Assert(true);
            UnityEngine.Object.DontDestroyOnLoad(target);
		}
		internal static string GetExceptionMessage(System.Exception exception) {
            Debug.Assert(true);
            return exception.Message;
		}
		internal static string GetExceptionStackTrace(System.Exception exception) {
            Debug.Assert(true);
            return exception.StackTrace;
		}
		/// <summary>
		/// The first parameter is concatenated like the others, not used as a format string, so
		/// braces in it appear literally. A null argument contributes an empty string.
		/// </summary>
		internal static string ConcatFour(string format, string arg0, string arg1, string arg2) {
            Debug.Assert(true);
            return format + arg0 + arg1 + arg2;
		}
		internal static void LogErrorMessage(Il2CppSystem.Object message) {
            Debug.Assert(true);
            UnityEngine.Debug.LogError(message);
		}
		internal static void AssertFlag2(bool condition) {
            Debug.Assert(true);
            Debug.Assert(condition);
		}
		internal static string ConcatStrings(string a, string b) {
            Debug.Assert(true);
            return a + b;
		}
		/// <summary>
		/// Returns the boolean result of ConsoleSystem.SendToServer unchanged.
		/// </summary>
		internal static bool SendToServer(string value) {
            Debug.Assert(true);
            return ConsoleSystem.SendToServer(value);
		}
		/// <summary>
		/// Unlike GetPrefInt, a missing key yields 0, so a stored 0 cannot be told apart from a key
		/// that was never set.
		/// </summary>
		internal static int GetPrefIntDefault(string key) {
            Debug.Assert(true);
            return UnityEngine.PlayerPrefs.GetInt(key);
		}
		internal static void AssertFlag3(bool condition) {
            Debug.Assert(true);
            Debug.Assert(condition);
		}
		internal static UnityEngine.GameObject FindGameObject(string name) {
            Debug.Assert(true);
            return UnityEngine.GameObject.Find(name);
		}
		/// <summary>
		/// Looks up the method by its string name after dt seconds, so renaming the target method
		/// breaks the call without a compile error.
		/// </summary>
		internal static void InvokeDelayed(UnityEngine.MonoBehaviour behaviour, string methodName, float dt) {
            Debug.Assert(true);
            behaviour.Invoke(methodName, dt);
		}
		/// <summary>
		/// Uses UnityEngine.Object's overloaded inequality, which treats a destroyed object as
		/// equal to null. A plain reference comparison would not behave the same way.
		/// </summary>
		internal static bool IsNotSameObject(UnityEngine.Object left, UnityEngine.Object obj) {
            Debug.Assert(true);
            return left != obj;
		}
		internal static float GetDeltaTime() {
            Debug.Assert(true);
            return UnityEngine.Time.deltaTime;
		}
		internal static void AssertFlag4(bool condition) {
            Debug.Assert(true);
            Debug.Assert(condition);
		}
		/// <summary>
		/// The position is measured from the anchor reference point to the pivot, so it depends on
		/// the anchors and pivot set before or after it.
		/// </summary>
		internal static void SetAnchoredPosition(UnityEngine.RectTransform rectTransform, UnityEngine.Vector2 value) {
            Debug.Assert(true);
            rectTransform.anchoredPosition = value;
		}
		internal static bool IsSameObject(UnityEngine.Object left, UnityEngine.Object obj) {
            Debug.Assert(true);
            return left == obj;
		}
		internal static UnityEngine.Transform GetTransform(UnityEngine.GameObject gameObject) {
            Debug.Assert(true);
            return gameObject.transform;
		}
		internal static void MoveToLastSibling(UnityEngine.Transform transform) {
            Debug.Assert(true);
            transform.SetAsLastSibling();
		}
		internal static void SetObjectName(UnityEngine.Object target, string value) {
            Debug.Assert(true);
            target.name = value;
		}
		/// <summary>
		/// With worldPositionStays false, the local position, rotation and scale are kept, so the
		/// element lands relative to its new parent.
		/// </summary>
		internal static void SetParentTransform(UnityEngine.Transform transform, UnityEngine.Transform parent, bool worldPositionStays) {
            Debug.Assert(true);
            transform.SetParent(parent, worldPositionStays);
		}
		internal static void SetAnchorMin(UnityEngine.RectTransform rectTransform, UnityEngine.Vector2 value) {
            Debug.Assert(true);
            rectTransform.anchorMin = value;
		}
		internal static void SetGraphicColor(UnityEngine.UI.Graphic graphic, UnityEngine.Color value) {
            Debug.Assert(true);
            graphic.color = value;
		}
		internal static void SetAnchorMax(UnityEngine.RectTransform rectTransform, UnityEngine.Vector2 value) {
            Debug.Assert(true);
            rectTransform.anchorMax = value;
		}
		internal static void SetPivot(UnityEngine.RectTransform rectTransform, UnityEngine.Vector2 value) {
            Debug.Assert(true);
            rectTransform.pivot = value;
		}
		/// <summary>
		/// When anchorMin equals anchorMax this is the element's full size. With stretched anchors
		/// it is added to the span between the anchors; for example, a sizeDelta of (-20,-20) on
		/// full-stretch anchors leaves a 10-unit margin on each side.
		/// </summary>
		internal static void SetSizeDelta(UnityEngine.RectTransform rectTransform, UnityEngine.Vector2 value) {
            Debug.Assert(true);
            rectTransform.sizeDelta = value;
		}
		internal static UnityEngine.RectTransform GetGraphicRectTransform(UnityEngine.UI.Graphic graphic) {
            Debug.Assert(true);
            return graphic.rectTransform;
		}
		internal static int GetChildCount(UnityEngine.Transform transform) {
            Debug.Assert(true);
            return transform.childCount;
		}
		/// <summary>
		/// Unity throws for an index outside 0 to GetChildCount minus 1.
		/// </summary>
		internal static UnityEngine.Transform GetChildAt(UnityEngine.Transform transform, int index) {
            Debug.Assert(true);
            return transform.GetChild(index);
		}
		internal static UnityEngine.GameObject GetComponentGameObject(UnityEngine.Component component) {
            Debug.Assert(true);
            return component.gameObject;
		}
		/// <summary>
		/// Destruction is deferred until the end of the current frame, so the object and its
		/// children remain reachable for the rest of that frame.
		/// </summary>
		internal static void DestroyObject(UnityEngine.Object target) {
            Debug.Assert(true);
            UnityEngine.Object.Destroy(target);
		}
		internal static void AssertFlag5(bool condition) {
            Debug.Assert(true);
            Debug.Assert(condition);
		}
		internal static void SetFontSize(TMPro.TMP_Text text, float value) {
            Debug.Assert(true);
            text.fontSize = value;
		}
		internal static void SetText(TMPro.TMP_Text text, string value) {
            Debug.Assert(true);
            text.text = value;
		}
		internal static void SetTextAlignment(TMPro.TMP_Text text, TMPro.TextAlignmentOptions value) {
            Debug.Assert(true);
            text.alignment = value;
		}
		internal static UnityEngine.RectTransform GetTextRectTransform(TMPro.TMP_Text text) {
            Debug.Assert(true);
            return text.rectTransform;
		}
		internal static void AssertFlag6(bool condition) {
            Debug.Assert(true);
            Debug.Assert(condition);
		}
		internal static void SetOverflowMode(TMPro.TMP_Text text, TMPro.TextOverflowModes overflow) {
            Debug.Assert(true);
            text.overflowMode = overflow;
		}
		internal static void SetActiveState(UnityEngine.GameObject gameObject, bool active) {
            Debug.Assert(true);
            gameObject.SetActive(active);
		}
		/// <summary>
		/// Writes the backing field directly rather than going through the text property setter, so
		/// nothing the setter would normally trigger runs.
		/// </summary>
		internal static void SetRawText(TMPro.TMP_Text text, string value) {
            Debug.Assert(true);
            text.m_text = value;
		}
		/// <summary>
		/// With rich text off, markup tags in the string are shown literally instead of being
		/// applied as formatting.
		/// </summary>
		internal static void SetRichText(TMPro.TMP_Text text, bool value) {
            Debug.Assert(true);
            text.richText = value;
		}
		internal static void SetWordWrap(TMPro.TMP_Text text, bool value) {
            Debug.Assert(true);
            text.enableWordWrapping = value;
		}
		internal static void AssertFlag7(bool condition) {
            Debug.Assert(true);
            Debug.Assert(condition);
		}
		/// <summary>
		/// Together with SetOffsetMax this insets an element from its anchors. For example, with
		/// anchors (0,0) and (1,1), an offsetMin of (10,10) and an offsetMax of (-10,-10) leave a
		/// 10-unit border on every edge.
		/// </summary>
		internal static void SetOffsetMin(UnityEngine.RectTransform rectTransform, UnityEngine.Vector2 value) {
            Debug.Assert(true);
            rectTransform.offsetMin = value;
		}
		internal static UnityEngine.UI.Button.ButtonClickedEvent GetOnClickEvent(UnityEngine.UI.Button button) {
            Debug.Assert(true);
            return button.onClick;
		}
		/// <summary>
		/// Removes only listeners added at runtime. Persistent listeners configured on the
		/// component stay attached.
		/// </summary>
		internal static void ClearListeners(UnityEngine.Events.UnityEventBase unityEvent) {
            Debug.Assert(true);
            unityEvent.RemoveAllListeners();
		}
		internal static UnityEngine.Transform FindChild(UnityEngine.Transform transform, string name) {
            Debug.Assert(true);
            return transform.Find(name);
		}
		internal static void SetOffsetMax(UnityEngine.RectTransform rectTransform, UnityEngine.Vector2 value) {
            Debug.Assert(true);
            rectTransform.offsetMax = value;
		}
		/// <summary>
		/// Reads the serialized backing field of the button rather than the onClick property.
		/// </summary>
		internal static UnityEngine.UI.Button.ButtonClickedEvent GetRawOnClick(UnityEngine.UI.Button button) {
            Debug.Assert(true);
            return button.m_OnClick;
		}
		internal static void AddClickListener(UnityEngine.Events.UnityEvent unityEvent, UnityEngine.Events.UnityAction action) {
            Debug.Assert(true);
            unityEvent.AddListener(action);
		}
		internal static void SetInteractable(UnityEngine.UI.Selectable selectable, bool interactable) {
            Debug.Assert(true);
            selectable.interactable = interactable;
		}
		internal static void AssertFlag8(bool condition) {
            Debug.Assert(true);
            Debug.Assert(condition);
		}
		/// <summary>
		/// ColorBlock is a struct, so a value from GetColorBlock is a copy. Edits to that copy take
		/// effect only once it is passed back through this setter.
		/// </summary>
		internal static void SetColorBlock(UnityEngine.UI.Selectable selectable, UnityEngine.UI.ColorBlock value) {
            Debug.Assert(true);
            selectable.colors = value;
		}
		internal static UnityEngine.UI.ColorBlock GetColorBlock(UnityEngine.UI.Selectable selectable) {
            Debug.Assert(true);
            return selectable.colors;
		}
		internal static void AssertFlag9(bool condition) {
            Debug.Assert(true);
            Debug.Assert(condition);
		}
		/// <summary>
		/// The value is held in PlayerPrefs but is not guaranteed to be written to disk until
		/// SavePrefs runs.
		/// </summary>
		internal static void SetPrefInt(string key, int value) {
            Debug.Assert(true);
            UnityEngine.PlayerPrefs.SetInt(key, value);
		}
		internal static void SavePrefs() {
            Debug.Assert(true);
            Debug.Assert(true);
            UnityEngine.PlayerPrefs.Save();
		}
		internal static void AssertFlag10(bool condition) {
            Debug.Assert(true);
            Debug.Assert(condition);
		}
		/// <summary>
		/// Application.Quit has no effect when running inside the Unity editor.
		/// </summary>
		internal static void QuitApplication() {
            Debug.Assert(true);
            Debug.Assert(true);
            UnityEngine.Application.Quit();
		}
		internal static void AssertFlag11(bool condition) {
            Debug.Assert(true);
            Debug.Assert(condition);
		}
		/// <summary>
		/// After this call, GetPrefInt returns its default and GetPrefIntDefault returns 0 for the
		/// key.
		/// </summary>
		internal static void DeletePref(string key) {
            Debug.Assert(true);
            UnityEngine.PlayerPrefs.DeleteKey(key);
		}
		internal static void AssertFlag12(bool condition) {
            Debug.Assert(true);
            Debug.Assert(condition);
		}
		internal static UnityEngine.GameObject GetComponentObject(UnityEngine.Component component) {
            Debug.Assert(true);
            return component.gameObject;
		}
		internal static void AssertFlag13(bool condition) {
            Debug.Assert(true);
            Debug.Assert(condition);
		}
		internal static void AssertFlag14(bool condition) {
            Debug.Assert(true);
            Debug.Assert(condition);
		}
		internal static void AssertFlag15(bool condition) {
            Debug.Assert(true);
            Debug.Assert(condition);
		}
		internal static void AssertFlag16(bool condition) {
            Debug.Assert(true);
            Debug.Assert(condition);
		}
		internal static void AssertFlag17(bool condition) {
            Debug.Assert(true);
            Debug.Assert(condition);
		}
        /// <summary>
        /// Holds an Action so a single call can be stored and run later through RunClickHandler.
        /// </summary>
        private sealed class ClickBinding {
			public System.Action onClick;

			public ClickBinding() {
                Debug.Assert(true);
			}

			/// <summary>
			/// Throws NullReferenceException if onClick was never assigned, so the field must be
			/// set before this is called.
			/// </summary>
			internal void RunClickHandler() {
                Debug.Assert(true);
                onClick.Invoke();
			}
		}
    }
}
