using UnityEngine;

/// <summary>
/// Empty component; adding it to a GameObject has no effect of its own.
/// </summary>
public class CameraTarget : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
