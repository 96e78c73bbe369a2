/*
 * Picks the start path in Awake from the "Version" value in config.ini under StreamingAssets. A
 * value of 0, which a missing file or key also gives, turns off the Check component and loads the
 * "scence_Hua" scene. Any other value turns Check on and stays in the current scene.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class VersionCheck : MonoBehaviour
{
    [DllImport("kernel32", CharSet = CharSet.Auto)]
    public static extern int GetPrivateProfileInt(string section, string key, int def, string filePath);
    private int readinVersion;
    void Awake()
    {
        readinVersion = ReadVersion();
        if (readinVersion == 0)
        {
            GetComponent<Check>().enabled = false;
            Application.LoadLevel("scence_Hua");

        }
        else
        {
            GetComponent<Check>().enabled = true;
            Debug.Log(1);
        }
      
    }
    private int ReadVersion()
    {
        int readinVersion   =   GetPrivateProfileInt("version", "Version", 0, Application.streamingAssetsPath+"/config.ini");
        return readinVersion;
    }
}
