// The engine's part for a run on this machine: makes the scene's objects, runs frames at about 60
// a second and reads stdin, until stdin closes.
//   Player GameMain                                       the voice test screen
//   Player UpdateMgr [--editor] [--data DIR] [--lua FILE] the startup update
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using Asset.Script.Update;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Only the first argument picks the mode, and the two modes differ in what gets printed: UpdateMgr
/// mode prints its UILabel's text, and GameMain mode prints all of Frame.Labels.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Console.InputEncoding = System.Text.Encoding.UTF8;
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        string luaFile = null;
        UILabel label = null;
        if (args.Length > 0 && args[0] == "GameMain")
        {
            new GameObject().AddComponent<GameMain>();
        }
        else if (args.Length > 0 && args[0] == "UpdateMgr")
        {
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "--editor")
                {
                    Application.isEditor = true;
                }
                else if (args[i] == "--data" && i + 1 < args.Length)
                {
                    // The pre-increment consumes the value, so it is not read again as a flag; a
                    // trailing --data or --lua with no value, and any unknown argument, are
                    // skipped without an error.
                    Application.persistentDataPath = Path.GetFullPath(args[++i]);
                }
                else if (args[i] == "--lua" && i + 1 < args.Length)
                {
                    luaFile = Path.GetFullPath(args[++i]);
                }
            }
            label = new GameObject().AddComponent<UILabel>();
            UpdateMgr mgr = UpdateMgr.Instance;
        }
        else
        {
            Console.Error.WriteLine("usage: Player GameMain | Player UpdateMgr [--editor] [--data DIR] [--lua FILE]");
            // Exit code 2 tells a caller that the arguments were wrong, as opposed to 0 after a
            // normal run.
            return 2;
        }

        ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        bool closed = false;
        // Console.ReadLine blocks, so stdin is read on its own thread and the frame loop keeps
        // running between lines; marking it as a background thread keeps it from holding the
        // process open.
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Enqueue(line.Trim());
            }
            closed = true;
        });
        reader.IsBackground = true;
        reader.Start();

        string shown = null;
        // A click shows in the frame after its own, so one more frame follows the last click.
        bool clicked = false;
        // The loop ends only when stdin is closed, every queued line has been clicked, and the
        // frame after the last click has run.
        while (!closed || !lines.IsEmpty || clicked)
        {
            clicked = false;
            string line;
            // Every line queued since the last frame is clicked before that frame runs, so several
            // lines that arrive together share one Frame.Run.
            while (lines.TryDequeue(out line))
            {
                Frame.Click(line);
                clicked = true;
            }
            Frame.Run(1f / 60f);
            string text = label != null ? label.text : string.Join(Environment.NewLine, Frame.Labels);
            // Text is written only when it changes, so unchanged frames print nothing.
            if (text != shown)
            {
                shown = text;
                Console.WriteLine(text);
            }
            // The Lua file runs once, on the first frame after a main state exists; luaFile is
            // cleared even when DoFile throws, so a failing file is logged and not retried.
            if (luaFile != null && LuaClient.GetMainState() != null)
            {
                try
                {
                    LuaClient.GetMainState().DoFile(luaFile);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.Message);
                }
                luaFile = null;
            }
            // Frame.Run is always given 1/60 s whatever the real time, and this sleep holds the
            // real rate near 60 frames a second.
            Thread.Sleep(16);
        }
        Application.Quit();
        return 0;
    }
}
