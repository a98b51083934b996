/*
 * Builds the mod's own loading overlay and maps the game's English loading-status strings to
 * Polish. The class is marked as a Harmony patch on Bootstrap.LoadingUpdate. InitializeUI creates,
 * once, a top-sorted screen-space canvas holding a stretched background picture, a thin horizontal
 * fill bar, a logo and a status label, and keeps them in static fields. TranslateLoadingText turns
 * a status string into display text, matching one literal directly and the rest by the value of
 * StringHasher.ComputeStringHash.
 */
using UnityEngine.UI;
using UnityEngine;
using HarmonyLib;
using static Bootstrap;
using TorleDor.Patch;

namespace TorleDor.UI;

// hook bootstrap's LoadingUpdate method with harmony
[HarmonyPatch(typeof(Bootstrap), nameof(Bootstrap.LoadingUpdate))]
public class LoadingUpdate
{
	// our loading screen obj
	static GameObject loadingObj;

	// loading bar fill image obj
	static Image barImage;

	static Image polishLoadingIcon;

	// background image obj
	static Image backgroundImage;

	// loading text obj
	static Text loadingText;

	// logo image obj
	static Image logoImage;

	// set once the loading screen has been built
	static bool uiInitialized;

	// total number of assets loaded
	static int totalAssetsLoaded;

	// each status builds the screen once, then shows the translated status
	static void Postfix(string status)
	{
		InitializeUI();
		loadingText.text = TranslateLoadingText(status);
	}

