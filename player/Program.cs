// The start: it does the host's part that Unity does. It builds the startup scene (one object holding
// VersionCheck, then Check), builds each scene that Application.LoadLevel names, and runs about 60 frames a second
// until Application.Quit. Typed lines: `key <KeyCode>` (that key is down in the next frame), `type <object>
// <text>` (sets that object's InputField), `click <name>` (in the next frame the GUI button with that label is
// pressed, and each component's public method of that name is called, as a UI Button would).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        var lines = new ConcurrentQueue<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                lines.Enqueue(line);
        }) { IsBackground = true }.Start();
        PlayerLoop.Build = Scenes.Build;
        PlayerLoop.Load(Scenes.Startup);
        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        while (!PlayerLoop.quit)
        {
            Thread.Sleep(16);
            while (lines.TryDequeue(out string line))
                Command(line);
            double now = clock.Elapsed.TotalSeconds;
            PlayerLoop.Frame((float)(now - last));
            last = now;
        }
        // As the Unity player does, quitting ends the process with the threads that are still running.
        Environment.Exit(0);
    }

    static void Command(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2);
        string rest = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "key":
                if (Enum.TryParse(rest, out KeyCode key))
                {
                    PlayerLoop.keys.Add(key);
                    return;
                }
                break;
            case "type":
                string[] typed = rest.Split(new[] { ' ' }, 2);
                InputField field = PlayerLoop.objects.Find(obj => obj.name == typed[0])?.GetComponent<InputField>();
                if (field != null)
                {
                    field.text = typed.Length > 1 ? typed[1] : "";
                    return;
                }
                break;
            case "click":
                PlayerLoop.click = rest;
                return;
        }
        Console.WriteLine("? " + line + " (key <KeyCode>, type <object> <text>, click <name>)");
    }
}
