/*
 * Fetches each url in list order through one shared HttpClient, checking the task once a frame
 * from a coroutine, then writes the bytes to the paired file and creates its folders as needed.
 * After each write it raises CurProgress and calls m_OnSuccess. The first failed or cancelled
 * request logs an error, destroys the component's GameObject, calls m_OnFailed and stops, so later
 * pairs are never requested. When every pair has succeeded, it destroys the object and calls
 * m_OnAllSuccess with the last pair.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace Asset.Script.Net
{
    /// <summary>
    /// Downloads (url, file) pairs over HTTP one after another, raising its events on the frame;
    /// stops at the first failure.
    /// </summary>
    public class Download : MonoBehaviour
    {
        private static readonly HttpClient _http = new HttpClient();

        // Each gets (url, destination file).
        public Action<string, string> m_OnSuccess;
        public Action<string, string> m_OnFailed;
        public Action<string, string> m_OnAllSuccess;

        /// <summary>
        /// Counts files written so far, from 0 up to Total; Begin sets Total before the first
        /// request.
        /// </summary>
        public int CurProgress { get; private set; }
        public int Total { get; private set; }

        public void Begin(List<KeyValuePair<string, string>> files)
        {
            Total = files.Count;
            StartCoroutine(Run(files));
        }

        private IEnumerator Run(List<KeyValuePair<string, string>> files)
        {
            string url = null;
            string dest = null;
            foreach (KeyValuePair<string, string> file in files)
            {
                url = file.Key;
                dest = file.Value;
                Task<byte[]> task = _http.GetByteArrayAsync(url);
                // The do-while always yields at least one frame, even when the task finished at
                // once.
                do
                {
                    yield return null;
                } while (!task.IsCompleted);

                if (task.Status != TaskStatus.RanToCompletion)
                {
                    Debug.LogError("下载失败：" + url + " " + task.Exception.GetBaseException().Message);
                    // Unity destroys the object only at the end of the frame, so the callback
                    // below still runs.
                    Destroy(gameObject);
                    if (m_OnFailed != null)
                    {
                        m_OnFailed(url, dest);
                    }
                    yield break;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(dest));
                File.WriteAllBytes(dest, task.Result);
                CurProgress++;
                if (m_OnSuccess != null)
                {
                    m_OnSuccess(url, dest);
                }
            }
            Destroy(gameObject);
            if (m_OnAllSuccess != null)
            {
                // With an empty list, url and dest are still null here and Total is 0.
                m_OnAllSuccess(url, dest);
            }
        }
    }
}