	// build the loading screen
	private static void InitializeUI()
	{
		// Repeat calls return here, so only one overlay object is ever created; the flag is set
		// only after every element below has been built.
		if (uiInitialized)
			return;

		// Runs before any LoadSprite or GetAsset lookup below.
		AssetBundleManager.Initialize();

		// create the loading screen object
		loadingObj = new("polishBundleLoadingScreen");

		// add the canvas component
		var polishCanvas = loadingObj.AddComponent<Canvas>();

		// set canvas properties
		polishCanvas.sortingOrder = 32767;
		// 32767 is the top of Unity's sorting-order range, so this overlay draws above any other
		// screen-space overlay canvas with a lower order.
		polishCanvas.renderMode = RenderMode.ScreenSpaceOverlay;

		// add the scaler component
		loadingObj.AddComponent<CanvasScaler>();

		// add the raycaster component
		loadingObj.AddComponent<GraphicRaycaster>();

		// create the background image object
		var backgroundImageObj = new GameObject("LoadingBackground");
		// Passing false keeps the local anchors and sizes set below relative to the canvas instead
		// of preserving a world position.
		backgroundImageObj.transform.SetParent(loadingObj.transform, false);

		// add the image component
		backgroundImage = backgroundImageObj.AddComponent<Image>();

		// set image properties
		var backgroundRectTransform = backgroundImage.rectTransform;
		// Anchors at 0 and 1 with a zero sizeDelta stretch the background over the whole canvas
		// with no inset.
		backgroundRectTransform.anchorMin = Vector2.zero;
		backgroundRectTransform.anchorMax = Vector2.one;
		backgroundRectTransform.sizeDelta = Vector2.zero;
		backgroundImage.color = new(1f, 1f, 1f, 1f);
		backgroundImage.sprite = AssetBundleManager.LoadSprite("assets/misc/pol.png");

		// create the loading bar background object
		var barBackgroundObj = new GameObject("LoadingBarBackground");
		barBackgroundObj.transform.SetParent(loadingObj.transform, false);

		// add the image component
		var barBackground = barBackgroundObj.AddComponent<Image>();

		// set image properties
		var barBackgroundRectTransform = barBackground.rectTransform;
		// With a centre anchor, the bar is a 300 by 3 unit strip whose centre sits 20 units below
		// the screen centre.
		barBackgroundRectTransform.anchorMin = new(0.5f, 0.5f);
		barBackgroundRectTransform.anchorMax = new(0.5f, 0.5f);
		barBackgroundRectTransform.sizeDelta = new(300f, 3f);
		barBackgroundRectTransform.anchoredPosition = new(0f, -20f);
		barBackground.color = new(0.15f, 0.15f, 0.15f, 0f);

		// create the loading bar fill object
		var barImageObj = new GameObject("LoadingBarFill");
		// The fill is parented to the bar background, not the canvas, so the stretch settings
		// below size it to that 300 by 3 strip.
		barImageObj.transform.SetParent(barBackgroundObj.transform, false);

		// add the image component
		barImage = barImageObj.AddComponent<Image>();

		// set image properties
		var barRectTransform = barImage.rectTransform;
		barRectTransform.anchorMin = Vector2.zero;
		barRectTransform.anchorMax = Vector2.one;
		barRectTransform.anchoredPosition = Vector2.zero;
		barRectTransform.sizeDelta = Vector2.zero;
		barImage.color = new(0.8f, 0.8f, 0.8f, 0f);
		// A Filled image draws only the fillAmount fraction of its rect, here growing from the
		// left; for example, 0.5 shows the left 150 units, 0 shows nothing and 1 the whole strip.
		barImage.type = Image.Type.Filled;
		barImage.fillMethod = Image.FillMethod.Horizontal;
		barImage.fillOrigin = (int)Image.OriginHorizontal.Left;
		barImage.fillAmount = 0f;

		// create the logo image object
		var logoImageObj = new GameObject("LoadingLogo");
		logoImageObj.transform.SetParent(loadingObj.transform, false);

		// add the image component
		logoImage = logoImageObj.AddComponent<Image>();

		// set image properties
		var logoTexture = AssetBundleManager.GetAsset<Texture2D>("assets/misc/logo.png");
		var logoRectTransform = logoImage.rectTransform;
		// Both anchors at the bottom-left corner place the logo relative to that corner. With the
		// default centre pivot, a 625 by 75 box at (325, 130) spans x 12.5 to 637.5 and y 92.5 to
		// 167.5.
		logoRectTransform.anchorMin = new(0f, 0f);
		logoRectTransform.anchorMax = new(0f, 0f);
		logoRectTransform.anchoredPosition = new(325f, 130f);
		logoRectTransform.sizeDelta = new(625f, 75f);
		// The sprite is scaled to fit inside the box without changing the texture's aspect ratio.
		logoImage.preserveAspect = true;
		// A sprite is built only when the texture was found; it covers the whole texture with a
		// centred pivot. Otherwise the logo image keeps no sprite.
		if (logoTexture != null)
			logoImage.sprite = Sprite.Create(logoTexture, new(0, 0, logoTexture.width, logoTexture.height), new(0.5f, 0.5f));
		logoImage.gameObject.SetActive(true);

		// create the loading text object
		var loadingTextObj = new GameObject("LoadingText");
		loadingTextObj.transform.SetParent(loadingObj.transform, false);

		// add the text component
		loadingText = loadingTextObj.AddComponent<Text>();
		var headerFont = AssetBundleManager.GetAsset<Font>("assets/misc/font.otf");

		loadingText.font = headerFont;
		// The string is drawn from the lower-left corner of its 500 by 40 box.
		loadingText.alignment = TextAnchor.LowerLeft;
		loadingText.fontSize = 40;
		loadingText.fontStyle = FontStyle.Bold;
		loadingText.color = new(0.9f, 0.9f, 0.9f, 1f);

		// setup text transform
		var loadingTextTransform = loadingText.rectTransform;
		// Like the logo, the label is anchored to the screen's bottom-left corner.
		loadingTextTransform.anchorMin = new(0f, 0f);
		loadingTextTransform.anchorMax = new(0f, 0f);
		loadingTextTransform.anchoredPosition = new(200f, 60f);
		loadingTextTransform.sizeDelta = new(500f, 40f);

		uiInitialized = true;
		totalAssetsLoaded = 0;
	}

