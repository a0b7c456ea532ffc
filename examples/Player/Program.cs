// The engine's part for a run on this machine: makes the scene's objects, runs frames at about 60
// a second and reads stdin, until stdin closes.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length == 0 || args[0] != "GameMain")
        {
            Console.Error.WriteLine("usage: Player GameMain");
            return 2;
        }
        Console.InputEncoding = System.Text.Encoding.UTF8;
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        new GameObject().AddComponent<GameMain>();

        ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        bool closed = false;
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
        while (!closed || !lines.IsEmpty)
        {
            string line;
            while (lines.TryDequeue(out line))
            {
                Frame.Click(line);
            }
            Frame.Run(1f / 60f);
            string labels = string.Join(Environment.NewLine, Frame.Labels);
            if (labels != shown)
            {
                shown = labels;
                Console.WriteLine(labels);
            }
            Thread.Sleep(16);
        }
        Application.Quit();
        return 0;
    }
}
