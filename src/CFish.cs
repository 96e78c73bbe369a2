using UnityEngine;
/// <summary>
/// The model of one wandering fish: its position, its velocity in world units a second, its facing and when
/// RandomController picks its next heading.
/// </summary>
public class CFish
{
    public Vector3 m_fishpos;
    public float m_vx;
    public float m_vy;
    public float ChangeSpeed_time;
    public Vector3 fishorien;

    /// <summary>
    /// 初始化鱼
    /// </summary>
    public void InitFish()
    {
        // A random place inside the band that RandomController keeps: above the floor (y 2), depth -6 to 4.5, and
        // x within the camera's view.
        m_fishpos = new Vector3(Random.Range(-8f, 8f), Random.Range(2.5f, 9f), Random.Range(-6f, 4.5f));
        // Sideways at speed 1, with a new heading due at once.
        m_vx = Random.Range(0, 2) == 0 ? -1 : 1;
        m_vy = 0;
        ChangeSpeed_time = 0;
    }

    public void SetOrienIsFishSpeed()
    {
        fishorien = new Vector3(m_vx, m_vy, 0);
    }

    public void SetPos()
    {
        m_fishpos = m_fishpos + new Vector3(m_vx, m_vy, 0) * Time.deltaTime;
    }
}
