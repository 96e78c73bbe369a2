using UnityEngine;

public class CreateFishTexiaoManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // The effect object removes itself after the shared lifetime, so spawned effects never
        // pile up.
        Destroy(this.gameObject, CStaticVal.DestroyTime);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
