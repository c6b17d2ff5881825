using UnityEngine;

public class CameraFollow : MonoBehaviour {

	public Transform target;

	Vector3 pos;

	// Use this for initialization
	void Start () {
		// z is set once and Update copies only x and y, so z stays at -0.01.
		pos.z = -0.01f;
	}
	
	// Update is called once per frame
	void Update () {
		pos.x = target.position.x;
		pos.y = target.position.y;
		// The camera snaps to the target with no smoothing. target must be assigned.
		transform.position = pos;
	}
}