	private static string TranslateLoadingText(string str)
	{
		// A null input passes straight through as null.
		if (str == null)
			return null;

		// Any string matched by none of the checks below is returned unchanged.
		string text = str;

		// This literal check runs before hashing, and a later hash match still overrides the text
		// it sets.
		if (str == "Loading game...")
			text = "Wczytywanie...";

		// Matching works on the hash value alone, so any input whose hash equals one of the listed
		// numbers gets that translation.
		var hash = StringHasher.ComputeStringHash(str);

		// Only this branch returns at once; every other match assigns text and falls through to
		// the single return at the end.
		if (hash == 502192722)
			return "Wczytywanie...";
		else if (hash == 791503778)
			text = "Odwiedzanie serwera strony...";
		else if (hash == 1281878109)
			text = "Wczytywanie pakietu przetłumaczonych assetów...";
		else if (hash == 1830781705)
			text = "Wczytywanie głównych i używanych assetów...";
		else if (hash == 3127683659)
			text = "Wczytywanie składników, shaderów i prefabów...";
		else if (hash == 98120974)
			text = "Wczytywanie zasobów audio i muzyki...";
		else if (hash == 1518506561)
			text = "Wczytywanie map...";
		else if (hash == 3085827586)
			text = "Wczytywanie przedmiotów i broni...";
		else if (hash == 1470311048)
			text = "Wczytywanie docelowych i superfizycznych...";
		else if (hash == 847410642)
			text = "Wczytywanie budynków...";
		else if (hash == 3851423595)
			text = "Wczytywanie zasobów I... (już ostatni element?)";
		else if (hash == 3844346720)
			text = "Wczytywanie zasobów II... (już ostatni element?)";
		else if (hash == 3765683704)
			text = "Wczytywanie zasobów III... (już ostatni element?)";
		else if (hash == 3818618694)
			text = "Wczytywanie zasobów IV... (już ostatni element?)";
		else if (hash == 3663384633)
			text = "Wczytywanie zasobów V... (już ostatni element?)";
		else if (hash == 2853063229)
			text = "Wczytywanie zasobów VI... (już ostatni element?)";
		else if (hash == 2465487397)
			text = "Wczytywanie zasobów 0. Nie jestem D66... (już ostatni element?)";
		else if (hash == 38764032)
			text = "Wczytywanie zasobów 1. Nie jestem D66... (już ostatni element?)";
		else if (hash == 3070736874)
			text = "Wczytywanie zasobów 2. Nie jestem D66... (już ostatni element?)";
		else if (hash == 3667294769)
			text = "Wczytywanie zasobów 3. Nie jestem D66... (już ostatni element?)";
		else if (hash == 2048130116)
			text = "Wczytywanie zasobów 4. Nie jestem D66... (już ostatni element?)";
		else if (hash == 1041963620)
			text = "Wczytywanie zasobów 5. Nie jestem D66... (już ostatni element?)";
		else if (hash == 924937811)
			text = "Wczytywanie postaci i animacji...";
		else if (hash == 4040411281)
			text = "Wczytywanie glifów czcionki...";
		else if (hash == 48868871)
			text = "Wczytywanie tabel i danych gry...";
		else if (hash == 386089065)
			text = "Wczytywanie narzędzi i usług...";
		else if (hash == 4128583844)
			text = "Wczytywanie roślinności i budowli...";
		else if (hash == 518622644)
			text = "Wczytywanie elementów świata...";
		else if (hash == 3695619406)
			text = "Wczytywanie izolacji i usuwania...";
		else if (hash == 3772614873)
			text = "Wczytywanie odniesień do AssetBundle...";
		else if (hash == 1441301994)
			text = "Ostatnie czyszczenie i przygotowanie...";
		else if (hash == 3177350779)
			text = "Wczytywanie zasobów!... (zapomniałem w ostatnim etapie)";
		else if (hash == 3338023549)
			text = "Tłumaczenie załadowane %s %% (%s)";

		// Placeholders such as %s and %% in the last entry come back literally, since this method
		// fills in no values.
		return text;
	}
}
