/*
 * Builds the agreement screen's heading under ParentObject by one of two paths: clone a template
 * label found by name, or create a new TextMeshPro object when no template exists. Both paths give
 * 32-point white text in a 900 by 60 box, with anchors and pivot at the top centre, offset 30
 * units downward. The template path also renames the clone and strips its LocalizeText component
 * before setting the text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using Facepunch;

namespace TorleDor.UI
{
    partial class UserAgreement : MonoBehaviour
    {
        void CreateTitle()
        {
            var template = FindGameObject(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 282)));
            // With no template, the heading is built from scratch and the method returns early, so
            // the cloning steps below run only when a template was found.
            if (template == null)
            {
               var companyObject = CreateGameObject(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 284)));
               companyObject.transform.SetParent(ParentObject.transform, ConfigValues.boo(ConfigValues.bbo + ConfigValues.jc) != 0);
               var tmpro_company = companyObject.AddComponent<TextMeshProUGUI>();
               tmpro_company.SetText(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 285)));
               tmpro_company.fontSize = 32f;
               tmpro_company.alignment = (TextAlignmentOptions)ConfigValues.boo((ConfigValues.bce ^ ConfigValues.bcf << ConfigValues.bcg) - ConfigValues.jc);
               tmpro_company.color = Color.white;
               var rectTransform_company = tmpro_company.rectTransform;
               // With anchors and pivot all at (0.5, 1), the box's top-centre sits on the parent's
               // top-centre, and the -30 offset lowers it by 30 units.
               rectTransform_company.anchoredPosition = new Vector2(0f, -30f);
               rectTransform_company.anchorMin = new Vector2(0.5f, 1f);
               rectTransform_company.anchorMax = new Vector2(0.5f, 1f);
               rectTransform_company.pivot = new Vector2(0.5f, 1f);
               rectTransform_company.sizeDelta = new Vector2(900f, 60f);
               return;
            }

            // The clone carries the template's components, so the lookups below reuse them rather
            // than adding new ones.
            var gameObject = Instantiate(template);
            gameObject.name = StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 283));
            gameObject.transform.SetParent(ParentObject.transform, ConfigValues.boo(ConfigValues.bbo + ConfigValues.jc) != 0);

            // Unity's Destroy takes effect at the end of the frame, and it removes the copied
            // LocalizeText so it no longer controls the label's text.
            var Localize = gameObject.GetComponent<LocalizeText>();
            if (Localize != null)
            {
               Destroy(Localize);
            }

            var tmpro = gameObject.GetComponent<TextMeshProUGUI>();
            // The text and RectTransform lookups are each null-checked, so a template without one
            // is still renamed and parented without error.
            if (tmpro != null)
            {
               tmpro.SetText(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 286)));
               tmpro.fontSize = 32f;
               tmpro.alignment = (TextAlignmentOptions)ConfigValues.boo(ConfigValues.bch << ConfigValues.jc);
               tmpro.color = Color.white;
            }

            var rectTransform = gameObject.GetComponent<RectTransform>();
            if (rectTransform != null)
            {
               rectTransform.anchorMin = new Vector2(0.5f, 1f);
               rectTransform.anchorMax = new Vector2(0.5f, 1f);
               rectTransform.pivot = new Vector2(0.5f, 1f);
               rectTransform.sizeDelta = new Vector2(900f, 60f);
               rectTransform.anchoredPosition = new Vector2(0f, -30f);
            }
        }
    }
}
