/*
 * Release runs on the caller's MonoBehaviour and copies every file under streamingAssetsPath to
 * the same relative path in persistentDataPath, overwriting, with one frame per file. It notes
 * each copied .zip, then unpacks each one into its own folder, overwriting, and finally calls
 * done. The two progress fields can be polled each frame to show how far each phase has got.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine;

namespace Asset.Script.Update
{
    /// <summary>
    /// First install: copies the bundled StreamingAssets into persistent data, then unpacks the
    /// copied zips there.
    /// </summary>
    public class ReleaseStreamingAssets
    {
        // 0..100 while running, -1 when idle.
        public float ReleaseProgress = -1;
        public float DecompressionProgress = -1;

        /// <summary>
        /// No version.txt in persistent data means nothing was released yet.
        /// </summary>
        public bool IsFirstSetup
        {
            // This is the same file CheckVersion reads as the local version.
            get { return !File.Exists(Path.Combine(Application.persistentDataPath, "version.txt")); }
        }

        public void ReleaseAssets(MonoBehaviour mono, Action done)
        {
            mono.StartCoroutine(Release(done));
        }

        private IEnumerator Release(Action done)
        {
            string src = Application.streamingAssetsPath;
            string dst = Application.persistentDataPath;
            string[] files = Directory.GetFiles(src, "*", SearchOption.AllDirectories);
            List<string> zips = new List<string>();

            ReleaseProgress = 0;
            for (int i = 0; i < files.Length; i++)
            {
                string target = Path.Combine(dst, Path.GetRelativePath(src, files[i]));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(files[i], target, true);
                if (target.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
                {
                    zips.Add(target);
                }
                // With 4 files, progress reads 25, 50, 75 and 100 after each copy.
                ReleaseProgress = (i + 1) * 100f / files.Length;
                yield return null;
            }
            ReleaseProgress = -1;

            for (int i = 0; i < zips.Count; i++)
            {
                // Progress is set and a frame yielded before the blocking extraction, so it can be
                // shown first. With 2 zips it reads 0, then 50 after the first, 50 before the
                // second, and 100 after it.
                DecompressionProgress = i * 100f / zips.Count;
                yield return null;
                ZipFile.ExtractToDirectory(zips[i], Path.GetDirectoryName(zips[i]), true);
                DecompressionProgress = (i + 1) * 100f / zips.Count;
                yield return null;
            }
            DecompressionProgress = -1;

            done();
        }
    }
}
