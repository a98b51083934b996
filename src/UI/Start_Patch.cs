/*
 * Before Bootstrap's Start runs, makes the first CanvasGroup under it invisible and ignores its
 * clicks.
 */
using HarmonyLib;
using UnityEngine;

namespace TorleDor.UI
{
[HarmonyPatch(typeof(Bootstrap), "Start")]
public class Start_Patch
{
    static void Prefix(Bootstrap __instance)
    {
	CanvasGroup grp = __instance.GetComponentInChildren<CanvasGroup>();
	// With no CanvasGroup found, nothing changes and Start still runs.
	if (grp != null) {
	    grp.alpha = 0;
	    grp.interactable = false;
	    grp.blocksRaycasts = false;
	}
    }
}
}
