/*
 * Hooks the console index's Initialize so the add-on's own commands are added once the game's
 * setup has run.
 */
using TorleDor.UltimatePerfomance;

namespace TorleDor.Patch
{
    internal class CommandsPatch
    {
        [HarmonyLib.HarmonyPatch(typeof(ConsoleSystem.Index), "Initialize")]
        internal static class ConsoleSystemIndexPatch
        {
            [HarmonyLib.HarmonyPrefix]
            public static void Prefix()
            {
            }
            [HarmonyLib.HarmonyPostfix]
            public static void Postfix()
            {
                // Runs as a Harmony postfix, after Initialize has finished.
                Commands.AddCommands();
            }
        }
    }
}
