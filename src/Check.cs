/*
 * Reads config.ini from StreamingAssets at startup and routes the app to a scene based on the
 * licence check. The Model value picks the product type passed to RegLibrary, and the encrypttype
 * value picks either a registration-code check or a dongle check. InitReg must run before
 * GetRegFlag, and the flag is read only when InitReg returns 0. On failure the app loads a
 * registration or no-device scene. On success it hides the taskbar window and loads that model's
 * main scene. An unrecognised encryption type quits the app.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Text;
using RegLibrary;
public class Check : MonoBehaviour
{
    /// <summary>
    /// Stays false unless InitReg returns 0 and GetRegFlag then reports true, so an init failure
    /// leads to the failure scene.
    /// </summary>
    private bool bReg;
    /// <summary>
    /// A value of 1 selects one product type and success scene; any other value, including the
    /// default 0 from a missing key, selects the other.
    /// </summary>
    private int Model;
        #region 定义DLL文件引入LIB

    [DllImport("kernel32", CharSet = CharSet.Auto)]
    public static extern long WritePrivateProfileString(string section, string key,
         string val, string filePath);
    [DllImport("kernel32", CharSet = CharSet.Auto)]
    public static extern int GetPrivateProfileString(string section, string key,
         string def, StringBuilder retVal, int size, string filePath);
    [DllImport("kernel32", CharSet = CharSet.Auto)]
    public static extern int GetPrivateProfileInt(string section, string key,int def, string filePath);

    /// <summary>
    /// Passed as nCmdShow to ShowWindow to hide the found window.
    /// </summary>
    const int SW_HIDE = 0;
    const int SW_RESTORE = 9;
    [DllImport("user32.dll")]
    public static extern int ShowWindow(int hwnd, int nCmdShow);
    [DllImport("user32.dll")]
    public static extern int FindWindow(string lpClassName, string lpWindowName);




   
    #endregion
 
    void Start()
    {
        Model = RedModel();
        if (Model == 1)
        {
            string IniEncodingType = RedIniFile();
            
            // Uppercasing makes the match case-insensitive, so "dog" or "Dog" becomes "DOG". A
            // missing key gives an empty string, which matches neither branch and quits.
            IniEncodingType = IniEncodingType.ToUpper();
            if (IniEncodingType == "REGCODE")
            {
                int RetVal = RegLibrary.RegModule.InitReg(eProductType.ZSWTTYH_Setup_Hide_SGDJYHX, eEncryptType.EncryptType_StructVolumeSerialNumber);
                if (RetVal == 0)
                {
                    bReg = RegLibrary.RegModule.GetRegFlag();
                }
                if (bReg == false)
                {
                    Application.LoadLevel("scence_register");
                }
                else
                {
                // Hides the window with class Shell_TrayWnd, the Windows taskbar, before switching
                // to the main scene.
                ShowWindow(FindWindow("Shell_TrayWnd", null), SW_HIDE);
                    Application.LoadLevel("scene_Count");
                }
            }
            else if (IniEncodingType == "DOG")
            {
                int RetVal = RegLibrary.RegModule.InitReg(eProductType.ZSWTTYH_Setup_Hide_SGDJYHX, eEncryptType.EncryptType_EncryptDog);
                if (RetVal == 0)
                {
                    bReg = RegLibrary.RegModule.GetRegFlag();
                }
                if (bReg == false)
                {
                    Application.LoadLevel("scence_Nodevice");
                }
                else
                {
                    ShowWindow(FindWindow("Shell_TrayWnd", null), SW_HIDE);
                    Application.LoadLevel("scene_Count");
                }
               
            }
            else
            {
                Application.Quit();
            }
            
        }
        else
        {
            // Mirrors the Model 1 branch but with a different product type and a different success
            // scene.
            string IniEncodingType = RedIniFile();
            
            IniEncodingType = IniEncodingType.ToUpper();
            if (IniEncodingType == "REGCODE")
            {
                int RetVal = RegModule.InitReg(eProductType.ZSWTTYH_Setup_HEOPS_YHX_FX, eEncryptType.EncryptType_StructVolumeSerialNumber);   
                if (RetVal == 0)
                {
                    bReg = RegLibrary.RegModule.GetRegFlag();
                }
                if (bReg == false)
                {
                    Application.LoadLevel("scence_register");
                }
                else
                {
                    ShowWindow(FindWindow("Shell_TrayWnd", null), SW_HIDE);
                    Application.LoadLevel("scence_Hua");
                }
            }
            else if (IniEncodingType == "DOG")
            {
                int RetVal = RegModule.InitReg(eProductType.ZSWTTYH_Setup_HEOPS_YHX_FX, eEncryptType.EncryptType_EncryptDog);
                if (RetVal == 0)
                {
                    bReg = RegModule.GetRegFlag();
                }
                if (bReg == false)
                {
                    Application.LoadLevel("scence_Nodevice");
                }
                else
                {
                    ShowWindow(FindWindow("Shell_TrayWnd", null), SW_HIDE);
                    Application.LoadLevel("scence_Hua");
                }
            }
            else
            {
                Application.Quit();
            }
            
        }
    }
    
    void Update()
    {
      
    }

    #region 读取ini文件

    string RedIniFile()
    {
        StringBuilder sb0 = new StringBuilder(255);

        // Reads encrypttype from the [version] section into a 255-character buffer, falling back
        // to an empty string.
        GetPrivateProfileString("version", "encrypttype", string.Empty, sb0, 255, Application.streamingAssetsPath + "/config.ini");
        Debug.Log(sb0);
        return sb0.ToString();
    }

    int RedModel()
    {
        // Returns 0 when the key or file is missing.
        int model = GetPrivateProfileInt("version", "Model", 0, Application.streamingAssetsPath + "/config.ini");
        return model;
    }

    #endregion
}
