/*
 * Quits the application three seconds after the scene starts, and restores the window with class
 * "Shell_TrayWnd" whenever this component is disabled, such as when the scene ends.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;

public class NoDevice : MonoBehaviour {
    [DllImport("user32.dll", EntryPoint = "ShowWindow")]
    public static extern int ShowWindow(int hwnd, int nCmdShow);
    [DllImport("user32.dll", EntryPoint = "FindWindow")]
    public static extern int FindWindow(string lpClassName, string lpWindowName);
    private const int SW_RESTORE = 9;

    void Start()
    {
        StartCoroutine(Quit());
    }
    void Update()
    {
    }
    IEnumerator Quit()
    {
        // Waits three seconds of scaled game time before the quit request.
        yield return new WaitForSeconds(3);
        Application.Quit();
        Debug.Log("退出");
    }
    void OnDisable()
    {
        ShowWindow(FindWindow("Shell_TrayWnd", null), SW_RESTORE);
    }
}
