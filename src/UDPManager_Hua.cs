/*
 * Receives touch points over UDP on a background thread and, when config.ini's "Version" is 1,
 * uses the click points to poke fish. The thread fills the shared udpPointArray under a lock. Each
 * frame Update takes the lock and raycasts every click into the scene. A hit spawns a bubble
 * particle system and calls AddForce on any listed fish that was hit. Afterwards every slot's type
 * is set to 0 so each click fires once. Escape or disabling stops the listener and restores the
 * taskbar, and Escape then quits.
 */
using UnityEngine;
using System.Net;
using System;
using System.Threading;
using System.Net.Sockets;
using System.Text;
using Microsoft.Win32;

using System.Runtime.InteropServices;
public class UDPManager_Hua : MonoBehaviour
{
    #region 最小化任务栏调用
    [DllImport("user32.dll", EntryPoint = "ShowWindow")]
    public static extern int ShowWindow(int hwnd, int nCmdShow);
    [DllImport("user32.dll", EntryPoint = "FindWindow")]
    public static extern int FindWindow(string lpClassName, string lpWindowName);
    #endregion

    [DllImport("kernel32", CharSet = CharSet.Auto)]
    public static extern int GetPrivateProfileInt(string section, string key, int def, string filePath);
    private const int SW_HIDE = 0;
    private const int SW_RESTORE = 9;
    public ParticleSystem MouseQipao;
    /// <summary>
    /// Holds the most recently spawned bubble system; each click makes a new one.
    /// </summary>
    ParticleSystem Qipao;
    Ray ray;
    RaycastHit hitInfo;
    private UdpClient m_UdpServer;
    private Thread m_ListenThread;
    private bool m_bThreadMark = true;
    public int nPort;//监听端口
    public int nMode;//UDP模式
    private bool createUdpServerFlag;//是否启动监听
    CFishSwimControler fishControler;
    /// <summary>
    /// One slot per point index in a datagram, shared between the receive thread and Update.
    /// </summary>
    UDPClass[] udpPointArray;
    void Awake()
    {
        fishControler = GetComponent<CFishSwimControler>();
        udpPointArray = new UDPClass[CStaticVal.UDP_COUNT];
    }
    
    int version;
    void Start()
    {
        // Read before the server starts; a missing file or key gives 0, which leaves received
        // clicks unhandled.
        version = ReadVersion();
        createUdpServerFlag = CreateUdpServer(nPort, nMode);//启动监听udp

        if (!createUdpServerFlag)
        {
            Debug.Log("创建UDP服务失败！");
        }
    }

    private int ReadVersion()
    {
        int readinVersion = GetPrivateProfileInt("version", "Version", 0, Application.streamingAssetsPath + "/config.ini");
        return readinVersion;
    }

