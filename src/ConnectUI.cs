/*
 * The component that ShockMod.Load adds and keeps across scenes.
 */
using UnityEngine;

namespace TorleDor
{
    internal class ConnectUI : MonoBehaviour
    {
    }
}
