/*
 * Checks which scene the start scene picks from config.ini's [version] keys, the registration
 * screen's buttons and the no-device screen's timed quit. Where a test expects the taskbar
 * restored, it hides the taskbar first.
 */
using RegLibrary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void StartupTakesTheBranchThatConfigPicks()
    {
        var cases = new[]
        {
            ("Version=0;Model=1;encrypttype=RegCode", "scence_Hua"),
            ("Version=1;Model=1;encrypttype=regcode", "scence_register"),
            ("Version=1;Model=1;encrypttype=Dog", "scence_Nodevice"),
            ("Version=1;Model=1;encrypttype=Key", "Quit"),
            ("Version=2;Model=0;encrypttype=REGCODE", "scence_register"),
            ("Version=1;encrypttype=dog", "scence_Nodevice"),
            ("Version=1;Model=2;encrypttype=", "Quit"),
        };
        // Start clears quit and rewrites config.ini for each case. Quit is checked before scene
        // because unloading on quit leaves scene at the last loaded name. The cases show
        // encrypttype matched without regard to case, and Version=0 going straight to scence_Hua.
        foreach (var (keys, expected) in cases)
        {
            Start(Scenes.Startup, keys);
            Assert.Equal(expected, PlayerLoop.quit ? "Quit" : PlayerLoop.scene);
        }
    }

    [Fact]
    public void RegistrationRefusesAWrongCodeCopiesTheSerialAndCancels()
    {
        ShowWindow(Taskbar, 0);
        Start("scence_register", "Version=1;Model=0;encrypttype=RegCode");
        Assert.Contains("inputserial: " + RegModule.SerialNum, Output);
        Click("RegisterBtn");
        Assert.Contains("text: 注册码错误", Output);
        foreach (string field in new[] { "input0", "input1", "input2", "input3" })
            Named(field)[0].GetComponent<InputField>().text = "A1B2";
        Click("RegisterBtn");
        // Four filled fields with a wrong code still give the error a second time and keep the
        // scene.
        Assert.Equal(2, Output.Split(new[] { "text: 注册码错误" }, 0).Length - 1);
        Assert.Equal("scence_register", PlayerLoop.scene);
        Click("CopyText");
        Assert.Contains("Copy " + RegModule.SerialNum, Output);
        Assert.False(PlayerLoop.quit);
        Click("Cancle");
        Assert.True(PlayerLoop.quit);
        Assert.Equal(1, IsWindowVisible(Taskbar));
    }

    [Fact]
    public void NoDeviceQuitsAfterThreeSecondsAndRestoresTheTaskbar()
    {
        ShowWindow(Taskbar, 0);
        Start("scence_Nodevice", "Version=1;encrypttype=Dog");
        // Run may overrun by a frame, so 2.9 s and 3.1 s bracket the three-second quit.
        Run(2.9f);
        Assert.False(PlayerLoop.quit);
        Assert.Equal(0, IsWindowVisible(Taskbar));
        Run(0.2f);
        Assert.True(PlayerLoop.quit);
        Assert.Equal(1, IsWindowVisible(Taskbar));
    }
}
