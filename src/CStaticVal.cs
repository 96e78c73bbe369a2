/// <summary>
/// Constants shared by the touch listeners, the fish and the effects.
/// </summary>
public class CStaticVal
{
    public const int UDP_COUNT = 10;//每个数据包的触点数
    public const float DestroyTime = 3f;//特效和被抓的鱼存在的秒数
    public const float FISH_MINSWIMTIME = 2f;//一个方向最少游动的秒数
    public const float FISH_MAXSWIMTIME = 6f;//一个方向最多游动的秒数
    public const float FishRunDistance = 3f;//触碰后冲刺的距离
    public const float FishRunTime = 1f;//冲刺的秒数
    // Wandering resumes only after the dash, so this is not shorter than FishRunTime.
    public const float DelayTime = 1.5f;
}
