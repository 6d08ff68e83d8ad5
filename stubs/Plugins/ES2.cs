// Stand-in for the Easy Save 2 plug-in (ES2, ES2Writer, ES2Reader, ES2Types): tagged values in one file per path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using ES2Types;

namespace ES2Types
{
    // "file?encrypt=true&password=..." as ES2 reads it; relative files live under Application.persistentDataPath.
    public class ES2Path
    {
        public string file;
        public string password;

        public ES2Path(string path)
        {
            int q = path.IndexOf('?');
            file = q < 0 ? path : path.Substring(0, q);
            if (!Path.IsPathRooted(file)) file = Path.Combine(UnityEngine.Application.persistentDataPath, file);
            if (q < 0) return;
            var args = new Dictionary<string, string>();
            foreach (string pair in path.Substring(q + 1).Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0) args[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1));
            }
            if (args.TryGetValue("encrypt", out string enc) && enc == "true") args.TryGetValue("password", out password);
        }

        public JsonObject ReadTags()
        {
            byte[] data = File.ReadAllBytes(file);
            if (password != null) data = Crypt(data, false);
            return (JsonObject)JsonNode.Parse(Encoding.UTF8.GetString(data));
        }

        public void WriteTags(JsonObject tags)
        {
            // The file holds JSON text, encrypted when a password is given. Easy Save 2 writes its
            // own binary format, so files from the plug-in cannot be read here.
            byte[] data = Encoding.UTF8.GetBytes(tags.ToJsonString());
            if (password != null) data = Crypt(data, true);
            string dir = Path.GetDirectoryName(file);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllBytes(file, data);
        }

        // AES-CBC, key from the password (PBKDF2); the file holds salt(16) + iv(16) + ciphertext.
        byte[] Crypt(byte[] data, bool encrypt)
        {
            byte[] salt = encrypt ? RandomNumberGenerator.GetBytes(16) : data[..16];
            using (Aes aes = Aes.Create())
            {
                aes.Key = Rfc2898DeriveBytes.Pbkdf2(password, salt, 10000, HashAlgorithmName.SHA256, 32);
                if (!encrypt) return aes.DecryptCbc(data[32..], data[16..32]);
                byte[] iv = RandomNumberGenerator.GetBytes(16);
                return [.. salt, .. iv, .. aes.EncryptCbc(data, iv)];
            }
        }
    }
}

public static class ES2
{
    public static bool Exists(string path) { return File.Exists(new ES2Path(path).file); }
}

public class ES2Writer : IDisposable
{
    readonly ES2Path m_path;
    readonly JsonObject m_tags = new JsonObject();

    ES2Writer(string path) { m_path = new ES2Path(path); }

    public static ES2Writer Create(string path) { return new ES2Writer(path); }

    public void Write<T>(T param, string tag) { m_tags[tag] = JsonSerializer.SerializeToNode(param); }

    // Without checkForOverwrite (the game's only use) the file holds just the tags written here.
    public void Save(bool checkForOverwrite) { m_path.WriteTags(m_tags); }

    /// <summary>
    /// Empty here, since nothing stays open between calls. The plug-in's Dispose closes its file
    /// stream.
    /// </summary>
    public void Dispose() { }
}

public class ES2Reader : IDisposable
{
    readonly JsonObject m_tags;

    ES2Reader(string path) { m_tags = new ES2Path(path).ReadTags(); }

    public static ES2Reader Create(string path) { return new ES2Reader(path); }

    public T Read<T>(string tag)
    {
        if (!m_tags.TryGetPropertyValue(tag, out JsonNode node)) throw new KeyNotFoundException("ES2: no tag '" + tag + "'");
        return node == null ? default : node.Deserialize<T>();
    }

    public void Dispose() { }
}
