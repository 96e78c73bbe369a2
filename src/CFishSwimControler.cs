using UnityEngine;
/// <summary>
/// Makes the butterfly fish of scence_Hua from the fish prefab; UDPManager_Hua finds a touched fish in
/// m_fishgameobj.
/// </summary>
public class CFishSwimControler : MonoBehaviour
{
    public GameObject fish;
    public int fishCount;
    public GameObject[] m_fishgameobj;

    // Use this for initialization
    void Start()
    {
        m_fishgameobj = new GameObject[fishCount];
        for (int i = 0; i < fishCount; i++)
        {
            m_fishgameobj[i] = (GameObject)Instantiate(fish);
        }
    }
}