    void Update()
    {
        #region 获取坐标
        // With any other version the thread still fills the slots, but nothing here reads them;
        // only the Escape check below runs.
        if (version == 1)
        {
            // The receive thread waits while the points are handled and reset, so a click that
            // arrives meanwhile is kept for the next frame.
            lock (udpPointArray)
            {
                for (int i = 0; i < udpPointArray.Length; i++)
                {
                    if (udpPointArray[i] == null)
                        continue;
                    if (udpPointArray[i].Type == 0)//鼠标移动
                    {
                        continue;
                    }
                    else//鼠标点击
                    {
                        Vector3 v = new Vector3(udpPointArray[i].XPos, Screen.height - udpPointArray[i].YPos, 0);//将投影屏幕坐标转换为计算机屏幕坐标
                        ray = Camera.main.ScreenPointToRay(v);
                        // Only colliders within 1000 units along the ray count as hits.
                        if (Physics.Raycast(ray, out hitInfo, 1000))
                        {
                            Debug.Log("碰撞了！！");
                            #region 触碰特效
                            //在碰撞的位置生成一个粒子
                            Qipao = (ParticleSystem)Instantiate(MouseQipao);
                            Qipao.transform.position = hitInfo.point;
                            // Emit puts out 20 particles at once at the hit point, and turning
                            // emission on lets the system keep emitting from there.
                            Qipao.Emit(20);
                            Qipao.enableEmission = true;
                            #endregion
                            #region 碰撞检测
                            // The hit object is compared with every entry of the controller's fish
                            // array, and each match gets AddForce.
                            for (int j = 0; j < fishControler.m_fishgameobj.Length; j++)
                            {
                                if (fishControler.m_fishgameobj[j] == hitInfo.transform.gameObject)
                                {
                                    Debug.Log("蝴蝶鱼");
                                    // AddForce suspends this fish's wandering and starts its
                                    // forward dash.
                                    fishControler.m_fishgameobj[j].GetComponent<RandomController>().AddForce();
                                }
                            }

                        
                            #endregion
                        }
                    }
                }
                #endregion

                #region 重置触点类型
                // Setting Type to 0 instead of clearing the slot keeps the last coordinates, but
                // the slot is then skipped until the thread stores a new point for that index.
                for (int i = 0; i < udpPointArray.Length; i++)
                {
                    if (udpPointArray[i] == null)
                        continue;
                    udpPointArray[i].Type = 0;
                }
                #endregion
            }
        }

        #region 退出时关闭UDP监听线程
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            StopUdp();
            Application.Quit();
        }
        #endregion
    }
    void OnDisable()
    {
        StopUdp();
    }
    void OnGUI()
    {
        if (!createUdpServerFlag)
        {
            GUIStyle guistyle = new GUIStyle();
            guistyle.normal.textColor = Color.red;
            guistyle.fontSize = 50;
            guistyle.fontStyle = FontStyle.Bold;
            GUI.TextArea(new Rect(20f, 20f, 100f, 50f), "UDP服务启动失败！", guistyle);
        }
    }
    #region 创建线程，监听UDP端口
    public bool CreateUdpServer(int nPort, int nMode)
    {
        Debug.Log("CreateUdpServer");
        // Binding the port fails with a SocketException if the port is already in use, and Start then
        // reports the failure.
        try
        {
            m_UdpServer = new UdpClient(nPort);
        }
        catch (SocketException)
        {
            return false;
        }
        // Only mode 0 starts the receive thread; mode 1 binds the port but nothing reads from it.
        if (nMode == 0)
        {
            Debug.Log("nMOde:" + nMode);
            m_ListenThread = new Thread(new ThreadStart(ThreadMethod));
            m_bThreadMark = true;
            m_ListenThread.Start();
        }
        else if (nMode == 1)
        {
        }
        return true;
    }
    #endregion

    #region 关闭UDP端口监听
    public void StopUdp()
    {
        // Restores the window with class "Shell_TrayWnd", so both Escape and disabling bring it
        // back.
        ShowWindow(FindWindow("Shell_TrayWnd", null), SW_RESTORE);
        m_bThreadMark = false;
        // Blocks the calling thread for half a second before the socket is closed.
        Thread.Sleep(500);
        if (m_UdpServer != null)
            m_UdpServer.Close();
        if (m_ListenThread != null && m_ListenThread.IsAlive)
        {
            // Abort is only used on a thread that is still alive after the socket has closed.
            m_ListenThread.Abort();
        }


        Debug.Log("stop Udp");
    }
    #endregion
    #region 线程方法
    private void ThreadMethod()
    {
        try
        {
            IPEndPoint _ipEndPoint = null;
            while (m_bThreadMark)
            {
                // Receive blocks until a datagram arrives, so the loop flag is only checked
                // between datagrams.
                byte[] receiveBytes = m_UdpServer.Receive(ref _ipEndPoint);
                string strReceiveData = Encoding.UTF8.GetString(receiveBytes, 0, receiveBytes.Length);

                // A datagram holds rows split by '|' of four comma-separated fields, where field 0
                // is ignored and fields 1 to 3 are type, x and y; row i goes to slot i, and rows
                // beyond UDP_COUNT are dropped.
                String[] rows = strReceiveData.Split('|');
                for (int i = 0, j = Math.Min(rows.Length, udpPointArray.Length); i < j; i++)
                {
                    string row = rows[i];
                    string[] v = row.Split(',');
                    // Rows without exactly four fields, or with a non-integer type, x or y, leave
                    // their slot as it was.
                    if (v.Length != 4)
                        continue;
                    int type, xPos, yPos;
                    if (!int.TryParse(v[1], out type) || !int.TryParse(v[2], out xPos) || !int.TryParse(v[3], out yPos))
                        continue;
                    // Each slot is written under the same lock as Update, and a new object is
                    // stored rather than the old one being changed.
                    lock (udpPointArray)
                        udpPointArray[i] = new UDPClass(xPos, yPos, type);
                }

            }
        }
        catch (ThreadAbortException)
        {
           // ResetAbort cancels the abort re-raise, so the thread ends quietly after this catch.
           Thread.ResetAbort();
        }
        catch (SystemException)
        {
            // Any other system error, including the one a closed socket raises, runs the same
            // shutdown from this thread.
            StopUdp();
        }
    }
    #endregion
}
