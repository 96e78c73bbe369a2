using UnityEngine;

/// <summary>
/// This component has no behaviour yet.
/// </summary>
public class Encryption : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
