using UnityEngine;
/// <summary>
/// A pond fish that a touch can catch.
/// </summary>
public class FishSwimManager : MonoBehaviour
{
    public void IsCatched()
    {
        // The caught fish stops wandering and is gone after the shared lifetime.
        GetComponent<RandomController>().setFishisRandom(false);
        Destroy(gameObject, CStaticVal.DestroyTime);
    }
}
