using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using Asset.Script.Net;
using UnityEngine;

namespace Asset.Script.Update
{
    /// <summary>
    /// Downloads the files in persistent data that are missing or whose MD5 differs from the
    /// server's list.
    /// </summary>
    public class FixFile
    {
        public enum State
        {
            Fixing,
            NeedFix,
            NoNeedFix
        }

        // The running download; it destroys itself when done, and then equals null.
        public Download Download { get; private set; }

        public State Fix(string root, Dictionary<string, string> md5list)
        {
            if (Download != null)
            {
                return State.Fixing;
            }
            List<KeyValuePair<string, string>> files = new List<KeyValuePair<string, string>>();
            foreach (KeyValuePair<string, string> item in md5list)
            {
                string dest = Path.Combine(Application.persistentDataPath, item.Key);
                if (!File.Exists(dest) || MD5Of(dest) != item.Value)
                {
                    files.Add(new KeyValuePair<string, string>(root + item.Key, dest));
                }
            }
            if (files.Count == 0)
            {
                return State.NoNeedFix;
            }
            // The version file goes last: the local version changes only once every other file is in place.
            int version = files.FindIndex(f => f.Key == root + "version.txt");
            if (version >= 0)
            {
                files.Add(files[version]);
                files.RemoveAt(version);
            }
            GameObject go = new GameObject();
            go.name = typeof(Download).Name;
            Download = go.AddComponent<Download>();
            Download.Begin(files);
            return State.NeedFix;
        }

        private static string MD5Of(string file)
        {
            using (FileStream stream = File.OpenRead(file))
            {
                return System.Convert.ToHexString(MD5.HashData(stream)).ToLowerInvariant();
            }
        }
    }
}
