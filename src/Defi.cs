/*
 * The add-on's constants: the debug switch, the web server's addresses, the files kept in the game
 * folder and the rich-presence texts.
 */
namespace TorleDor
{
    /// <summary>
    /// Every member is a compile-time constant, so each use takes its value when the code is built,
    /// and a change needs the callers rebuilt.
    /// </summary>
    internal static class Defi
    {
        internal const bool IsDebugEnabled = true;

        // Every address below leads to this server.
        internal const string SERVER_URL = "http://localhost:5757/";
        internal const string BackupUrl = SERVER_URL + "allowed_ips.json";
        internal const string VERSION_URL = SERVER_URL + "version.txt";
        /// <summary>
        /// DiscordLogger.SendErrorAsync posts its JSON body to this address.
        /// </summary>
        internal const string WEBHOOK_URL = SERVER_URL + "webhook";

        internal const string URL_API = SERVER_URL + "TorleDorAPI.dll";
        /// <summary>
        /// These paths start with a slash because they are appended directly to
        /// Directory.GetCurrentDirectory(), as JsonLoader.LoadButtons does with FIRST_FILE_PATH.
        /// </summary>
        internal const string API_CHECK_FILE = "/torledor/TorleDorAPI.dll";
        internal const string FIRST_FILE_URL = SERVER_URL + "buttons.json";
        /// <summary>
        /// When no file exists at this path, LoadButtons returns null and no buttons are read.
        /// </summary>
        internal const string FIRST_FILE_PATH = "/torledor/buttons.json";
        /// <summary>
        /// Each check constant equals its file path, so both names refer to the same file in the
        /// game folder.
        /// </summary>
        internal const string FIRST_CHECK_FILE = FIRST_FILE_PATH;
        internal const string SECOND_FILE_URL = SERVER_URL + "second.txt";
        internal const string SECOND_FILE_PATH = "/torledor/second.txt";
        internal const string SECOND_CHECK_FILE = SECOND_FILE_PATH;
        internal const string THIRD_FILE_URL = SERVER_URL + "third.txt";
        internal const string THIRD_FILE_PATH = "/torledor/third.txt";
        internal const string THIRD_CHECK_FILE = THIRD_FILE_PATH;

        internal const string CLIENT_ID = "000000000000000000";
        internal const string LARGE_IMAGE = "large";
        internal const string LARGE_IMAGE_TEXT = "TorleDor";
        internal const string SMALL_IMAGE = "small";
        internal const string SMALL_IMAGE_TEXT = "TorleDor";
        internal const string DETAILS = "In the main menu";
        internal const string STATE = "Playing";
        internal const string LABEL_BUTTON = "Website";
        internal const string URL_BUTTON = "https://example.org/";
        internal const string LABEL_BUTTON_OP = "Discord";
        internal const string URL_BUTTON_OP = "https://example.org/discord";
    }
}
