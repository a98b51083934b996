/*
 * Checks the loading overlay that Bootstrap.LoadingUpdate drives. The game's own bootstrap canvas
 * is hidden, and each status appears, translated where known, on a single overlay with pictures
 * from the asset bundle. The overlay still builds without the bundle, and AssetBundleManager
 * serves assets only while loaded. The bundle test resets the private uiInitialized flag by
 * reflection so the next update builds the overlay again.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using TorleDor.Patch;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using LoadingScreen = TorleDor.UI.LoadingUpdate;

namespace TorleDor.Tests
{
    [Collection("Game")]
    public class LoadingTests
    {
        public LoadingTests(GameFixture game) { }

        [Fact]
        public void BootstrapStartHidesTheGamesCanvasGroup()
        {
            var group = GameObject.Find("Bootstrap/BootstrapCanvas").GetComponent<CanvasGroup>();
            Assert.Equal((0f, false, false), (group.alpha, group.interactable, group.blocksRaycasts));
        }

        [Fact]
        public void EachStatusShowsTranslatedOnTheOneOverlay()
        {
            var overlay = GameObject.Find("polishBundleLoadingScreen");
            // 32767 is the highest sorting order Unity allows, keeping the overlay above other
            // canvases.
            Assert.Equal(32767, overlay.GetComponent<Canvas>().sortingOrder);
            Bootstrap.LoadingUpdate("Loading game...");
            var label = GameObject.Find("polishBundleLoadingScreen/LoadingText").GetComponent<Text>();
            Assert.Equal("Wczytywanie...", label.text);
            // A status with no translation is shown as given, and the same overlay object is
            // reused.
            Bootstrap.LoadingUpdate("Unknown status");
            Assert.Equal("Unknown status", label.text);
            Assert.Same(overlay, GameObject.Find("polishBundleLoadingScreen"));
            Assert.NotNull(GameObject.Find("polishBundleLoadingScreen/LoadingBackground").GetComponent<Image>().sprite);
            Assert.NotNull(GameObject.Find("polishBundleLoadingScreen/LoadingLogo").GetComponent<Image>().sprite);
        }

        [Fact]
        public void WithoutTheBundleTheOverlayBuildsWithEmptyPictures()
        {
            // Moves the bundle file aside so loading it fails.
            string bundle = Path.Combine(Application.dataPath, "entry323");
            var initialized = typeof(LoadingScreen).GetField("uiInitialized", BindingFlags.NonPublic | BindingFlags.Static);
            File.Move(bundle, bundle + ".away");
            try
            {
                // Destroys the overlay, unloads the bundle and clears the flag, so the next update
                // rebuilds everything and meets the missing file.
                Object.Destroy(GameObject.Find("polishBundleLoadingScreen"));
                AssetBundleManager.Unload();
                initialized.SetValue(null, false);
                Bootstrap.LoadingUpdate("Unknown status");
                Assert.Contains("[Error] entry324", Debug.Lines);
                Assert.Null(GameObject.Find("polishBundleLoadingScreen/LoadingBackground").GetComponent<Image>().sprite);
                Assert.Null(GameObject.Find("polishBundleLoadingScreen/LoadingLogo").GetComponent<Image>().sprite);
                Assert.Equal("Unknown status", GameObject.Find("polishBundleLoadingScreen/LoadingText").GetComponent<Text>().text);
            }
            finally
            {
                // Restores the file, drops the picture-less overlay and rebuilds it, so later
                // tests find an overlay like the one made at start.
                File.Move(bundle + ".away", bundle);
                Object.Destroy(GameObject.Find("polishBundleLoadingScreen"));
                initialized.SetValue(null, false);
                Bootstrap.LoadingUpdate("Loading game...");
            }
        }

        [Fact]
        public void AssetBundleManagerServesAssetsOnlyWhileLoaded()
        {
            AssetBundleManager.Initialize();
            Assert.NotNull(AssetBundleManager.GetAsset<Texture2D>("assets/misc/logo.png"));
            Assert.Null(AssetBundleManager.GetAsset<Texture2D>("assets/misc/none.png"));
            AssetBundleManager.Unload();
            Assert.Null(AssetBundleManager.GetAsset<Texture2D>("assets/misc/logo.png"));
            Assert.Null(AssetBundleManager.LoadSprite("assets/misc/pol.png"));
            // Loads the bundle again so shared state ends as other tests expect.
            AssetBundleManager.Initialize();
        }
    }
}
