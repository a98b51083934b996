/*
 * Stand-in for the Discord client, which does not run here: it listens on the Unix socket
 * `discord-ipc-0` in a folder, answers the handshake with READY, answers each command with the
 * same cmd and nonce, answers a ping with a pong, and prints each activity it is sent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace StandIn
{
    public sealed class DiscordClient : IDisposable
    {
        private readonly Socket listener = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.Unspecified);
        public readonly List<string> Activities = new List<string>();

        public DiscordClient(string folder)
        {
            string path = Path.Combine(folder, "discord-ipc-0");
            File.Delete(path);
            listener.Bind(new UnixDomainSocketEndPoint(path));
            listener.Listen(8);
            new Thread(Accept) { IsBackground = true }.Start();
        }

        private void Accept()
        {
            while (true)
            {
                Socket connection;
                try { connection = listener.Accept(); }
                catch (Exception) { return; }
                new Thread(() => Serve(connection)) { IsBackground = true }.Start();
            }
        }

        private void Serve(Socket connection)
        {
            using var stream = new NetworkStream(connection, true);
            try
            {
                while (Read(stream, 8) is byte[] header)
                {
                    int opcode = BitConverter.ToInt32(header, 0);
                    string body = Encoding.UTF8.GetString(Read(stream, BitConverter.ToInt32(header, 4)) ?? Array.Empty<byte>());
                    // The handshake body is never read, so any client id gets READY with a fixed
                    // user. Discord checks the client id.
                    if (opcode == 0)
                        Write(stream, 1, "{\"cmd\":\"DISPATCH\",\"evt\":\"READY\",\"data\":{\"v\":1,\"config\":{\"cdn_host\":\"localhost\",\"api_endpoint\":\"//localhost/api\",\"environment\":\"production\"},\"user\":{\"id\":\"1\",\"username\":\"player\",\"discriminator\":\"0\",\"avatar\":null}}}");
                    else if (opcode == 1)
                        Write(stream, 1, Answer(body));
                    else if (opcode == 3)
                        Write(stream, 4, body);
                    else
                        return;
                }
            }
            catch (IOException) { }
        }

        // The answer to a command: the same cmd and nonce, with the activity as data.
        private string Answer(string body)
        {
            using var command = JsonDocument.Parse(body);
            var root = command.RootElement;
            string cmd = root.GetProperty("cmd").GetString();
            JsonElement? data = null;
            // Every command gets a success answer here, whatever cmd it names. Discord answers a
            // bad or unknown command with an error.
            if (root.TryGetProperty("args", out var args) && args.TryGetProperty("activity", out var activity))
            {
                data = activity;
                string line = activity.ValueKind == JsonValueKind.Null ? "activity cleared" : "activity: " + Describe(activity);
                lock (Activities) Activities.Add(line);
                Console.WriteLine($"[discord] {line}");
            }
            return JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["cmd"] = cmd,
                ["data"] = data,
                ["evt"] = null,
                ["nonce"] = root.TryGetProperty("nonce", out var nonce) ? nonce.GetString() : null
            });
        }

        private static string Describe(JsonElement activity)
        {
            string Text(string name) => activity.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";
            string buttons = activity.TryGetProperty("buttons", out var list) && list.ValueKind == JsonValueKind.Array
                ? string.Join(", ", list.EnumerateArray().Select(b => b.GetProperty("label").GetString()))
                : "none";
            return $"details \"{Text("details")}\", state \"{Text("state")}\", buttons {buttons}";
        }

        private static byte[] Read(Stream stream, int count)
        {
            var buffer = new byte[count];
            for (int read = 0, n; read < count; read += n)
                if ((n = stream.Read(buffer, read, count - read)) == 0) return null;
            return buffer;
        }

        private static void Write(Stream stream, int opcode, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            stream.Write(BitConverter.GetBytes(opcode).Concat(BitConverter.GetBytes(bytes.Length)).Concat(bytes).ToArray());
        }

        public void Dispose() => listener.Close();
    }
}
