/*
 * Harmony patches, each gated by one user setting read on every call, so a change takes effect on
 * the next call. When the setting is off, the patch leaves the game's method as it is. When it is
 * on, the patch forces a fixed value: foliage level of detail, camera far clip distance, light and
 * shadow intensity, shadow casting, shadow distance or wind. Prefixes that return false make
 * Harmony skip the game's method, so the forced value stands in for its result or its work.
 */
using HarmonyLib;
using UnityEngine;
using TorleDor.UltimatePerfomance;

namespace TorleDor.Patch;

internal class GraphicsPatch
{
    [HarmonyPatch(typeof(FoliageCell), "CalculateLOD")]
    internal static class FoliageCellPatch
    {
        /// <summary>
        /// A postfix runs after CalculateLOD, so overwriting __result replaces whatever level the
        /// game computed with 1.
        /// </summary>
        [HarmonyPostfix]
        public static void Postfix(ref float __result)
        {
            if (!Settings.GrassOption.Value)
            {
                return;
            }
            __result = 1f;
        }
    }

    [HarmonyPatch(typeof(CameraSettings), "Update")]
    internal static class CameraSettingsPatch
    {
        [HarmonyPrefix]
        public static bool Prefix(CameraSettings __instance)
        {
            if (!Settings.OptimizeOption.Value)
            {
                return true;
            }
            // Returning the comparison gives false whenever the clip plane reads back as 400, so
            // the game's Update is skipped and cannot reset the distance that frame.
            __instance.cam.farClipPlane = 400f;
            return __instance.cam.farClipPlane != 400f;
        }
    }

    [HarmonyPatch(typeof(LightLOD), "UpdateLight", new System.Type[] { typeof(float), typeof(float) })]
    internal static class LightLODPatch
    {
        // This prefix returns void, so UpdateLight always still runs, but the ref parameters
        // replace its arguments and it receives zero light and shadow intensity.
        [HarmonyPrefix]
        public static void Prefix(ref float lightIntensity, ref float shadowIntensity)
        {
            if (!Settings.ShadowsOption.Value)
            {
                return;
            }
            lightIntensity = 0f;
            shadowIntensity = 0f;
        }
    }

    [HarmonyPatch(typeof(SunSettings), "Update")]
    public class OnShadowsUpdate
    {
        private static bool Prefix(SunSettings __instance)
        {
            if (!Settings.ShadowsOption.Value)
            {
                return true;
            }
            // If shadows read back as None, the prefix returns false and the game's Update does
            // not run.
            __instance.light.shadows = LightShadows.None;
            return __instance.light.shadows != LightShadows.None;
        }
    }

    [HarmonyPatch(typeof(TreeLOD.State), "Show")]
    internal static class TreeLODPatch
    {
        [HarmonyPrefix]
        public static bool Prefix(TreeLOD.State __instance)
        {
            if (!Settings.ShadowsOption.Value)
            {
                return true;
            }
            __instance.shadowMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            return __instance.shadowMode != UnityEngine.Rendering.ShadowCastingMode.Off;
        }
    }

    [HarmonyPatch(typeof(MeshLOD.State), "Show")]
    internal static class MeshLODPatch
    {
        [HarmonyPrefix]
        public static bool Prefix(ref UnityEngine.Rendering.ShadowCastingMode shadowMode)
        {
            if (!Settings.ShadowsOption.Value)
            {
                return true;
            }
            // shadowMode is Show's own argument; after the assignment the comparison is always
            // false, so Show is skipped entirely rather than run with Off.
            shadowMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            return shadowMode != UnityEngine.Rendering.ShadowCastingMode.Off;
        }
    }

    [HarmonyPatch(typeof(RendererLOD.State), "Show")]
    internal static class RendererLODPatch
    {
        [HarmonyPrefix]
        public static bool Prefix(RendererLOD.State __instance)
        {
            if (!Settings.ShadowsOption.Value)
            {
                return true;
            }
            __instance.shadowMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            return __instance.shadowMode != UnityEngine.Rendering.ShadowCastingMode.Off;
        }
    }

    [HarmonyPatch(typeof(ConVar.Graphics), "EnforceShadowDistanceBounds")]
    internal static class ShadowDistancePatch
    {
        [HarmonyPrefix]
        public static bool Prefix(ref float __result)
        {
            if (!Settings.ShadowsOption.Value)
            {
                return true;
            }
            // The comparison is always false here, so the original never runs and callers get a
            // shadow distance of 0.
            __result = 0f;
            return __result != 0f;
        }
    }

    [HarmonyPatch(typeof(Climate), "GetWind")]
    internal static class WindPatch
    {
        [HarmonyPrefix]
        public static bool Prefix(ref float __result)
        {
            if (!Settings.WeatherOption.Value)
            {
                return true;
            }
            // GetWind is skipped and always reports 0 while the setting is on.
            __result = 0f;
            return __result != 0f;
        }
    }
}
