using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Collections.Generic;
using BepInEx;
using BepInEx.Unity.IL2CPP;
using UnityEngine;
using HarmonyLib;
using Newtonsoft.Json;
using DiscordRPC;
using TorleDor.Patch;
using TorleDor.UI;
using Facepunch.Models;

namespace TorleDor
{
    [BepInPlugin("torledor.ui.mod", "developer:Allalix product:TorleDor", "1.0.0")]
    public partial class ShockMod : BasePlugin
    {
        internal static Manifest Manifest = new();
        private readonly string version = "1.0.0";
        private string data;
        public static Harmony? HarmonyInstance;
        public static List<string>? AllowedIps = new List<string>();
        internal static ServerBrowserList? ServerBrowser;
        internal static string? BrowserFilter;

        static ShockMod()
        {
            LoadAllowedIpsFromServer();
        }

        public override void Load()
        {
            HarmonyInstance = new Harmony("torledor.ui.mod");
            HarmonyInstance.PatchAll();
            InitializeDiscordRPC();
            ConnectUI? conn = AddComponent<ConnectUI>();

            if (conn != null)
                UnityEngine.Object.DontDestroyOnLoad(conn.gameObject);
            AddComponent<UserAgreement>();

            StartMenu();
            CheckIsAPIDownloaded();
            CheckingUpdateAsync();
        }

        [Serializable]
        private class IpListWrapper
        {
            public string[] allowedIps;
        }

        private static async void LoadAllowedIpsFromServer()
        {
            try
            {
                using HttpClient httpClient = new HttpClient();
                string allowedIpsJson = await httpClient.GetStringAsync(Defi.BackupUrl);
                var wrapper = JsonConvert.DeserializeObject<IpListWrapper>(allowedIpsJson);
                if (wrapper != null && wrapper.allowedIps != null)
                {
                    AllowedIps = new List<string>(wrapper.allowedIps);
                }
            }
            catch (Exception)
            {
                AllowedIps = new List<string>()
                {
                    "203.0.113.10",
                    "203.0.113.11",
                    "203.0.113.12"
                };
            }
        }

        /// <summary>
        /// Start Widget, Binder and flicker detection
        /// </summary>
        private void StartMenu()
        {
            bool global = Defi.IsDebugEnabled;
            if(!global)return;
            UltimatePerfomance.Menu? Menu = AddComponent<UltimatePerfomance.Menu>();
            KeyBinder.Menu? Binder = AddComponent<KeyBinder.Menu>();
            KeyDetection? Detection = AddComponent<KeyDetection>();
            if(Menu!=null)
                UnityEngine.Object.DontDestroyOnLoad(Menu.gameObject);

            if(Binder!=null)
                UnityEngine.Object.DontDestroyOnLoad(Binder.gameObject);
           
            if(Detection!=null)
                UnityEngine.Object.DontDestroyOnLoad(Detection.gameObject);
        }
        #region CHECK API
        private void CheckIsAPIDownloaded()
        {
            string currentDirectory = Directory.GetCurrentDirectory();
            if (!File.Exists(currentDirectory + Defi.API_CHECK_FILE))
            {
                try
                {
                    using var wc = new WebClient();
                    wc.DownloadFile(Defi.URL_API, currentDirectory + Defi.API_CHECK_FILE);
                }
                catch (Exception)
                {
                }
            }

            if (!File.Exists(currentDirectory + Defi.FIRST_CHECK_FILE))
            {
                try
                {
                    using var wc = new WebClient();
                    wc.DownloadFile(Defi.FIRST_FILE_URL, currentDirectory + Defi.FIRST_FILE_PATH);
                }
                catch (Exception)
                {
                }
            }

            if (!File.Exists(currentDirectory + Defi.SECOND_CHECK_FILE))
            {
                try
                {
                    using var wc = new WebClient();
                    wc.DownloadFile(Defi.SECOND_FILE_URL, currentDirectory + Defi.SECOND_FILE_PATH);
                }
                catch (Exception)
                {
                }
            }

            if (!File.Exists(currentDirectory + Defi.THIRD_CHECK_FILE))
            {
                try
                {
                    using var wc = new WebClient();
                    wc.DownloadFile(Defi.THIRD_FILE_URL, currentDirectory + Defi.THIRD_FILE_PATH);
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion
        #region RPC
        private void InitializeDiscordRPC()
        {
            try
            {
                DiscordRPC discordRpc = new DiscordRPC(Defi.CLIENT_ID);
                RichPresence presence = new RichPresence()
                {
                    Timestamps = new Timestamps()
                    {
                        Start = DateTime.UtcNow
                    },
                    Assets = new Assets()
                    {
                        LargeImageKey = Defi.LARGE_IMAGE,
                        LargeImageText = Defi.LARGE_IMAGE_TEXT,
                        SmallImageKey = Defi.SMALL_IMAGE,
                        SmallImageText = Defi.SMALL_IMAGE_TEXT
                    },
                    Details = Defi.DETAILS,
                    Buttons = new Button[]
                    {
                        new()
                        {
                            Label = Defi.LABEL_BUTTON,
                            Url = Defi.URL_BUTTON
                        },
                        new()
                        {
                            Label = Defi.LABEL_BUTTON_OP,
                            Url = Defi.URL_BUTTON_OP
                        }
                    },
                    State = Defi.STATE
                };
                discordRpc.UpdatePresence(presence);
            }
            catch (Exception)
            {
            }
        }
        #endregion


    }
}
