/*
 * Drives scence_Hua, whose fish are the Manager's m_fishgameobj objects, each with a CFish model
 * read by reflection. The tests place fish and model together with set speeds, then run frames or
 * send UDP touches. They check the band the fish keep to, the times between headings, dashes (an
 * iTween on the fish), the Escape exit, the trial timers and the missing-sensor warning.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class HuaTests : SceneTest
{
    static GameObject[] Fish()
    {
        return Named("Manager")[0].GetComponent<CFishSwimControler>().m_fishgameobj;
    }

    /// <summary>Sets where the fish is and how it moves, with no new heading due for a while.</summary>
    static CFish Put(GameObject fish, Vector3 position, float vx, float vy)
    {
        CFish model = Model(fish);
        fish.transform.position = model.m_fishpos = position;
        model.m_vx = vx;
        model.m_vy = vy;
        model.ChangeSpeed_time = Time.time + 100;
        return model;
    }

    [Fact]
    public void FishAppearInTheBandAndKeepEachHeadingForARandomWhile()
    {
        Start("scence_Hua", "Version=1");
        PlayerLoop.Frame(0.02f);
        GameObject[] fish = Fish();
        Vector3[] first = fish.Select(f => f.transform.position).ToArray();
        // One frame after loading, every fish must lie within y 2 to 10 and z -6 to 4.5, and
        // inside the screen horizontally.
        foreach (Vector3 position in first)
        {
            Assert.InRange(position.y, 2f, 10f);
            Assert.InRange(position.z, -6f, 4.5f);
            Assert.InRange(Camera.main.WorldToScreenPoint(position).x, 0, Screen.width);
        }
        float[] due = fish.Select(f => Model(f).ChangeSpeed_time).ToArray();
        int changes = 0;
        // The loop runs its frame before each check, so Time.time is the time of the frame that
        // set a new due time. Each gap must lie between FISH_MINSWIMTIME and FISH_MAXSWIMTIME, and
        // 20 s must bring at least twice as many changes as there are fish.
        for (float end = Time.time + 20; Time.time < end; PlayerLoop.Frame(0.02f))
            for (int i = 0; i < fish.Length; i++)
                if (Model(fish[i]).ChangeSpeed_time != due[i])
                {
                    due[i] = Model(fish[i]).ChangeSpeed_time;
                    Assert.InRange(due[i] - Time.time, CStaticVal.FISH_MINSWIMTIME, CStaticVal.FISH_MAXSWIMTIME);
                    changes++;
                }
        Assert.True(changes >= 2 * fish.Length);
        Assert.All(fish.Select((f, i) => (f.transform.position - first[i]).magnitude), moved => Assert.True(moved > 0));
    }

    [Fact]
    public void FishTurnBackAtTheEdgesOfTheBandAndTurnSmoothly()
    {
        Start("scence_Hua", "Version=1");
        GameObject[] fish = Fish();
        // One 0.1 s frame checks each limit. A fish at y 2 that is sinking gets vy 0, and one
        // above y 10 gets vy -1. Fish at x 11 and x -11 turn back at speed 2, whatever speed they
        // had. A fish past either z limit moves 0.5 back toward the band.
        CFish sinking = Put(fish[0], new Vector3(0, 2, 0), 1, -1);
        CFish atTop = Put(fish[1], new Vector3(0, 10.5f, 0), 1, 1);
        CFish pastLeft = Put(fish[2], new Vector3(11, 6, 0), 1, 0);
        CFish pastRight = Put(fish[3], new Vector3(-11, 6, 0), -1.5f, 0);
        CFish tooNear = Put(fish[4], new Vector3(0, 6, 4.6f), 1, 0);
        CFish tooFar = Put(fish[5], new Vector3(0, 6, -6.2f), 1, 0);
        Put(fish[6], new Vector3(0, 6, 0), 1, 1);
        // Fish 6 faces -x while its speed points +x and up, so after one frame it must still face
        // mostly -x but tilt upward, turning gradually.
        fish[6].transform.rotation = Quaternion.LookRotation(new Vector3(-1, 0, 0));
        PlayerLoop.Frame(0.1f);
        Assert.Equal(0, sinking.m_vy);
        Assert.Equal(-1, atTop.m_vy);
        Assert.Equal(-2, pastLeft.m_vx);
        Assert.Equal(2, pastRight.m_vx);
        Assert.Equal(4.1f, tooNear.m_fishpos.z, 3);
        Assert.Equal(-5.7f, tooFar.m_fishpos.z, 3);
        Vector3 facing = fish[6].transform.rotation * Vector3.forward;
        Assert.InRange(facing.x, -0.99f, -0.5f);
        Assert.InRange(facing.y, 0.05f, 0.5f);
        // ChangeSpeed_time 0 makes a new heading due at once, and all forty fresh headings for a
        // fish at vx -3 must keep vx negative.
        for (int i = 0; i < 40; i++)
        {
            CFish left = Put(fish[7], new Vector3(0, 6, 0), -3, 0);
            left.ChangeSpeed_time = 0;
            PlayerLoop.Frame(0.02f);
            Assert.True(left.m_vx < 0);
        }
    }

    [Fact]
    public void AClickOnAFishDashesItAndItWandersOnFromThere()
    {
        Start("scence_Hua", "Version=1");
        GameObject[] fish = Fish();
        Spread(fish);
        Vector3 from = fish[3].transform.position;
        Touch(At(fish[3]));
        Assert.Contains("碰撞了！！", Output);
        Assert.Contains("蝴蝶鱼", Output);
        // The bubble must sit at the touched fish's old position plus 0.5 on z, and only fish 3
        // may carry an iTween.
        Assert.InRange((Named("qipao(Clone)")[0].transform.position - (from + new Vector3(0, 0, 0.5f))).magnitude, 0, 0.03f);
        Assert.Equal(new[] { fish[3] }, fish.Where(Dashing));
        // Counting from the touch: at FishRunTime + 0.1 the fish has moved FishRunDistance, it
        // stays still until DelayTime - 0.1, and by DelayTime + 0.1 it has wandered between 0.001
        // and 1.6 units.
        Run(CStaticVal.FishRunTime + 0.1f);
        Vector3 end = fish[3].transform.position;
        Assert.Equal(CStaticVal.FishRunDistance, (end - from).magnitude, 3);
        Run(CStaticVal.DelayTime - CStaticVal.FishRunTime - 0.2f);
        Assert.Equal(end, fish[3].transform.position);
        Run(0.2f);
        Assert.InRange((fish[3].transform.position - end).magnitude, 0.001f, 1.6f);
    }

    [Fact]
    public void OnlyClickRowsWithinTheSlotsTouchAFish()
    {
        Start("scence_Hua", "Version=1");
        GameObject[] fish = Fish();
        Spread(fish);
        TouchRows(fish);
        Assert.Equal(new[] { fish[1], fish[2] }, fish.Where(Dashing));
    }

    [Fact]
    public void TouchesDoNothingInTheTrial()
    {
        Start("scence_Hua", "Version=0");
        GameObject[] fish = Fish();
        Spread(fish);
        Touch(At(fish[0]));
        Assert.DoesNotContain("碰撞了！！", Output);
        Assert.DoesNotContain(fish, Dashing);
    }

    [Fact]
    public void ADashIntoTheFloorStopsAndTheFishRises()
    {
        Start("scence_Hua", "Version=1");
        GameObject[] fish = Fish();
        Spread(fish);
        // The stub iTween turns a MoveBy amount by the object's rotation, and this fish faces
        // mostly down from y 2.5. The dash must therefore end between y 1.8 and 1.9 with no iTween
        // left and dd printed. The fish must then rise once DelayTime has passed.
        Put(fish[0], new Vector3(0, 2.5f, 0), 0.1f, -1);
        fish[0].transform.rotation = Quaternion.LookRotation(new Vector3(0.1f, -1, 0));
        Touch(At(fish[0]));
        Run(CStaticVal.FishRunTime);
        float stopped = fish[0].transform.position.y;
        Assert.False(Dashing(fish[0]));
        Assert.InRange(stopped, 1.8f, 1.9f);
        Assert.Contains("dd", Output);
        Run(CStaticVal.DelayTime + 1);
        Assert.True(fish[0].transform.position.y > stopped);
    }

    /// <summary>Also with the port taken by another program, when the scene has no listener to stop.</summary>
    [Theory]
    [InlineData("scence_Hua", false)]
    [InlineData("scene_Count", false)]
    [InlineData("scence_Hua", true)]
    [InlineData("scene_Count", true)]
    public void EscapeRestoresTheTaskbarStopsTheListenerAndQuits(string scene, bool portTaken)
    {
        // The other socket holds the port with ReuseAddress off while the scene starts, and it is
        // closed before Escape. The failure line must appear exactly when the port was taken.
        using (var other = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
        {
            // Mono reuses addresses unless told not to.
            other.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, false);
            if (portTaken)
                other.Bind(new IPEndPoint(IPAddress.Any, Scenes.Port));
            Start(scene, "Version=1");
        }
        Assert.Equal(portTaken, Output.Contains("创建UDP服务失败！"));
        ShowWindow(Taskbar, 0);
        PlayerLoop.keys.Add(KeyCode.Escape);
        PlayerLoop.Frame(0.02f);
        Assert.Equal(1, IsWindowVisible(Taskbar));
        Assert.Contains("stop Udp", Output);
        Assert.True(PlayerLoop.quit);
        Assert.DoesNotContain("Exception", Output);
        // Binding the port again throws unless the scene's listener has released it, so this
        // checks that the listener really stopped.
        new UdpClient(Scenes.Port).Close();
    }

    [Fact]
    public void TrialOpensTheVendorPageAndRemindsAfterEach180Seconds()
    {
        Start("scence_Hua", "Version=0");
        Assert.Contains(" 示例公司 www.vendor.example", PlayerLoop.shown);
        Assert.False(Screen.fullScreen);
        // In 0.1 s frames, nothing happens by 179.5 s, OpenURL is printed by 180.5 s, and the
        // reminder text shows within 30 s more. After it is dismissed, the reminder stays away for
        // 179 s and returns within 2 more, so its period restarts at the dismissal.
        Run(179.5f, 0.1f);
        Assert.DoesNotContain("OpenURL", Output);
        Assert.DoesNotContain("温馨提醒", PlayerLoop.shown);
        Run(1, 0.1f);
        Assert.Contains("OpenURL http://www.vendor.example/product.html", Output);
        Run(30, 0.1f);
        Assert.Contains("温馨提醒", PlayerLoop.shown);
        Click("确定");
        PlayerLoop.Frame(0.1f);
        Assert.DoesNotContain("温馨提醒", PlayerLoop.shown);
        Run(179, 0.1f);
        Assert.DoesNotContain("温馨提醒", PlayerLoop.shown);
        Run(2, 0.1f);
        Assert.Contains("温馨提醒", PlayerLoop.shown);
        Assert.Equal(2, Output.Split(new[] { "OpenURL" }, StringSplitOptions.None).Length - 1);
    }

    [Fact]
    public void FullVersionGoesFullScreenAndWarnsWhileNoSensorWindowIsOpen()
    {
        Start("scence_Hua", "Version=1");
        Assert.True(Screen.fullScreen);
        // Before each frame the test sets WIN32_WINDOWS, and the warning text must show only for
        // values that contain none of the three sensor window names.
        foreach (var (windows, warned) in new[] { ("Shell_TrayWnd", true), ("Shell_TrayWnd|互动投影", false), ("ValvoTra", false), ("QWidget", false), ("Notepad", true) })
        {
            Environment.SetEnvironmentVariable("WIN32_WINDOWS", windows);
            PlayerLoop.Frame(0.02f);
            Assert.Equal(warned, PlayerLoop.shown.Contains("未连接感应设备"));
        }
    }
}
