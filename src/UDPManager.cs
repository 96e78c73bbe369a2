/*
 * Listens on a UDP port on a background thread and turns received touch points into clicks on
 * scene objects. The thread parses each datagram into the shared udpPointArray slots under a lock.
 * Each frame Update takes the same lock, raycasts every click slot into the scene, and then clears
 * it. A hit can spawn an effect, remove a turtle or shark and clear its flag in FishManager, or
 * catch and unlist a fish. Escape or disabling stops the listener, and Escape also restores the
 * taskbar and quits.
 */
using UnityEngine;
using System.Net;
using System;
using System.Threading;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Text;
using Microsoft.Win32;

using System.Runtime.InteropServices;
public class UDPManager : MonoBehaviour
{
    #region 最小化任务栏调用
    [DllImport("user32.dll", EntryPoint = "ShowWindow")]
    public static extern int ShowWindow(int hwnd, int nCmdShow);
    [DllImport("user32.dll", EntryPoint = "FindWindow")]
    public static extern int FindWindow(string lpClassName, string lpWindowName);
    #endregion


    private const int SW_HIDE = 0;
    private const int SW_RESTORE = 9;
    private UdpClient m_UdpServer;
    private Thread m_ListenThread;
    /// <summary>
    /// Loop flag for the receive thread; StopUdp clears it so the thread ends after its current
    /// receive.
    /// </summary>
    private bool m_bThreadMark = true;
    public int nPort;//监听端口
    public int nMode;//UDP模式
    private bool createUdpServerFlag;//是否启动监听
    FishManager fishManager;
    /// <summary>
    /// One slot per point index in a datagram; UDP_COUNT sets how many points per datagram are
    /// kept.
    /// </summary>
    UDPClass[] udpPointArray;
    public ParticleSystem Hittexiao;
    private Ray ray;
    private RaycastHit hitInfo;
    void Awake()
    {
        fishManager = GetComponent<FishManager>();
        udpPointArray = new UDPClass[CStaticVal.UDP_COUNT];
    }

    void Start()
    {
        // A failed bind leaves the flag false, which OnGUI shows as a red message every frame.
        createUdpServerFlag = CreateUdpServer(nPort, nMode);//启动监听udp

        if (!createUdpServerFlag)
        {
            Debug.Log("创建UDP服务失败！");
        }
    }

    void Update()
    {
        #region 获取坐标
        
        // The receive thread waits while the slots are read and cleared, so a click that arrives
        // meanwhile is kept for the next frame.
        lock (udpPointArray)
        {
            for (int i=0;i<udpPointArray.Length;i++)
            {
                // Empty slots and type-0 points are skipped without being cleared, so a type-0
                // slot stays until the thread writes that index again.
                if (udpPointArray[i] == null || udpPointArray[i].Type == 0)
                    continue;

                // Unity's screen y grows upward, so the received y is flipped, e.g. y 200 on a
                // 1080-pixel screen becomes 880.
                Vector3 v = new Vector3(udpPointArray[i].XPos, Screen.height - udpPointArray[i].YPos, 0);//将投影屏幕坐标转换为计算机屏幕坐标
                ray = Camera.main.ScreenPointToRay(v);
                // Only colliders within 1000 units along the ray count as hits.
                if (Physics.Raycast(ray, out hitInfo, 1000))
                {
                    if (hitInfo.transform.tag == "bg")
                    {
                        Instantiate(Hittexiao, hitInfo.point, Hittexiao.transform.rotation);
                    }
                    if (hitInfo.transform.tag == "wugui")
                    {
                        hitInfo.transform.GetComponent<DestroyWugui>().DestroyMySelf();
                        Destroy(hitInfo.transform.gameObject);
                        // Clears FishManager's turtle flag after the turtle object is destroyed.
                        this.transform.GetComponent<FishManager>().havewugui = false;
                    }
                    if (hitInfo.transform.tag == "shayu")
                    {
                        hitInfo.transform.GetComponent<DestroyWugui>().DestroyMySelf();
                        Destroy(hitInfo.transform.gameObject);
                        this.transform.GetComponent<FishManager>().haveshayu = false;
                    }

                    // The list is walked backwards because Remove shortens it, which would skip
                    // the next item in a forward walk.
                    for (int j = fishManager.FishList.Count - 1; j >= 0; j--)
                    {
                        if (fishManager.FishList[j] == hitInfo.transform.gameObject)
                        {
                            fishManager.FishList[j].GetComponent<FishSwimManager>().IsCatched();
                            fishManager.FishList.Remove(fishManager.FishList[j]);
                        }
                    }
                }
                // Clearing the slot makes each received click act once, whether or not the ray hit
                // anything.
                udpPointArray[i] = null;
            }
        }

        #endregion

        #region 退出时关闭UDP监听线程
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Restores the window with class "Shell_TrayWnd" before the listener is stopped and
            // the app quits.
            ShowWindow(FindWindow("Shell_TrayWnd", null), SW_RESTORE);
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
        try
        {
            // Binding fails with a SocketException when the port is in use, and the method then
            // reports failure.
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
                // is ignored and fields 1 to 3 are type, x and y; e.g. "a,1,100,200|b,0,5,6" puts
                // a click at (100, 200) in slot 0 and a type-0 point in slot 1.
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
