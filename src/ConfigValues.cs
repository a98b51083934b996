/*
 * The shared table of integers that the add-on's expressions are built from, the pass-through
 * helpers boi/boj/boo/bop, and the string table bnu with its cache bnt that
 * ResourceDecryptor.DecryptEntry reads and fills.
 */
namespace TorleDor
{
    internal static class ConfigValues
    {
        // The string table and the cache of its decoded entries, one slot an entry.
        internal static readonly byte[] bnu = new byte[0];
        internal static readonly string[] bnt = new string[520];

        internal static int jc = 0;
        internal static int SaveOnInit = 1;
        // CreateTab: worldPositionStays false.
        internal static int ParentOffset = 2, ParentMask = 4, ParentShift = 1;

        // Menu.OptimizeSetting: the low-quality profile.
        internal static int ajs = -1, ajt = 5, aju = 4, ajv = -4, ajw = 3, ajx = -3, ajy = 1, ajz = 2;
        internal static int aka = 2, akb = 8, akc = 2, akd = 1, ake = -1, akf = 4, akg = 2, akh = 1;
        internal static int aki = 6, akj = 6, akk = 3, akl = 1, akm = 2, akn = -2, ako = 8, akp = 2;
        internal static int akq = 1, akr = 4, aks = 2, akt = 2, aku = -2, akv = 4, akw = 3;
        // Waves and the view-model flags follow their options.
        internal static int akx = 3, aky = 2, akz = 5, ala = 4;
        // Menu.UpdateShadows: distance 40 when optimising, none when shadows are off.
        internal static int alb = 1, alc = 2, ald = 1, ale = 2, alf = -3;
        internal static int alg = 5, alh = 1, ali = 2, alj = 3, alk = 1, all = 1, alm = 2, aln = -2, alo = -3, alp = 1, alq = 2;
        internal static int alr = -3, als = 1, alt = 2, alu = 4, alv = 1, alw = 2, alx = 3, aly = -3, alz = -2, ama = 8, amb = 2;
        // Settings defaults: waves and view-model FOV scale on, the rest off.
        internal static int amc = 2, amd = 1, ame = 1, amf = 0, amg = 4, amh = 1, ami = 2, amj = 2, amk = 8, aml = 2;
        internal static int amm = -4, amn = 1, amo = 2, amp = 2, amq = 1, amr = 2, ams = -6, amt = 5;
        // UserAgreement.CreateTitle: local placement, centred text.
        internal static int bbo = 0, bce = 2, bcf = 1, bcg = 9, bch = 514;
        // AssetBundleManager.Unload keeps loaded assets.
        internal static int bdq = 1, bdr = 5, bds = 4;
        // ClientUI.ConsoleSystemPatch: one argument each, at index 0.
        internal static int bei = 3, bej = 8, bek = 2, bel = -2, bem = 5, ben = 3, beo = 6, bep = 7;
        // PatchChatPopup hides the four children.
        internal static int bex = 5, bey = -5;
        // CreateKeyBindTab and CreateBoostTab.
        internal static int bfg = 2, bfh = -2, bfi = 3, bfj = 7, bfk = 4, bfq = 7, bfr = 2, bfs = 8, bft = 2;
        // SplitJsonObjects: start 0, '{' and '}', steps of 1, base depth 0.
        internal static int bgu = 5, bgv = 4, bgx = 200, bgy = 77, bgz = 3, bha = 4, bhb = 1, bhc = 128, bhd = 11, bhe = 4;
        internal static int bhf = 5, bhg = 16, bhh = 2, bhi = 3, bhj = 7, bhk = 4, bhl = 9, bhm = 2, bhn = 2;
        internal static int bho = 7, bhp = 2, bhq = 4, bhr = 2, bhs = -2;

        internal static int boi(int value) => value;
        internal static int boj(int value) => value;
        internal static int boo(int value) => value;
        internal static int bop(int value) => value;
    }

    internal static class StringTrimmer
    {
        internal static string TrimLastChar(string value) => value.Substring(0, value.Length - 1);
    }

    internal static class StringHasher
    {
        // 32-bit FNV-1a over the string's chars, as C# computes it for string switches.
        internal static uint ComputeStringHash(string s)
        {
            uint hash = 2166136261;
            foreach (char c in s)
                hash = (c ^ hash) * 16777619;
            return hash;
        }
    }
}
