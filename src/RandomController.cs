/*
 * Moves one fish by a hand-kept position and velocity in its CFish, picking a new random heading
 * at random intervals. Each wandering frame keeps the fish within screen and depth bounds, then
 * updates orientation and position and writes them to the transform. AddForce hands the fish to an
 * iTween forward dash and, after a delay, copies the transform's position back so wandering
 * continues from there. Trigger contacts with objects tagged "di" stop that dash early.
 */
using UnityEngine;
/// <summary>
/// Drives one fish's wandering; while isRandomSwim is false the touch tween owns the fish and
/// wandering is suspended.
/// </summary>
public class RandomController : MonoBehaviour {
    CFish m_cfish;
    bool isRandomSwim;
    void Awake()
    {
        // Wandering is on from the first frame; AddForce and setFishisRandom are the only places
        // that turn it off.
        isRandomSwim = true;
        m_cfish = new CFish();
        m_cfish.InitFish();
    }
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	    if(isRandomSwim)
        RandomSwim();
	}
    /// <summary>
    /// 随机游动
    /// </summary>
    private void RandomSwim()
    {

        float curtime=Time.time;

        #region 产生随机游动
        // ChangeSpeed_time holds the next moment to pick a heading; passing 0 as the chance makes
        // RandomBiggerChance always draw from the min to max swim time, so each heading lasts a
        // random span in that range.
        if (curtime > m_cfish.ChangeSpeed_time)
        {
            //重置鱼方向
            m_cfish.ChangeSpeed_time = Time.time + RandomBiggerChance(0, 0f, CStaticVal.FISH_MINSWIMTIME, CStaticVal.FISH_MAXSWIMTIME);

            //左为1，右为-1
            float vxdir = RandomBiggerChance(0, 0f, -1, 1);
            //上为1，下为-1
            float vydir = RandomBiggerChance(0, 0.5f, -0.2f, 1);
            // A zero x part would divide by zero in the sign expressions below, so it becomes 0.1.
            if (vxdir == 0)//vx不能为0
                vxdir = 0.1f;
            // Raises the x part to match a larger y part with its sign kept, e.g. vx 0.3 and vy
            // 0.8 become 0.8 and 0.8, so the heading is never steeper than 45 degrees.
            if (Mathf.Abs(vydir) / Mathf.Abs(vxdir) > 1)
                vxdir = Mathf.Abs(vydir) * vxdir / Mathf.Abs(vxdir);
            // The new speed magnitude is drawn from 1 to 8.
            float speed = RandomBiggerChance(0, 0, 1, 8);
            //保证鱼游动方向与上次方向一致，使鱼姿态平和切换
            if (m_cfish.m_vx > 0 && vxdir > 0 || m_cfish.m_vx < 0 && vxdir < 0)
            {
                // With no vertical part the fish swims purely sideways at the full speed, e.g.
                // speed 5 and vxdir -0.4 give vx -5.
                if (vydir == 0)
                {
                    m_cfish.m_vx = speed * vxdir / Mathf.Abs(vxdir);
                    m_cfish.m_vy = 0;

                }
                else
                {
                    // With vxdir never 0 here, the normalising square root is never 0.
                    ChangeSpeedByPercent(speed, vxdir, vydir);
                }
            }
            else if (m_cfish.m_vx > 0 && GetFishSpeed() > 1)
            {
                // Reversing while faster than 1 is split in two: this change only slows to 1 in
                // the current direction, and a later change can turn the fish.
                m_cfish.m_vx = 1;
                m_cfish.m_vy = 0;
            }
            else if (m_cfish.m_vx < 0 && GetFishSpeed() > 1)
            {
                m_cfish.m_vx = -1;
                m_cfish.m_vy = 0;
            }
            else
            {
                // Reached when the x part reverses at speed 1 or below, or when vx is 0, so the
                // turn happens at speed 1.
                ChangeSpeedByPercent(1, vxdir, vydir);
            }
        }

        #endregion

        #region 规定边界并反向
        //超出底部边界
        if (m_cfish.m_fishpos.y <= 2 && m_cfish.m_vy < 0)
            m_cfish.m_vy = 0;

        //超出顶部边界，速度反向
        Vector3 fishposScreen = Camera.main.WorldToScreenPoint(gameObject.transform.position);
        // Within 80 pixels of the top of the screen, upward motion becomes a fixed vertical speed
        // of -1.
        if (fishposScreen.y > Screen.height - 80)
            if (m_cfish.m_vy > 0)
                m_cfish.m_vy = -1;

        //左右方向速度反向
        if ((fishposScreen.x < -100 && m_cfish.m_vx > 0) || (fishposScreen.x > Screen.width + 100 && m_cfish.m_vx < 0))
            m_cfish.m_vx = -2 * Mathf.Abs(m_cfish.m_vx) / m_cfish.m_vx;

        //上下方向边界并反向
            if (m_cfish.m_fishpos.z >= 4.5f)
                m_cfish.m_fishpos = new Vector3(m_cfish.m_fishpos.x, m_cfish.m_fishpos.y, m_cfish.m_fishpos.z - 0.5f);

            // Depth is nudged back by 0.5 per frame rather than reflected, so it settles between
            // -6 and 4.5.
            if (m_cfish.m_fishpos.z <= -6f)
                m_cfish.m_fishpos = new Vector3(m_cfish.m_fishpos.x, m_cfish.m_fishpos.y, m_cfish.m_fishpos.z + 0.5f);
        #endregion
            // Orientation is set from the velocity before the position step, and the transform is
            // written last so it shows this frame's result.
            m_cfish.SetOrienIsFishSpeed();
            m_cfish.SetPos();
            FishTurnDir(m_cfish.fishorien);
            gameObject.transform.localPosition = m_cfish.m_fishpos;
    }
    /// <summary>
    /// 按照一定的概率取得随机数
    /// </summary>
    /// <param name="bigchancenum">出现概率较大的数</param>
    /// <param name="bigchancepercent">出现概率较大数的概率</param>
    /// <param name="minnum">最小值</param>
    /// <param name="maxnum">最大值</param>
    /// <returns></returns>
    private float RandomBiggerChance(float bigchancenum, float bigchancepercent, float minnum, float maxnum)
    {
        // Random.Range with ints excludes 100, so percent runs 0 to 99 and a chance of 0.5 matches
        // 50 of 100 values; the float range used otherwise includes both ends.
        int percent = Random.Range(0, 100);
        if (percent < 100 * bigchancepercent)
            return bigchancenum;
        else
            return Random.Range(minnum,maxnum);
    }
    /// <summary>
    /// 按比例计算鱼速度值
    /// </summary>
    /// <param name="speed">速度大小（标量）</param>
    /// <param name="vxdir">x方向速度值比例</param>
    /// <param name="vydir">y方向速度值比例</param>
    public void ChangeSpeedByPercent(float speed,float vxdir,float vydir)
    {
        // Scales the direction (vxdir, vydir) to length speed, e.g. direction (3, 4) with speed 10
        // gives (6, 8).
        m_cfish.m_vx = vxdir*speed / Mathf.Sqrt(vxdir * vxdir + vydir * vydir);
        m_cfish.m_vy = vydir*speed / Mathf.Sqrt(vxdir * vxdir + vydir * vydir);
    }
    /// <summary>
    /// 计算鱼速度大小
    /// </summary>
    /// <returns></returns>
    private float GetFishSpeed()
    {
        // Length of the current velocity, compared with 1 to choose how a reversal is handled.
        return Mathf.Sqrt(m_cfish.m_vx * m_cfish.m_vx + m_cfish.m_vy * m_cfish.m_vy);
    }
    #region 鱼旋转
    /// <summary>
    /// 鱼转向
    /// </summary>
    /// <param name="vobjtotarget"></param>
    void FishTurnDir(Vector3 vobjtotarget)
    {
        Quaternion q = Quaternion.LookRotation(vobjtotarget);
        // Slerp by 2.6 times the frame time turns the fish part of the way each frame, so heading
        // changes look gradual.
        gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, q, 2.6f * Time.deltaTime);

    }
    #endregion

    #region 触碰触发
    /// <summary>
    /// Called when a touch hits this fish; the fish moves forward by FishRunDistance over
    /// FishRunTime while wandering is suspended.
    /// </summary>
    public void AddForce()
    {
        isRandomSwim = false;
        // A touch during an earlier dash drops that dash's pending resume, so wandering waits for
        // this one.
        StopAllCoroutines();
        iTween.MoveBy(gameObject, Vector3.forward * CStaticVal.FishRunDistance, CStaticVal.FishRunTime);
        // After DelayTime the model position is taken from the transform, so the next wandering
        // frame starts where the dash left the fish instead of jumping back.
        StartCoroutine(DelayToInvoke.DelayToInvokeDo(delegate
        {
            m_cfish.m_fishpos =  gameObject.transform.position;
            isRandomSwim = true;
        }, CStaticVal.DelayTime));
    }
    #endregion

    /// <summary>
    /// Returns the model position, which does not follow the transform while a dash is running.
    /// </summary>
    public Vector3 getFishPosition()
    {
        return m_cfish.m_fishpos;
    }

    void OnTriggerEnter(Collider other)
    {
        // Contact with a "di" object ends any running dash; wandering stays off until the delayed
        // resume from AddForce.
        if (other.tag == "di")
        {
            iTween.Stop(gameObject);
            Debug.Log("dd");
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (other.tag == "di")
        {
            iTween.Stop(gameObject);
            // While the overlap lasts, the vertical velocity is held at a small positive value
            // each physics step.
            m_cfish.m_vy = 0.1f;
            Debug.Log("dd");
        }
    }

    /// <summary>
    /// Lets other code suspend or resume wandering directly, without the delayed resume that
    /// AddForce sets up.
    /// </summary>
    public void setFishisRandom(bool flag)
    {
        isRandomSwim = flag;
    }
}
