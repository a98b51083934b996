/*
 * Checks the agreement prompt that UserAgreement builds when no answer is stored in PlayerPrefs.
 * Accepting stores the answer, logs, and removes the prompt, so a later UserAgreement shows
 * nothing. Declining logs and requests a quit. A title object found in the scene is copied rather
 * than moved. ShowPrompt resets shared state before each check, because every test class in the
 * "Game" collection shares one running game.
 */
using System.Linq;
using TMPro;
using TorleDor.UI;
using UnityEngine;
using Xunit;

namespace TorleDor.Tests
{
    [Collection("Game")]
    public class AgreementTests
    {
        private const string Key = "TorleDorAgreementAccepted";
        public AgreementTests(GameFixture game) { }

        /// <summary>
        /// Deletes the stored answer and destroys every earlier prompt, looping because Find
        /// returns one match at a time. The new UserAgreement then builds exactly one fresh prompt,
        /// which is returned.
        /// </summary>
        private static GameObject ShowPrompt()
        {
            PlayerPrefs.DeleteKey(Key);
            for (var old = GameObject.Find("TorleDorUserAgreement"); old != null; old = GameObject.Find("TorleDorUserAgreement"))
                Object.Destroy(old);
            new GameObject("agreement").AddComponent<UserAgreement>();
            return GameObject.Find("TorleDorUserAgreement");
        }

        [Fact]
        public void AcceptRemembersTheAnswerAndClosesThePrompt()
        {
            var prompt = ShowPrompt();
            Assert.Equal("entry285", prompt.transform.Find("entry284").GetComponent<TextMeshProUGUI>().text);
            Assert.True(StandIn.Game.Click("TorleDorUserAgreement/AcceptButton"));
            Assert.Equal("[Log] entry320", Debug.Lines.Last());
            Assert.Null(GameObject.Find("TorleDorUserAgreement"));
            PlayerPrefs.Reload();
            Assert.Equal(1, PlayerPrefs.GetInt(Key));
            // A second UserAgreement, created after the answer was stored, must build no prompt.
            new GameObject("again").AddComponent<UserAgreement>();
            Assert.Null(GameObject.Find("TorleDorUserAgreement"));
        }

        [Fact]
        public void DeclineQuitsTheGame()
        {
            ShowPrompt();
            Assert.True(StandIn.Game.Click("TorleDorUserAgreement/DeclineButton"));
            Assert.Equal("[Log] entry321", Debug.Lines.Last());
            Assert.True(Application.QuitRequested);
            // QuitRequested is shared with later tests, so it is cleared once checked.
            Application.QuitRequested = false;
        }

        [Fact]
        public void TitleIsClonedFromTheTemplateWhenTheSceneHasOne()
        {
            var template = new GameObject("entry282");
            template.AddComponent<TextMeshProUGUI>().text = "template";
            template.AddComponent<LocalizeText>();
            try
            {
                var title = ShowPrompt().transform.Find("entry283");
                Assert.Equal("entry286", title.GetComponent<TextMeshProUGUI>().text);
                Assert.Equal(TextAlignmentOptions.Center, title.GetComponent<TextMeshProUGUI>().alignment);
                Assert.Null(title.GetComponent<LocalizeText>());
                // The template keeps its own text, so the title is a copy whose text was then
                // replaced, and the copy is left without LocalizeText.
                Assert.Equal("template", template.GetComponent<TextMeshProUGUI>().text);
            }
            finally
            {
                // Destroyed in finally so later ShowPrompt calls in other tests find no template
                // in the scene.
                Object.Destroy(template);
            }
        }
    }
}
