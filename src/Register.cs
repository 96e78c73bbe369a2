/*
 * Checks a registration code typed into four input fields against a password that RegModule
 * derives from the machine serial. Awake reads "Model" from config.ini, Start shows the serial in
 * a field, and a correct code sets RegModule's registration flag and loads one of two scenes
 * chosen by that model value. A wrong code only shows an error message. Other buttons quit or copy
 * the serial to the clipboard, and disabling the component restores the taskbar window.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Net.Sockets;
using RegLibrary;
using UnityEngine.UI;
using System.Runtime.InteropServices;

public class Register : MonoBehaviour
{
    private const int   SW_RESTORE = 9;

    #region 最小化任务栏调用
    [DllImport("user32.dll", EntryPoint = "ShowWindow")]
    public static extern int ShowWindow(int hwnd, int nCmdShow);
    [DllImport("user32.dll", EntryPoint = "FindWindow")]
    public static extern int FindWindow(string lpClassName, string lpWindowName);
    #endregion

    [DllImport("kernel32", CharSet = CharSet.Auto)]
    public static extern int GetPrivateProfileInt(string section, string key, int def, string filePath);
    [SerializeField]
    private InputField input0;
    [SerializeField]
    private InputField input1;
    [SerializeField]
    private InputField input2;
    [SerializeField]
    private InputField input3;
    [SerializeField]
    private InputField inputserial;
    [SerializeField]
    private Text text;
    private int Model;
    void Awake()
    {
        // Read in Awake so the value is ready before any button press; a missing file or key gives
        // 0.
        Model   =    RedModel();
    }
    // Use this for initialization
    void Start()
    {
        //使用旧方法
        inputserial.text = RegModule.SerialNum;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 注册
    /// </summary>
    public void RegisterBtn()
    {
        // The four parts are joined with no separator, so the check only sees the whole string,
        // e.g. "AB", "CD", "EF", "GH" give "ABCDEFGH".
        string strInput = input0.text + input1.text + input2.text + input3.text;
        #region 旧方式
        string pwdStr = RegModule.GetRegPassword(RegModule.SerialNum);
        // Both sides are upper-cased, so letter case in the typed code does not matter.
        if (strInput.ToUpper() == pwdStr.ToUpper())
        {
            RegModule.SetRegFlag();
            // Model 0 loads "scence_Hua"; any other value loads "scene_Count".
            if (Model == 0)
            {
             Application.LoadLevel("scence_Hua");
            }
            else
            {
             Application.LoadLevel("scene_Count");
            }
        }
        #endregion
        else
        {
            text.text = "注册码错误";
        }
    }

    public void Cancle()
    {
        Application.Quit();
    }

    public void CopyText()
    {
        // A TextEditor holding the serial, with all its text selected, uses Copy to put the serial
        // on the system clipboard.
        TextEditor te = new TextEditor();
        te.content = new GUIContent(RegModule.SerialNum);
        te.SelectAll();
        te.Copy();
    }

    #region 恢复任务栏
    void OnDisable()
    {
        // Restores the window with class "Shell_TrayWnd" using SW_RESTORE (9).
        ShowWindow(FindWindow("Shell_TrayWnd", null), SW_RESTORE);
    }
    #endregion

    private int RedModel()
    {
        int Model   =   GetPrivateProfileInt("version", "Model", 0, Application.streamingAssetsPath + "/config.ini");
        return Model;

    }
}
