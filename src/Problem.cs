/*
 * Reads the integer "Version" from config.ini under StreamingAssets once at start and picks one of
 * two modes. With version 0, WindowMod is turned off, Update counts two timers: one opens a web
 * page every 180 seconds, and one raises a flag after 180 seconds. OnGUI then draws a red corner
 * label and, once flagged, a reminder window that its button dismisses. With any other version,
 * OnGUI instead looks up three external windows each frame and shows a large red warning when none
 * of them is found.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

public class Problem : MonoBehaviour 
{
	private int readinVersion;
	/// <summary>
	/// Seconds between page openings; begintime counts up to it and wraps to 0.
	/// </summary>
	private float endtime = 180;
	private float begintime;
	/// <summary>
	/// Seconds before the reminder window appears; guitime counts up to it.
	/// </summary>
	private float guitimeend=180f;
	private float guitime;
	private bool  doWindow0=false;

	[DllImport("User32.dll",CharSet = CharSet.Auto)]
	private static extern System.IntPtr FindWindow(string lpClassName, string lpWindowName);

	[DllImport("kernel32",CharSet = CharSet.Auto)]
	public static extern int GetPrivateProfileInt (string section,string key,int def,string filePath);

	// Use this for initialization
	void Start () 
	{	
		// GetPrivateProfileInt returns the default 0 when the file or key is missing, so a missing
		// config runs the version-0 path.
		readinVersion = ReadVersion();
		Debug.Log(readinVersion);
		if(readinVersion == 0)
		{
			GetComponent<WindowMod>().enabled = false;
		}

	}
	
	// Update is called once per frame
	void Update () 
	{	
		if(readinVersion == 0)
		{			
			begintime +=Time.deltaTime;
			// Fires once every 180 seconds of play, e.g. at 180 s and 360 s, because the counter
			// restarts at 0 each time.
			if (begintime >= endtime) 
			{
				begintime = 0;
				Application.OpenURL ("http://www.vendor.example/product.html");
			}

			guitime+=Time.deltaTime;
			// The flag is only raised here; it stays up until the button in DoWindow0 clears it.
			if (guitime >= guitimeend) 
			{
				doWindow0=true;
			}
		}
	}
	
	void OnGUI()
	{
		float guiwidth = 800;
		float guiheight = 100;
		float marginLeft = ( Screen.width - guiwidth ) / 2;
		float marginTop = ( Screen.height - guiheight ) / 2;

		if (readinVersion == 0) 
		{
			GUIStyle guistyle1 = new GUIStyle();
			guistyle1.normal.background = null; 
			guistyle1.normal.textColor=new Color(1,0,0);
			guistyle1.fontSize=25;

			GUI.Label(new Rect(Screen.width - 400 , Screen.height-50,300,40), " 示例公司 www.vendor.example", guistyle1);
			
			if(doWindow0)
			{
				// Zeroing guitime on every GUI pass while the window is up keeps the timer from
				// building up, so the next reminder comes a full 180 seconds after the button is
				// pressed.
				guitime =0f;
				if(doWindow0)
					GUI.Window(0, new Rect(marginLeft, marginTop, guiwidth, guiheight+50), DoWindow0, "温馨提醒");
				
			}	
		}

		else
		{

			// The lookups are tried in order, by two window titles and then by a class name, and
			// any non-zero handle ends the search.
			IntPtr aim = FindWindow(null,"互动投影");
			if(aim==IntPtr.Zero)
			{
				
				aim=FindWindow(null,"ValvoTra");
			}
			if(aim==IntPtr.Zero)
			{
				aim=FindWindow("QWidget",null);
			}
			

			
			// Only a zero handle from all three lookups shows the "not connected" text, centred
			// with the same 800 by 100 box.
			if(aim==IntPtr.Zero)
			{
				GUIStyle guistyle1 = new GUIStyle();
				guistyle1.normal.background = null; 
				guistyle1.normal.textColor=new Color(1,0,0);
				guistyle1.fontSize=80;	
				GUI.Label(new Rect(marginLeft, marginTop, guiwidth, guiheight), "未连接感应设备", guistyle1);
			}
		}
	}

	/// <summary>
	/// Window callback passed to GUI.Window; its rectangles are relative to the window, not the
	/// screen.
	/// </summary>
	private void DoWindow0(int windowID)
	{
		GUIStyle guistyle1 = new GUIStyle();
		guistyle1.normal.background = null; 
		guistyle1.normal.textColor=new Color(1,0,0);
		guistyle1.fontSize=40;


		GUI.Label(new Rect(10,30,300,30), "请购买正版 电话 00000000000 客服",guistyle1);
		// Pressing the button clears the flag and restarts the 180-second wait.
		if( GUI.Button(new Rect(300, 80, 200, 40), "确定"))
		{
			guitime=0f;
			doWindow0=false;
		}
	}

	private int ReadVersion()
	{
		int readinVersion   =   GetPrivateProfileInt("version", "Version", 0, Application.streamingAssetsPath+"/config.ini");		
		return readinVersion;
	}

}
