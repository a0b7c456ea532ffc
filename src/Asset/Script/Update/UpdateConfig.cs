/*
 * Every property reads UpdateConfig.txt again on each access and appends a file name straight to
 * its trimmed text, so the root must end in "/" for the URLs to be well formed.
 */
using System.IO;
using UnityEngine;

namespace Asset.Script.Update
{
    /// <summary>
    /// Resource server addresses, from StreamingAssets/UpdateConfig.txt.
    /// </summary>
    public class UpdateConfig
    {
        public string ResServerRoot
        {
            get { return File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "UpdateConfig.txt")).Trim(); }
        }

        public string MD5Url
        {
            get { return ResServerRoot + "md5list.txt"; }
        }

        public string VersionUrl
        {
            get { return ResServerRoot + "version.txt"; }
        }
    }
}
