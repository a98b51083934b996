/*
 * Returns the current ConVar.Graphics.uiscale value, read fresh on every call.
 */
using UnityEngine;

namespace TorleDor.Patch
{
    class Scale
    {
        public static float getMyScale()
        {
            return ConVar.Graphics.uiscale;
        }
    }
}
