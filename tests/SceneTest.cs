using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// Loads a scene through the start's own scene building with a config.ini of the test's, runs its frames, sends
/// it real UDP datagrams and reads what it prints.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected const int Taskbar = 1;
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    [DllImport("user32.dll")]
    protected static extern int ShowWindow(int hwnd, int nCmdShow);
    [DllImport("user32.dll")]
    protected static extern int IsWindowVisible(int hwnd);

    protected SceneTest()
    {
        Console.SetOut(output);
        Environment.SetEnvironmentVariable("WIN32_WINDOWS", "Shell_TrayWnd");
        Screen.fullScreen = false;
        PlayerLoop.Build = Scenes.Build;
        Application.streamingAssetsPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());
        Directory.CreateDirectory(Application.streamingAssetsPath);
    }

    protected string Output { get { return output.ToString(); } }

    /// <summary>Loads the scene with config.ini's [version] keys, given as "key=value;key=value".</summary>
    protected void Start(string scene, string keys)
    {
        PlayerLoop.quit = false;
        File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "config.ini"), "[version]\n" + keys.Replace(';', '\n'));
        PlayerLoop.Load(scene);
        PlayerLoop.Frame(0.02f);
    }

    protected static void Run(float seconds, float deltaTime = 0.02f)
    {
        for (float end = Time.time + seconds; Time.time < end;)
            PlayerLoop.Frame(deltaTime);
    }

    protected static void Click(string name)
    {
        PlayerLoop.click = name;
        PlayerLoop.Frame(0.02f);
    }

    /// <summary>Sends one datagram of rows to the scene's listener and runs the frame that takes it.</summary>
    protected static void Touch(params string[] rows)
    {
        using (var sensor = new UdpClient())
        {
            byte[] datagram = Encoding.UTF8.GetBytes(string.Join("|", rows));
            sensor.Send(datagram, datagram.Length, "127.0.0.1", Scenes.Port);
        }
        Thread.Sleep(200);
        PlayerLoop.Frame(0.02f);
    }

    /// <summary>A row of a datagram at the object's place on the screen; the sensor counts y from the top.</summary>
    protected static string At(GameObject target, int type = 1)
    {
        Vector3 point = Camera.main.WorldToScreenPoint(target.transform.position);
        return "0," + type + "," + (int)point.x + "," + (Screen.height - (int)point.y);
    }

    protected static List<GameObject> Named(string name)
    {
        return PlayerLoop.objects.FindAll(obj => obj.name == name);
    }

    protected static CFish Model(GameObject fish)
    {
        return (CFish)typeof(RandomController).GetField("m_cfish", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(fish.GetComponent<RandomController>());
    }

    /// <summary>Sets the fish apart from each other, in a row across the view.</summary>
    protected static void Spread(IList<GameObject> fish)
    {
        for (int i = 0; i < fish.Count; i++)
            fish[i].transform.position = Model(fish[i]).m_fishpos = new Vector3(7 - 2 * i, 6, 0);
    }

    /// <summary>
    /// One datagram: a move on fish 0, a row of three numbers, a click on fish 1, a row that is not numbers, a click
    /// on fish 2, empty rows up to UDP_COUNT, and a click on fish 3 past them.
    /// </summary>
    protected static void TouchRows(IList<GameObject> fish)
    {
        var rows = new List<string> { At(fish[0], 0), "0,1,640", At(fish[1]), "0,1,x,360", At(fish[2]) };
        while (rows.Count < CStaticVal.UDP_COUNT)
            rows.Add("");
        rows.Add(At(fish[3]));
        Touch(rows.ToArray());
    }

    protected static bool Dashing(GameObject fish)
    {
        return fish.GetComponent<iTween>() != null;
    }

    public void Dispose()
    {
        PlayerLoop.Unload();
        PlayerLoop.pendingLevel = null;
        PlayerLoop.quit = false;
        Console.SetOut(console);
        Directory.Delete(Application.streamingAssetsPath, true);
    }
}
