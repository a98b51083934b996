/*
 * Stand-in for the game's own classes that the add-on patches, reads or calls: the console system
 * and its command index, the ConVars, the bootstrap and menu video, the level-of-detail, camera,
 * sun and climate classes, and the extension methods on Transform. Methods that Harmony patches
 * are kept from inlining so the patches take.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Rendering;

public class ConsoleSystem
{
    public enum Option { Client, Server }

    public class Arg
    {
        private readonly string[] args;
        public string FullString { get; }
        public Arg(string fullString)
        {
            FullString = fullString;
            // Arguments are split on spaces only, so a quoted argument with spaces becomes several
            // arguments here. The game's console keeps quoted text as one argument.
            args = fullString.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        }

        // The arguments after the command name, from index 0.
        public int GetInt(int index, int def = 0) => index < args.Length && int.TryParse(args[index], out int v) ? v : def;
    }

    public class Command
    {
        public string Name, Parent, FullName;
        public bool AllowRunFromServer, Variable, Client;
        public Il2CppSystem.Action<Arg> Call;
    }

    public static class Index
    {
        public static class Client
        {
            public static readonly Dictionary<string, Command> Dict = new Dictionary<string, Command>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Initialize()
        {
            Client.Dict.Clear();
        }
    }

    // Runs a client command found by the line's first word; any other line goes to the server.
    public static string Run(Option options, string command, params object[] args)
    {
        // Run always returns null here, while the game's Run returns the command's reply text.
        string line = args == null || args.Length == 0 ? command : command + " " + string.Join(" ", args.Select(a => a?.ToString()));
        line = line.Trim();
        int space = line.IndexOf(' ');
        string name = space < 0 ? line : line.Substring(0, space);
        if (Index.Client.Dict.TryGetValue(name, out Command found))
        {
            found.Call.Invoke(new Arg(space < 0 ? "" : line.Substring(space + 1).Trim()));
            return null;
        }
        SendToServer(line);
        return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool SendToServer(string command)
    {
        StandIn.GameServer.Receive(command);
        return true;
    }
}

namespace ConVar
{
    public class Graphics
    {
        public static float uiscale = 1f, shadowdistance = 150f, drawdistance = 2500f, lodbias = 1f;
        public static bool waves = true, vm_fov_scale = true, vm_horizontal_flip, contactshadows = true, grassshadows = true;
        public static int shadowcascades = 4, shadowmode = 2, shadowquality = 2, shadowlights = 2, showtexeldensity, quality = 5, af = 16, shaderlod = 3, parallax = 1;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float EnforceShadowDistanceBounds(float distance) => Math.Clamp(distance, 40f, 400f);
    }

    public class Input { public static bool flipy; }
    public class instruments { public static bool processSustainPedal = true; }
    public class Particle { public static float quality = 100f; }
    public class Terrain { public static float quality = 100f; }
    public class Tree { public static float quality = 100f; public static int meshes = 100; }
    public class Water { public static int quality = 2, reflections = 2; }
    public class Mesh { public static float quality = 100f; }
    public class Decor { public static float quality = 100f; }
    public class Grass { public static bool displacement = true; public static float quality = 100f, quality01 = 1f; }
}

public class Bootstrap : MonoBehaviour
{
    public static readonly List<string> Statuses = new List<string>();

    /// <summary>
    /// Start is empty here. The game's Bootstrap starts its loading from it.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Start()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void LoadingUpdate(string status)
    {
        Statuses.Add(status);
    }
}

public class MenuBackgroundVideo : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ReadyVideo()
    {
    }
}

public class FoliageCell
{
    public float lod = 3f;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public float CalculateLOD() => lod;
}

public class CameraSettings : MonoBehaviour
{
    public Camera cam = new Camera();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Update()
    {
        cam.farClipPlane = ConVar.Graphics.drawdistance;
    }
}

public class LightLOD : MonoBehaviour
{
    public float appliedLight, appliedShadow;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLight(float lightIntensity, float shadowIntensity)
    {
        appliedLight = lightIntensity;
        appliedShadow = shadowIntensity;
    }
}

public class SunSettings : MonoBehaviour
{
    public Light light = new Light();
    public int updates;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Update()
    {
        light.shadows = LightShadows.Soft;
        updates++;
    }
}

public class TreeLOD
{
    public class State
    {
        public ShadowCastingMode shadowMode = ShadowCastingMode.On;
        public bool shown;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Show() => shown = true;
    }
}

public class MeshLOD
{
    public class State
    {
        public ShadowCastingMode shown = (ShadowCastingMode)(-1);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Show(ShadowCastingMode shadowMode) => shown = shadowMode;
    }
}

public class RendererLOD
{
    public class State
    {
        public ShadowCastingMode shadowMode = ShadowCastingMode.On;
        public bool shown;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Show() => shown = true;
    }
}

public class Climate
{
    public static float wind = 0.7f;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static float GetWind() => wind;
}

public class LocalizeText : MonoBehaviour
{
}

public class UIChatPopup : MonoBehaviour
{
    public ulong steamID;
}

public class ServerBrowserList
{
}

namespace Facepunch.Models
{
    public class Manifest
    {
    }
}

public static class TransformEx
{
    public static void SetActive(this Transform transform, bool active) => transform.gameObject.SetActive(active);

    public static void RemoveComponent<T>(this Transform transform) where T : Component
    {
        var component = transform.GetComponent<T>();
        if (component != null) UnityEngine.Object.Destroy(component);
    }
}

namespace TorleDor
{
    // Stand-in for the add-on's string table, which this source does not hold: an entry already
    // in the cache is returned, any other is stored as the placeholder "entry<N>" plus one
    // character that the caller trims.
    public static class ResourceDecryptor
    {
        public static string DecryptEntry(byte[] table, string[] cache, int index)
        {
            return cache[index] ??= $"entry{index}~";
        }
    }
}
