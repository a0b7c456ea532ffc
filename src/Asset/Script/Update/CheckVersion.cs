/*
 * Check runs CheckAsync on the caller's MonoBehaviour: it fetches the text at UpdateConfig's
 * VersionUrl, checking the task once a frame, and compares it with the trimmed local version.txt,
 * then passes exactly one CheckState to the callback. GetMD5List is an enumerator the caller
 * starts itself. It turns md5sum output into a map from relative path to lower-case hash, which
 * FixFile checks against persistent data. If the MD5 request fails, the error is only logged and
 * the callback is never called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Asset.Script.Core;
using UnityEngine;

namespace Asset.Script.Update
{
    /// <summary>
    /// Compares the installed version with the resource server's, and reads the server's MD5 list.
    /// </summary>
    public class CheckVersion
    {
        public enum CheckState
        {
            NetworkError,
            NoUpdate,
            NeedUpdate,
            // A newer first version number: the installed program must be replaced.
            NeedResetup
        }

        private static readonly HttpClient _http = new HttpClient();

        public string LocalVersion()
        {
            string file = Path.Combine(Application.persistentDataPath, "version.txt");
            // A missing file gives the empty string, which Major reads as 0.
            return File.Exists(file) ? File.ReadAllText(file).Trim() : string.Empty;
        }

        public void Check(MonoBehaviour mono, Action<CheckState> callback)
        {
            mono.StartCoroutine(CheckAsync(callback));
        }

        private IEnumerator CheckAsync(Action<CheckState> callback)
        {
            Task<string> task = _http.GetStringAsync(Singleton<UpdateConfig>.Instance.VersionUrl);
            do
            {
                yield return null;
            } while (!task.IsCompleted);

            if (task.Status != TaskStatus.RanToCompletion)
            {
                Debug.LogError("获取版本失败：" + task.Exception.GetBaseException().Message);
                callback(CheckState.NetworkError);
                yield break;
            }
            string remote = task.Result.Trim();
            string local = LocalVersion();
            // The two strings are compared exactly, so "1.2" against "1.2.0" is NeedUpdate, and so
            // is a local version newer than the remote one.
            if (remote == local)
            {
                callback(CheckState.NoUpdate);
            }
            else if (Major(remote) > Major(local))
            {
                callback(CheckState.NeedResetup);
            }
            else
            {
                callback(CheckState.NeedUpdate);
            }
        }

        private static int Major(string version)
        {
            int major;
            // When the first part is not a number, TryParse leaves 0.
            int.TryParse(version.Split('.')[0], out major);
            return major;
        }

        /// <summary>
        /// Reads md5sum output from url into relative path → MD5.
        /// </summary>
        public IEnumerator GetMD5List(string url, Action<Dictionary<string, string>> callback)
        {
            Task<string> task = _http.GetStringAsync(url);
            do
            {
                yield return null;
            } while (!task.IsCompleted);

            if (task.Status != TaskStatus.RanToCompletion)
            {
                Debug.LogError("获取MD5列表失败：" + task.Exception.GetBaseException().Message);
                yield break;
            }
            Dictionary<string, string> md5list = new Dictionary<string, string>();
            foreach (string line in task.Result.Split('\n'))
            {
                // md5sum writes "<hash>  ./dir/a.txt". A split at the first space gives the hash
                // and " ./dir/a.txt", and trimming, dropping a '*' and dropping "./" leave the key
                // "dir/a.txt". Lines without a space, such as the empty last line, are skipped,
                // and a repeated path keeps its last hash.
                string[] parts = line.Trim().Split(new[] { ' ' }, 2);
                if (parts.Length == 2)
                {
                    string path = parts[1].Trim().TrimStart('*');
                    md5list[path.StartsWith("./") ? path.Substring(2) : path] = parts[0].ToLowerInvariant();
                }
            }
            callback(md5list);
        }
    }
}
