/*
 * The startup updater runs against a local HTTP ResourceServer and per-instance temporary folders
 * that are set as Application.streamingAssetsPath and persistentDataPath. The constructor writes
 * UpdateConfig.txt, holding the server root, and a bundled version.txt of 1.0.0. Run brings up
 * UpdateMgr and pumps frames until a condition holds or 5 s pass, recording each change of the
 * label text in m_Shown. A run counts as having reached the game when LuaClient's main state
 * differs from the one captured at construction. Dispose destroys the label and UpdateMgr objects,
 * clears isEditor, closes the server and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Asset.Script.Core;
using Asset.Script.Update;
using LuaInterface;
using UnityEngine;
using Xunit;

/// <summary>
/// The startup update against a local resource server, with temporary StreamingAssets and
/// persistent data folders.
/// </summary>
public class UpdateMgrTests : IDisposable
{
    /// <summary>A resource server on 127.0.0.1: serves Files by path, records what was asked.</summary>
    private class ResourceServer : IDisposable
    {
        /// <summary>
        /// Bodies keyed by request path without the leading slash. A test may add or remove entries
        /// to choose what the server has.
        /// </summary>
        public readonly Dictionary<string, string> Files = new Dictionary<string, string>();
        /// <summary>
        /// Filled by the server thread under a lock on the list, so a test can check that a file
        /// was never fetched.
        /// </summary>
        public readonly List<string> Requests = new List<string>();
        public readonly string Root;
        private readonly HttpListener m_Listener = new HttpListener();

        public ResourceServer()
        {
            Root = "http://127.0.0.1:" + FreePort() + "/";
            m_Listener.Prefixes.Add(Root);
            m_Listener.Start();
            // A background thread, so a listener still waiting in GetContext does not keep the
            // process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    // GetContext blocks until a request arrives. Once Dispose closes the listener
                    // it throws, and the thread ends.
                    ctx = m_Listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
                string body;
                lock (Requests)
                {
                    Requests.Add(path);
                }
                if (Files.TryGetValue(path, out body))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                else
                {
                    // Paths not in Files get 404 with an empty body. That is how
                    // FileTheServerLacksStopsTheUpdate makes a listed file unavailable.
                    ctx.Response.StatusCode = 404;
                }
                // Closing the response sends it. Without this the client would keep waiting for
                // the body.
                ctx.Response.Close();
            }
        }

        // version.txt, the files and md5list.txt as md5sum writes it.
        public void Publish(string version, Dictionary<string, string> files)
        {
            // The trailing newline matches the bundled version.txt written by the constructor.
            Files["version.txt"] = version + "\n";
            StringBuilder md5 = new StringBuilder();
            foreach (KeyValuePair<string, string> f in files)
            {
                Files[f.Key] = f.Value;
            }
            // The list is built over every entry already in Files, not only the files just passed
            // in, so version.txt is listed too. md5list.txt is added after the loop, so on a first
            // Publish it does not list itself.
            foreach (KeyValuePair<string, string> f in Files)
            {
                md5.Append(Md5(f.Value) + "  " + f.Key + "\n");
            }
            Files["md5list.txt"] = md5.ToString();
        }

        public void Dispose()
        {
            m_Listener.Close();
        }
    }

    /// <summary>
    /// A GUID folder per instance, so one run's files never mix with another's.
    /// </summary>
    private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "update-" + Guid.NewGuid().ToString("N"));
    private readonly string m_Assets;
    private readonly string m_Data;
    private readonly ResourceServer m_Server = new ResourceServer();
    private readonly List<string> m_Shown = new List<string>();
    /// <summary>
    /// Captured during field initialisation, before the updater can start a new main state.
    /// MainStateUp compares against this value.
    /// </summary>
    private readonly LuaState m_StateBefore = LuaClient.GetMainState();
    private UILabel m_Label;

    public UpdateMgrTests()
    {
        m_Assets = Path.Combine(m_Dir, "StreamingAssets");
        m_Data = Path.Combine(m_Dir, "persistent");
        Directory.CreateDirectory(m_Assets);
        Directory.CreateDirectory(m_Data);
        // The server root is the whole content of UpdateConfig.txt, plus a newline.
        File.WriteAllText(Path.Combine(m_Assets, "UpdateConfig.txt"), m_Server.Root + "\n");
        File.WriteAllText(Path.Combine(m_Assets, "version.txt"), "1.0.0\n");
        Application.streamingAssetsPath = m_Assets;
        Application.persistentDataPath = m_Data;
    }

    public void Dispose()
    {
        UnityEngine.Object.Destroy(m_Label.gameObject);
        UnityEngine.Object.Destroy(UpdateMgr.Instance.gameObject);
        Application.isEditor = false;
        m_Server.Dispose();
        Directory.Delete(m_Dir, true);
    }

    private static int FreePort()
    {
        // Port 0 lets the system choose a free port. The listener is stopped at once so that
        // HttpListener can bind the same number.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    private static string Md5(string text)
    {
        // Lowercase hex matches md5sum output, which is the format Publish writes.
        return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
    }

    private bool MainStateUp
    {
        get { return LuaClient.GetMainState() != m_StateBefore; }
    }

    // Starts UpdateMgr under a message label and runs frames until done() or 5 seconds.
    private void Run(Func<bool> done)
    {
        // Run creates the label itself. Dispose destroys m_Label, so a test that skips Run has to
        // set it.
        m_Label = new GameObject().AddComponent<UILabel>();
        UpdateMgr mgr = UpdateMgr.Instance;
        Stopwatch watch = Stopwatch.StartNew();
        while (!done() && watch.ElapsedMilliseconds < 5000)
        {
            Frame.Run(0.02f);
            // Only changes are recorded, so m_Shown is the series of distinct messages in the
            // order they appeared.
            if (m_Shown.Count == 0 || m_Shown[m_Shown.Count - 1] != m_Label.text)
            {
                m_Shown.Add(m_Label.text);
            }
            // The short sleep gives the server thread and the download time to progress between
            // frames.
            Thread.Sleep(5);
        }
    }

    private bool Showing(string part)
    {
        return m_Label.text != null && m_Label.text.Contains(part);
    }

    private void WriteData(string path, string text)
    {
        File.WriteAllText(Path.Combine(m_Data, path), text);
    }

    [Fact]
    public void EditorGoesStraightToInitialization()
    {
        // In the editor the updater goes straight to initialisation: no request reaches the server
        // and the label stays empty.
        Application.isEditor = true;
        Run(() => MainStateUp);
        Assert.True(MainStateUp);
        Assert.Empty(m_Server.Requests);
        Assert.Equal(string.Empty, m_Label.text);
    }

    [Fact]
    public void FirstInstallReleasesAndUnzipsThenStarts()
    {
        File.WriteAllText(Path.Combine(m_Assets, "a.txt"), "A");
        // The zip holds one file inside a folder. The later assertion shows it is extracted with
        // that folder into persistent data.
        using (ZipArchive zip = ZipFile.Open(Path.Combine(m_Assets, "pack.zip"), ZipArchiveMode.Create))
        {
            using (StreamWriter w = new StreamWriter(zip.CreateEntry("inner/b.txt").Open()))
            {
                w.Write("B");
            }
        }
        // The server publishes the same version as the bundle. After the release the versions
        // match, so md5list.txt is never requested.
        m_Server.Publish("1.0.0", new Dictionary<string, string>());

        Run(() => MainStateUp);

        Assert.True(MainStateUp);
        Assert.Equal("A", File.ReadAllText(Path.Combine(m_Data, "a.txt")));
        Assert.Equal("B", File.ReadAllText(Path.Combine(m_Data, "inner", "b.txt")));
        Assert.Equal("1.0.0", Singleton<CheckVersion>.Instance.LocalVersion());
        Assert.Contains(m_Shown, s => s.StartsWith("正在释放文件"));
        Assert.Contains("正在解压文件100%", m_Shown);
        Assert.DoesNotContain("md5list.txt", m_Server.Requests);
    }

    [Fact]
    public void UpdateDownloadsOnlyMissingOrChangedFiles()
    {
        WriteData("version.txt", "1.0.0\n");
        WriteData("same.txt", "same");
        WriteData("changed.txt", "old");
        // same.txt already has the published hash, so it is never requested. changed.txt and
        // missing.txt are fetched, and the local version becomes 1.0.1.
        m_Server.Publish("1.0.1", new Dictionary<string, string> { { "same.txt", "same" }, { "changed.txt", "new" }, { "missing.txt", "m" } });

        Run(() => MainStateUp);

        Assert.True(MainStateUp);
        Assert.Equal("1.0.1", Singleton<CheckVersion>.Instance.LocalVersion());
        Assert.Equal("new", File.ReadAllText(Path.Combine(m_Data, "changed.txt")));
        Assert.Equal("m", File.ReadAllText(Path.Combine(m_Data, "missing.txt")));
        Assert.DoesNotContain("same.txt", m_Server.Requests);
        Assert.Contains("正在加载配置33%", m_Shown);
    }

    [Fact]
    public void FileTheServerLacksStopsTheUpdate()
    {
        WriteData("version.txt", "1.0.0\n");
        m_Server.Publish("1.0.1", new Dictionary<string, string> { { "gone.txt", "g" } });
        // md5list.txt still lists gone.txt, but the server now answers 404 for it. The update
        // stops with a message, the local version stays 1.0.0 and Lua never starts.
        m_Server.Files.Remove("gone.txt");

        Run(() => Showing("更新配置出现异常"));

        Assert.Equal("更新配置出现异常，请检查您的网络", m_Label.text);
        Assert.False(MainStateUp);
        Assert.Equal("1.0.0", Singleton<CheckVersion>.Instance.LocalVersion());
    }

    [Fact]
    public void NoServerOrNewerMajorVersionStopWithMessage()
    {
        WriteData("version.txt", "1.0.0\n");
        // With the server closed the configuration fetch fails, and the message arrives wrapped in
        // NGUI colour markup.
        m_Server.Dispose();
        Run(() => Showing("获取配置失败"));
        Assert.Equal("[FF0707]获取配置失败，请检查您的网络[-]", m_Label.text);
        // The first manager and label are destroyed so that the next Run builds fresh ones against
        // the second server.
        UnityEngine.Object.Destroy(UpdateMgr.Instance.gameObject);
        UnityEngine.Object.Destroy(m_Label.gameObject);

        using (ResourceServer server = new ResourceServer())
        {
            // Server version 2.0.0 against local 1.0.0 ends in the underlined expired-version
            // message instead of a download.
            server.Publish("2.0.0", new Dictionary<string, string>());
            File.WriteAllText(Path.Combine(m_Assets, "UpdateConfig.txt"), server.Root);
            Run(() => Showing("版本已过期"));
        }
        Assert.Contains("[u]版本已过期，点击更新最新版本[/u]", m_Label.text);
        Assert.False(MainStateUp);
    }

    [Fact]
    public void FixWhileDownloadRunsReturnsFixing()
    {
        m_Server.Publish("1.0.1", new Dictionary<string, string> { { "x.txt", "x" } });
        Dictionary<string, string> md5list = new Dictionary<string, string> { { "x.txt", Md5("x") } };
        // m_Label is set here because Run is not used, and Dispose destroys it.
        m_Label = new GameObject().AddComponent<UILabel>();

        // The first call finds x.txt missing and starts a download. A second call while that
        // download runs reports Fixing rather than starting another.
        Assert.Equal(FixFile.State.NeedFix, Singleton<FixFile>.Instance.Fix(m_Server.Root, md5list));
        Assert.Equal(FixFile.State.Fixing, Singleton<FixFile>.Instance.Fix(m_Server.Root, md5list));
        Stopwatch watch = Stopwatch.StartNew();
        // Download stays non-null while the fetch is in progress, and frames must run for it to
        // finish.
        while (Singleton<FixFile>.Instance.Download != null && watch.ElapsedMilliseconds < 5000)
        {
            Frame.Run(0.02f);
        }
        // x.txt now matches its hash, so nothing needs fixing.
        Assert.Equal(FixFile.State.NoNeedFix, Singleton<FixFile>.Instance.Fix(m_Server.Root, md5list));
    }
}
