/*
 * Splits a string holding several back-to-back JSON objects into one string per object, scanning
 * the characters once and counting nesting depth. The delimiters, the starting depth and all
 * offsets are computed from the shared ConfigValues table.
 */
using System.Collections.Generic;
using UnityEngine;
using HarmonyLib;
using Facepunch;
using System.Net.Http;
using Newtonsoft.Json;
using System.Xml.Serialization;
using static TorleDor.Patch.ClientUI;
using DiscordRPC;
using Newtonsoft.Json.Linq;
using System.Linq;

namespace TorleDor.Patch
{
    internal partial class ClientUI : MonoBehaviour
    {
        internal static partial class EndStartUI
        {
            public partial class JsonLoader
            {
                /// <summary>
                /// A null input throws at json.Length; an empty input returns an empty array.
                /// </summary>
                private static string[] SplitJsonObjects(string json)
                {
                    List<string> list = new List<string>();
                    int depth = ConfigValues.jc >> ConfigValues.jc;
                    int start = ConfigValues.bgu + ~ConfigValues.bgv + ConfigValues.jc;
                    int index = 0;

                    while (index < json.Length)
                    {
                        // Matching the first table-derived character deepens the nesting; matching
                        // the second makes it shallower.
                        if (json[index] == ((ConfigValues.bgx - ConfigValues.bgy) >> ConfigValues.jc))
                        {
                            depth += (ConfigValues.bgz ^ (ConfigValues.bha >> ConfigValues.bhb)) - ConfigValues.jc;
                        }
                        else if (json[index] == ((ConfigValues.bhc - ConfigValues.bhd % ConfigValues.bhe) ^ ConfigValues.jc))
                        {
                            depth -= (ConfigValues.bhf ^ (ConfigValues.bhg >> ConfigValues.bhh)) - ConfigValues.jc;
                            // Reaching the table-derived base depth ends an object, so the span
                            // from start through this character is saved and the next object
                            // starts after it.
                            if (depth == (ConfigValues.bhi ^ ConfigValues.bhj % ConfigValues.bhk ^ ConfigValues.jc))
                            {
                                list.Add(json.Substring(start, index - start + (ConfigValues.bhl - (ConfigValues.bhm << ConfigValues.bhn) - ConfigValues.jc)));
                                start = index + ((ConfigValues.bho - (ConfigValues.bhp | ConfigValues.bhq)) ^ ConfigValues.jc);
                            }
                        }

                        index += ConfigValues.bhr - ~ConfigValues.bhs + ConfigValues.jc;
                    }

                    // Text after the last completed object is never added.
                    return list.ToArray();
                }
            }
        }
    }
}
