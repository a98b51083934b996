/*
 * Loads one asset bundle from the game's data folder into a static field, then serves typed assets
 * and sprites from it until Unload releases it. Initialize must run first. Until it succeeds, and
 * after Unload, both getters return null rather than throwing. The bundle's file name and the
 * error text both come from ResourceDecryptor entries with their final character trimmed.
 */
using System;
using UnityEngine;
using BepInEx;

namespace TorleDor.Patch
{
    public static class AssetBundleManager
    {
        /// <summary>
        /// Null until Initialize loads a bundle, and reset to null by Unload; every method here
        /// reads this shared field.
        /// </summary>
        private static AssetBundle loadedBundle = null;

        public static void Initialize()
        {
            AssertCondition(true);
            // The relative name from entry 323 is joined to Application.dataPath, so the bundle
            // file must sit inside the game's data folder.
            string bundlePath = CombinePaths(GetDataPath(), StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 323)));
            loadedBundle = LoadBundleFromFile(bundlePath);
            // LoadFromFile returns null when the file is missing or unreadable as a bundle. Only
            // then is the error logged, and the field stays null.
            if (!IsSameObject(loadedBundle, null))
            {
                return;
            }
            // The message is passed as an Il2CppSystem.Object to match the parameter type of the
            // interop LogError used here.
            LogErrorObject(ToIl2CppObject(StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 324))));
        }

        /// <summary>
        /// Obtém um asset do bundle
        /// </summary>
        public static T GetAsset<T>(string path) where T : UnityEngine.Object
        {
            AssertPrecondition(true);
            if (IsSameObject(loadedBundle, null))
            {
                return null;
            }
            // Gives null when the bundle holds no asset of type T under this name.
            return loadedBundle.LoadAsset<T>(path);
        }

        /// <summary>
        /// Obtém um sprite do bundle
        /// </summary>
        public static Sprite LoadSprite(string spriteName)
        {
            AssertReadiness(true);
            if (IsSameObject(loadedBundle, null))
            {
                return null;
            }
            return loadedBundle.LoadAsset<Sprite>(spriteName);
        }

        /// <summary>
        /// Descarrega o bundle
        /// </summary>
        public static void Unload()
        {
            AssertState(true);
            if (IsDifferentObject(loadedBundle, null))
            {
                // The flag is computed from ConfigValues members. Unload uses it to decide whether
                // assets already loaded from the bundle are destroyed as well.
                UnloadBundle(loadedBundle, ConfigValues.bop(ConfigValues.bdq - ConfigValues.bdr % ConfigValues.bds ^ ConfigValues.jc) != 0);
                // Clearing the field makes a repeated Unload do nothing and sends later lookups to
                // their null path.
                loadedBundle = null;
            }
        }

        internal static void AssertCondition(bool condition)
        {
            System.Diagnostics.Debug.Assert(condition);
        }

        internal static string GetDataPath()
        {
            return UnityEngine.Application.dataPath;
        }

        internal static string CombinePaths(string first, string second)
        {
            return System.IO.Path.Combine(first, second);
        }

        internal static UnityEngine.AssetBundle LoadBundleFromFile(string path)
        {
            return UnityEngine.AssetBundle.LoadFromFile(path);
        }

        internal static Il2CppSystem.Object ToIl2CppObject(string text)
        {
            return (Il2CppSystem.Object)text;
        }

        internal static void LogErrorObject(Il2CppSystem.Object message)
        {
            UnityEngine.Debug.LogError(message);
        }

        internal static bool IsSameObject(UnityEngine.Object left, UnityEngine.Object right)
        {
            // Uses Unity's overloaded equality, so a bundle whose native object has been destroyed
            // also compares equal to null.
            return left == right;
        }

        internal static void AssertPrecondition(bool condition)
        {
            System.Diagnostics.Debug.Assert(condition);
        }

        internal static void AssertReadiness(bool condition)
        {
            System.Diagnostics.Debug.Assert(condition);
        }

        internal static void AssertState(bool condition)
        {
            System.Diagnostics.Debug.Assert(condition);
        }

        internal static bool IsDifferentObject(UnityEngine.Object left, UnityEngine.Object right)
        {
            return !(left == right);
        }

        internal static void UnloadBundle(UnityEngine.AssetBundle bundle, bool unloadAllLoadedObjects)
        {
            bundle.Unload(unloadAllLoadedObjects);
        }
    }
}
