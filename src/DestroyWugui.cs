using UnityEngine;
/// <summary>
/// The turtle and the shark; UDPManager calls DestroyMySelf before it destroys the touched one.
/// </summary>
public class DestroyWugui : MonoBehaviour
{
    public ParticleSystem Texiao;

    public void DestroyMySelf()
    {
        // Leaves the effect where it was; the effect removes itself (CreateFishTexiaoManager).
        Instantiate(Texiao, transform.position, transform.rotation);
    }
}
