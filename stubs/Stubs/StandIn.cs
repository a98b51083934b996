/*
 * Stand-in game program parts: the game's server (prints what the client sends), the add-on's web
 * server, the loader's chainloader, and the game's start and frame loop with the few words a
 * headless run needs for keyboard and mouse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using BepInEx;
using BepInEx.Unity.IL2CPP;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;

namespace StandIn
{
    public static class GameServer
    {
        public static readonly List<string> Received = new List<string>();

        public static void Receive(string line)
        {
            lock (Received) Received.Add(line);
            Console.WriteLine($"[server] {line}");
        }
    }

    // Serves the files of its data folder by name and prints each webhook POST it gets.
    public sealed class WebServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string dataDir;
        public readonly List<string> Webhooks = new List<string>();
        public readonly List<string> Requests = new List<string>();

        public WebServer(string prefix, string dataDir)
        {
            this.dataDir = dataDir;
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                string name = context.Request.Url.AbsolutePath.Trim('/');
                lock (Requests) Requests.Add($"{context.Request.HttpMethod} /{name}");
                if (context.Request.HttpMethod == "POST" && name == "webhook")
                {
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    lock (Webhooks) Webhooks.Add(body);
                    Console.WriteLine($"[web] webhook {body}");
                    context.Response.StatusCode = 204;
                }
                else
                {
                    string path = Path.Combine(dataDir, name);
                    if (name.Length > 0 && !name.Contains("..") && File.Exists(path))
                    {
                        byte[] bytes = File.ReadAllBytes(path);
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    }
                    else
                        context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }

        public void Dispose() => listener.Close();
    }

    public static class Chainloader
    {
        // Finds the BepInPlugin class, creates it and calls Load, as the loader does; a Load that
        // throws is logged and the game goes on.
        public static BasePlugin LoadPlugin(Assembly assembly)
        {
            // Only the first such class in the one given assembly is loaded, with no dependency,
            // process or version checks. BepInEx's chainloader scans every assembly in its plugins
            // folder and orders plugins by their dependencies.
            Type type = assembly.GetTypes().First(t => t.IsSubclassOf(typeof(BasePlugin)) && t.GetCustomAttribute<BepInPlugin>() != null);
            var info = type.GetCustomAttribute<BepInPlugin>();
            var plugin = (BasePlugin)Activator.CreateInstance(type);
            try { plugin.Load(); }
            catch (Exception e) { new BepInEx.Logging.ManualLogSource("BepInEx").LogError($"Error loading [{info.Name} {info.Version}]: {e}"); }
            return plugin;
        }
    }

    public static class Game
    {
        public const string ServerPrefix = "http://localhost:5757/";
        public static GameObject Menu, World;
        public static DiscordClient Discord;
        private static string rendered = "";

        // Lays out a game folder and points the engine and loader at it.
        public static void Setup(string folder)
        {
            folder = Path.GetFullPath(folder);
            Directory.CreateDirectory(Path.Combine(folder, "BepInEx", "config"));
            Directory.CreateDirectory(Path.Combine(folder, "torledor"));
            string data = Path.Combine(folder, "Game_Data");
            Directory.CreateDirectory(data);
            foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "gamedata")))
                File.Copy(file, Path.Combine(data, Path.GetFileName(file)), true);
            Directory.SetCurrentDirectory(folder);
            Paths.ConfigPath = Path.Combine(folder, "BepInEx", "config");
            Application.dataPath = data;
            PlayerPrefs.FilePath = Path.Combine(folder, "playerprefs.txt");
            PlayerPrefs.Reload();
            Environment.SetEnvironmentVariable("XDG_RUNTIME_DIR", folder);
            Discord?.Dispose();
            Discord = new DiscordClient(folder);
        }

        // The game's start: bootstrap, loading statuses, console index, main menu, menu video.
        public static void PlayStart()
        {
            var bootstrap = new GameObject("Bootstrap");
            var canvas = new GameObject("BootstrapCanvas");
            canvas.transform.SetParent(bootstrap.transform, false);
            canvas.AddComponent<CanvasGroup>();
            bootstrap.AddComponent<Bootstrap>();
            foreach (var status in new[] { "Loading game...", "Loading Bundles", "Loading Prefabs", "Loading Server List" })
                global::Bootstrap.LoadingUpdate(status);
            ConsoleSystem.Index.Initialize();
            Menu = BuildMenu();
            var video = Menu.AddComponent<MenuBackgroundVideo>();
            video.ReadyVideo();
        }

        private static GameObject Make(string path, Transform parent = null)
        {
            Transform current = parent;
            GameObject made = null;
            foreach (string part in path.Split('/'))
            {
                made = current?.Find(part)?.gameObject;
                if (made == null)
                {
                    made = new GameObject(part);
                    if (current != null) made.transform.SetParent(current, false);
                }
                current = made.transform;
            }
            return made;
        }

        private static GameObject Label(string path, Transform parent, string text, bool localized = false)
        {
            var go = Make(path, parent);
            go.AddComponent<TextMeshProUGUI>().text = text;
            if (localized) go.AddComponent<LocalizeText>();
            return go;
        }

        // The main-menu objects the add-on looks up; the hidden names are the string table's
        // placeholders.
        private static GameObject BuildMenu()
        {
            var overlay = Make("Canvas/TorleDorParentObj/UIPanelStartup/MainBG/FadeOut_OverlayImageAlpha");
            var join = Make("LargeButtonRows1/IMGUI_Button - Join Official", overlay.transform);
            join.AddComponent<Button>().onClick.AddListener((Action)(() => ConsoleSystem.Run(ConsoleSystem.Option.Client, "client.connect")));
            Label("ButtonContainer/ButtonText", join.transform, "Join Official");
            Make("ChatParent", overlay.transform).AddComponent<UIChatPopup>().steamID = 76561190000000001;

            var root = Make("entry361");
            for (int i = 357; i <= 360; i++) Make($"entry{i}", root.transform);

            foreach (string tab in new[] { "entry492", "Key Bind" })
                Label("entry518", Make(tab).transform, tab, true);
            Make("entry519");

            var options = Make("entry495");
            Label("entry497", options.transform, "Options", true);
            for (int i = 500; i <= 504; i++) Make($"entry{i}", options.transform);
            foreach (int row in new[] { 505, 508, 511, 514 }) Label("Label", Make($"entry{row}", options.transform).transform, "Option");
            Make("entry517");

            var tab1 = Make("/UI/Overlay/UI.UltimatePerfomance/Tabs/Container/Tab1".TrimStart('/'));
            Label("Scroll View", tab1.transform, "Scroll", true);
            Label("Nav/ScrollNavView", tab1.transform, "Nav", true);
            for (int i = 386; i <= 457; i++) Make($"entry{i}", tab1.transform);
            var keySettings = Label("Scroll View/Viewport/win_hud_keysettings (2)", tab1.transform, "Key settings", true);
            foreach (string row in new[] { "Edit Bind (7)", "Edit Bind (12)" }) Label("Label", Make("ScrollView/Content/" + row, keySettings.transform).transform, row);
            foreach (int row in new[] { 459, 462, 465, 468, 472, 475, 479 }) Label("Label", Make($"entry{row}", tab1.transform).transform, "Bind");
            Make("entry482");

            World = new GameObject("World");
            World.AddComponent<CameraSettings>();
            World.AddComponent<SunSettings>();
            World.AddComponent<LightLOD>();
            return new GameObject("MenuBackground");
        }

        // One frame: keys pressed since the last frame are down now; every active behaviour updates.
        public static void Frame()
        {
            Input.down = new HashSet<KeyCode>(Input.pending);
            Input.pending.Clear();
            Time.frameCount++;
            Time.time += Time.deltaTime;
            foreach (var behaviour in GameObject.roots.ToList().Where(r => r.activeInHierarchy).SelectMany(r => r.GetAll<MonoBehaviour>()).ToList())
            {
                if (behaviour.destroyed || !behaviour.enabled || !behaviour.gameObject.activeInHierarchy) continue;
                // Each frame here calls only Update and due invokes. Unity also calls LateUpdate
                // on behaviours after every Update of the frame.
                behaviour.Call("Update");
                foreach (var due in behaviour.invokes.Where(i => i.at <= Time.time).ToList())
                {
                    behaviour.invokes.Remove(due);
                    behaviour.Call(due.method);
                }
            }
            Input.down.Clear();
            Render();
        }

        // The calls the game makes each frame while it renders the World, and what they gave.
        private static void Render()
        {
            if (World == null) return;
            var light = World.GetComponent<LightLOD>();
            light.UpdateLight(1f, 1f);
            var tree = new TreeLOD.State();
            tree.Show();
            var mesh = new MeshLOD.State();
            mesh.Show(ShadowCastingMode.On);
            var renderer = new RendererLOD.State();
            renderer.Show();
            string Shown(ShadowCastingMode mode, bool shown) => $"shadows {mode}, {(shown ? "shown" : "not shown")}";
            rendered = $"camera far clip {World.GetComponent<CameraSettings>().cam.farClipPlane}; sun shadows {World.GetComponent<SunSettings>().light.shadows}; " +
                $"foliage LOD {new FoliageCell().CalculateLOD()}; light {light.appliedLight}, shadow {light.appliedShadow}; tree {Shown(tree.shadowMode, tree.shown)}; " +
                $"mesh {(mesh.shown == (ShadowCastingMode)(-1) ? "not shown" : Shown(mesh.shown, true))}; renderer {Shown(renderer.shadowMode, renderer.shown)}; " +
                $"shadow distance {ConVar.Graphics.EnforceShadowDistanceBounds(ConVar.Graphics.shadowdistance)}; wind {Climate.GetWind()}";
        }

        // A line naming a ConVar ("graphics.drawdistance") prints its value, as the game's console does.
        private static bool PrintConVar(string line)
        {
            string[] parts = line.Split('.');
            var type = parts.Length == 2 ? typeof(ConVar.Graphics).Assembly.GetTypes().FirstOrDefault(t => t.Namespace == "ConVar" && t.Name.Equals(parts[0], StringComparison.OrdinalIgnoreCase)) : null;
            var field = type?.GetField(parts[1], BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (field == null) return false;
            Console.WriteLine($"{line}: \"{field.GetValue(null)}\"");
            return true;
        }

        public static void PressKey(KeyCode key) => Input.pending.Add(key);

        // Clicks the button or toggle on the object at that path.
        public static bool Click(string path)
        {
            var go = GameObject.Find(path);
            if (go == null) return false;
            var toggle = go.GetComponentInChildren<Toggle>();
            if (toggle != null) { toggle.isOn = !toggle.isOn; return true; }
            var button = go.GetComponentInChildren<Button>();
            if (button == null) return false;
            // The click goes straight to onClick, so a button that is not interactable, or is
            // blocked by a CanvasGroup, still fires here. A Unity pointer click does not reach
            // onClick in those cases.
            button.onClick.Invoke();
            return true;
        }

        // Types into the input field on the object at that path and ends the edit.
        public static bool Type(string path, string text)
        {
            var input = GameObject.Find(path)?.GetComponentInChildren<TMP_InputField>();
            if (input == null) return false;
            input.text = text;
            input.onEndEdit.Invoke(text);
            return true;
        }

        public static string Scene()
        {
            var sb = new StringBuilder();
            void Print(Transform t, int depth)
            {
                var go = t.gameObject;
                string text = string.Join(", ", go.components.Select(c => c switch
                {
                    TMP_Text tmp => $"TMP \"{tmp.text}\"",
                    Text label => $"Text \"{label.text}\"",
                    Image image => image.sprite == null ? "Image (no sprite)" : $"Image {image.sprite.name}",
                    CanvasGroup g => $"CanvasGroup alpha {g.alpha} interactable {g.interactable} blocksRaycasts {g.blocksRaycasts}",
                    Toggle tg => $"Toggle {(tg.isOn ? "on" : "off")}",
                    _ => c.GetType().Name
                }));
                sb.AppendLine($"{new string(' ', depth * 2)}{go.name}{(go.activeSelf ? "" : " (inactive)")}{(text.Length > 0 ? " [" + text + "]" : "")}{(go == World ? " " + rendered : "")}");
                foreach (var child in t.children) Print(child, depth + 1);
            }
            foreach (var root in GameObject.roots.ToList()) Print(root.transform, 0);
            return sb.ToString();
        }

        // One stdin line, then one frame: press KEY, click PATH, type PATH TEXT, scene, loading TEXT,
        // or a console command.
        public static void RunLine(string line)
        {
            string[] words = line.Trim().Split(' ', 2);
            switch (words[0])
            {
                case "press" when words.Length > 1 && Enum.TryParse(words[1], true, out KeyCode key):
                    PressKey(key);
                    break;
                case "click" when words.Length > 1:
                    if (!Click(words[1])) Console.WriteLine($"no button at {words[1]}");
                    break;
                case "type" when words.Length > 1 && words[1].Contains(' '):
                    int split = words[1].LastIndexOf(' ');
                    if (!Type(words[1].Substring(0, split), words[1].Substring(split + 1))) Console.WriteLine($"no input field at {words[1].Substring(0, split)}");
                    break;
                case "scene":
                    Console.Write(Scene());
                    break;
                case "loading" when words.Length > 1:
                    global::Bootstrap.LoadingUpdate(words[1]);
                    break;
                default:
                    if (line.Trim().Length > 0 && !PrintConVar(line.Trim())) ConsoleSystem.Run(ConsoleSystem.Option.Client, line.Trim());
                    break;
            }
            Frame();
        }
    }
}
