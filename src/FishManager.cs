using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Keeps the pond of scene_Count filled: FishList up to FishCount fish, and a turtle and a shark whenever
/// UDPManager has cleared havewugui or haveshayu after destroying one.
/// </summary>
public class FishManager : MonoBehaviour
{
    public GameObject Fish;
    public int FishCount;
    public GameObject Wugui;
    public GameObject Shayu;
    public List<GameObject> FishList = new List<GameObject>();
    public bool havewugui;
    public bool haveshayu;

    // Update is called once per frame
    void Update()
    {
        while (FishList.Count < FishCount)
        {
            FishList.Add((GameObject)Instantiate(Fish));
        }
        if (!havewugui)
        {
            Instantiate(Wugui);
            havewugui = true;
        }
        if (!haveshayu)
        {
            Instantiate(Shayu);
            haveshayu = true;
        }
    }
}
